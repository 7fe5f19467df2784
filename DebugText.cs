/*
 * Appends lines to a UI Text through static calls that go to the instance set in Start, so Log and
 * ClearLog need that Start to have run; each line is prefixed with a newline.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour {

    public Text text;

    static DebugText instance;

	// Use this for initialization
	void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public static void Log(string p_string)
    {
        instance.M_Log(p_string);
    }

    public void M_Log(string p_string)
    {
        text.text = text.text + "\n" + p_string;
    }

    public static void ClearLog()
    {
        instance.M_ClearLog();
    }

    public void M_ClearLog()
    {
        text.text = string.Empty;
    }
}
