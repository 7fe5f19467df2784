/*
 * Card reader step: each frame it reads PublicStuShow.Card, keeps only the digits, and shows the
 * result once there are at least ten. Keys navigate like the other steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_KeyCardSensor : MonoBehaviour 
{
	#region
	[SerializeField]
	Text cardText;
	#endregion

	/// <summary>
	/// Rebuilt from PublicStuShow.Card every frame, so it holds nothing across frames.
	/// </summary>
	string cardNumber =string.Empty;
	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		bool warning = false;
		cardNumber = PublicStuShow.Card;
		if (cardNumber != string.Empty) 
		{
			string targerNumber = string.Empty;
			// Non-digit characters are dropped, so "12-345" becomes "12345".
			foreach (char s in cardNumber) 
			{
				if (s >= '0' && s <= '9') 
				{
					targerNumber += s.ToString ();
				} 
				else 
				{
					warning = true;
				}
			}
			cardNumber = targerNumber;
            // Shorter reads leave the label unchanged, so a partial read doesn't replace the last
            // full card number.
            if (cardNumber.Length >= 10)
            {
                cardText.text = cardNumber;
            }
                
		}
			
		switch (Message.Recv) 
		{
		case Message.KeyUp:
			this.Up ();
			break;
		case Message.KeyDown:
			this.Down ();
			break;
		case Message.KeyLeft:
			this.Left ();
			break;
		case Message.KeyRight:
			this.Right ();
			break;
		case Message.OK:
			this.Ok ();
			break;
		}
	}

	public void Up()
	{
		BoardInspection.instance.PreTest();
	}

	public void Down ()
	{
		
	}

	public void Left ()
	{
		Game.LoadLevel (SceneMenu.Menu);
	}

	public void Right ()
	{
		BoardInspection.instance.NextTest();
	}

	public void Ok ()
	{
		BoardInspection.instance.NextTest();
	}
}
