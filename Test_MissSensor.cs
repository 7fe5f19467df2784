/*
 * Shows the sensor level from bluetoothAndroid.s_instance every frame, after key handling, so it
 * needs that instance to exist. Keys navigate like the other steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_MissSensor: MonoBehaviour 
{
    #region 數值
    /// <summary>
    /// Latest reading, overwritten every frame.
    /// </summary>
    int curMaxMiss;
    #endregion

    #region 文字
    [SerializeField]
    Text missNumber;
    #endregion

    #region 介面實作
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
        curMaxMiss = bluetoothAndroid.s_instance.GetZeroSensorLevel();
        missNumber.text = curMaxMiss.ToString ();
	}
    #endregion

    #region 方法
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
    #endregion
}
