/*
 * Inspection step with no check of its own: Up returns to the previous test, Left to the menu,
 * Right and OK go to the next test, and Down does nothing.
 */
using UnityEngine;

public class Test_LaserThrowLine : MonoBehaviour {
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
		BoardInspection.instance.NextTest();
	}

	public void Ok ()
	{
		BoardInspection.instance.NextTest();
	}
}
