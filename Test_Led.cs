/*
 * LED step: each Down press runs the next of ten patterns on the LED controller and shows its
 * localized caption, then shows an end message. Start and OnDestroy turn every LED off, so no
 * light stays on when the step is entered or left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_Led : MonoBehaviour 
{
    #region 字串
    [SerializeField]
    Text text;
    #endregion

    #region 數值
	/// <summary>
	/// Index of the next pattern; it starts at 0 and only Down advances it.
	/// </summary>
	int testNumber;
	/// <summary>
	/// Number of patterns TestLed handles, cases 0 to 9.
	/// </summary>
	int testMaxNumber = 10;
    #endregion

    #region 介面實作
    void Start () 
    {
		ledctrl.turn_all_led_off ();
    }
    void OnDestroy()
    {
        ledctrl.turn_all_led_off();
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
    #endregion

	/// <summary>
	/// Each pattern starts from all LEDs off. Cases 0 to 3 light players 1 to 4 with SetHighLight,
	/// cases 4 to 7 light the same players with SetLowLoght, and cases 8 and 9 run board-wide
	/// effects.
	/// </summary>
	void TestLed(int p_number)
	{
		ledctrl.turn_all_led_off ();
		switch (p_number) 
		{
		case 0:
			ledctrl.setPlayer (1, true);
			SetHighLight ();
			break;
		case 1:
			ledctrl.setPlayer (2, true);
			SetHighLight ();
			break;
		case 2:
			ledctrl.setPlayer (3, true);
			SetHighLight ();
			break;
		case 3:
			ledctrl.setPlayer (4, true);
			SetHighLight ();
			break;
		case 4:
			ledctrl.setPlayer (1, true);
			SetLowLoght ();
			break;
		case 5:
			ledctrl.setPlayer (2, true);
			SetLowLoght ();
			break;
		case 6:
			ledctrl.setPlayer (3, true);
			SetLowLoght ();
			break;
		case 7:
			ledctrl.setPlayer (4, true);
			SetLowLoght ();
			break;
		case 8:
			ledctrl.StartGameEff (true);
			break;
		case 9:
			ledctrl.MenuEff ();
			break;
		}
	}

	void SetHighLight()
	{
		// Sends 21 commands with the last argument running from 100 to 120; SetLowLoght differs
		// only in the second argument.
		for (int i = 0; i < 21; i++) 
		{
			ledctrl.sendcmd (36, 23, 5, 100+i);

		}
		ledctrl.turne_bull ();
	}

	void SetLowLoght()
	{
		for (int i = 0; i < 21; i++) 
		{
			ledctrl.sendcmd (36, 21, 5, 100+i);

		}
		ledctrl.turne_bull ();
	}
    public void Up()
    {
        BoardInspection.instance.PreTest();
    }

    public void Down ()
    {
		
		// The caption key uses the value before the increment: at 3 it shows key _3, runs pattern
		// 3 and leaves 4. After ten presses only the end text is shown.
		if (testNumber < testMaxNumber) 
		{
				text.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_TestLed_" + testNumber);
				this.TestLed (testNumber++);
		}
		else
		{
				text.text = I2.Loc.ScriptLocalization.Get("BoardInspectionTest_TestEnd");
		}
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
