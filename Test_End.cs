/*
 * Last inspection step: Up goes back to the previous test, while Left, Right and OK all leave for
 * the main menu instead of advancing. Down does nothing.
 */
using UnityEngine;

public class Test_End : MonoBehaviour 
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
        Game.LoadLevel(SceneMenu.Menu);
	}

	public void Ok ()
	{
        Game.LoadLevel(SceneMenu.Menu);
	}
}
