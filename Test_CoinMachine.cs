/*
 * Board-inspection step that shows a running coin count and maps remote keys to BoardInspection
 * navigation. Start publishes the instance in a static field so other code can call AddCoin.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_CoinMachine : MonoBehaviour 
{
	#region
	[SerializeField]
	Text coinText;
	#endregion

	/// <summary>
	/// Assigned in Start, so it is null until then, and the last instance started wins.
	/// </summary>
	public static Test_CoinMachine instance;
	void Start () 
	{
		instance = this;
	}

	// Update is called once per frame
	void Update () 
	{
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
		
	public void AddCoin (int p_coinNumber)
	{
		// The label must hold integer text, for example "3" plus 2 shows "5"; int.Parse throws on
		// any other text.
		coinText.text = ( int.Parse(coinText.text) +p_coinNumber ).ToString();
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
