/*
 * Network step: Down starts a coroutine that polls the machine status API every 0.2 s until it
 * gets a reply, then shows the mac, machine name and company name, or a failure text. OnEnable
 * clears the text each time the step is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MileRia.Assets.Script.Init.Network;
using I2.Loc;
public class Test_NewWork : MonoBehaviour 
{

    #region 字串
    [SerializeField]
    Text text;
    #endregion

    // Use this for initialization
    void Start () {
	
	}
    void OnEnable()
    {
        text.text = string.Empty;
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

    System.Collections.IEnumerator IE_CheckNetWork()
    {
        string json_str = null;
        // Unlike IE_GetTime in CoinManagement, there is no attempt limit: polling continues as
        // long as the reply is null.
        while (json_str == null)
        {
            json_str = API.GetMachineStatus(Game.GetMachine());
            yield return new WaitForSeconds(0.2f);
        }
        // The loop exits only on a non-null reply, so only an empty string reaches the failure
        // branch.
        if (!string.IsNullOrEmpty(json_str))
        {
            var rootNode = I2.Loc.SimpleJSON.JSON.Parse(json_str);
            text.text = "Mac : " + (string)rootNode["mac"] + "\n" +
                ScriptLocalization.Get("BoardInspectionTest_MachineName") + " : " + (string)rootNode["name"] + "\n" +
                ScriptLocalization.Get("BoardInspectionTest_CompanyName") + " : " + (string)rootNode["company_name"];
        }
        else
        {
            text.text = ScriptLocalization.Get("Popup_NetCheckFail");
        }
    }

    public void Up()
    {
        BoardInspection.instance.PreTest();
    }

    public void Down ()
    {
        // Each press starts another coroutine, so several can run at once and the last to finish
        // writes the text.
        StartCoroutine(IE_CheckNetWork());
		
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
