/*
 * Hooks sendText to the end-edit event of the InputField on the same object; sendText has an empty
 * body.
 */
using UnityEngine;
using UnityEngine.UI;
public class pass_data_to_calling_php : MonoBehaviour {

	private InputField input_fied;
	void Start () {

		input_fied = this.GetComponent<InputField> ();
		input_fied.onEndEdit.AddListener (delegate{sendText();});
			
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void sendText()
	{

	}
}
