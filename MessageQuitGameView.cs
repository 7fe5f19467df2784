/*
 * Looks up three localization keys and writes the results into the TextMesh of the title, yes and
 * no objects. Init does both steps and is called every frame by MessageQuitGameSystem.
 */
using UnityEngine;

public class MessageQuitGameView : MonoBehaviour {
	private string titleTestUrl_I2 = "ExitGame_TxtExit";
	private string yesTestUrl_I2 = "ExitGame_TxtYes";
	private string noTesUrl_I2 = "ExitGame_TxtNo";
	
	private string titleTest = string.Empty;
	private string yesTest = string.Empty;
	private string noTest = string.Empty;
	
	public Transform titleTestTransform;
	public Transform YesTestTransform;
	public Transform NoTestTransform;
	
	public void Init(){
		titleTest = I2.Loc.ScriptLocalization.Get(titleTestUrl_I2);
		yesTest = I2.Loc.ScriptLocalization.Get(yesTestUrl_I2);	
		noTest = I2.Loc.ScriptLocalization.Get(noTesUrl_I2);
		UpdateTest();
	}
	
	private void UpdateTest(){
		// Each assigned Transform must carry a TextMesh, or GetComponent returns null and the
		// assignment throws.
		titleTestTransform.GetComponent<TextMesh>().text = titleTest;
		YesTestTransform.GetComponent<TextMesh>().text = yesTest;
		NoTestTransform.GetComponent<TextMesh>().text = noTest;
	}
}
