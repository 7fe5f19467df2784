using UnityEngine;

public class NewMenu2D_NewMallItem : MonoBehaviour {
	[SerializeField]
	private UnityEngine.UI.Toggle aaa;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }
	public void OnClose()
	{
		// The ticked flag is stored so the notice is not shown again. Unticked closes it for this
		// time only.
		if (aaa.isOn == true) {
			PlayerPrefs.SetInt ("ShowNewMallItem", 1);
		}
		gameObject.SetActive (false);
	}
}
