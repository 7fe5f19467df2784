/*
 * Inspection step with no check of its own: Up and Down do nothing, Left returns to the menu, and
 * Right and OK move on through BoardInspection.
 */
using UnityEngine;

public class Test_Exterior : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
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

	public void Up()
	{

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
