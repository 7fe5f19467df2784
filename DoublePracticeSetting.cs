/*
 * Runs the double-practice settings menu. Opening it hooks the Message input events: Up and Down
 * move a highlight across the buttons, Left or Right cycle a target amount into
 * gameDoublePractice, and Enter hides the menu, which fires OnDisable to unhook every handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoublePracticeSetting : MonoBehaviour {

	public GameObject gameInThisScene;
	public gameDoublePractice doublePractice;
	[SerializeField]private Sprite button_on;
	[SerializeField]private Sprite button_off;

	public int SETTINGNUM = 3;
	public Button[] settingButton = new Button[(1)];
	int cursor = 0;
	int itemOneCursor = 0;

	void Start () {
		gameInThisScene = GameObject.Find ("Double_Practice(Clone)");
		if (gameInThisScene != null)
			doublePractice = gameInThisScene.GetComponent<gameDoublePractice> (); 
	}
	
	public void OpenSettingMenu ()
	{
		// Starting at -1 makes the first Down land on button 0.
		cursor = -1;
		Message.Left += ButtonRightPress;
		Message.Right += ButtonRightPress;
		Message.Enter += CloseSettingMenu;
		Message.Down += next;
		Message.Up += Pre;
		this.gameObject.SetActive (true);
	}

	public void CloseSettingMenu ()
	{
		this.gameObject.SetActive (false);
	}

	public void ButtonRightPress ()
	{
		// With SETTINGNUM at 3 the values cycle 1, 2, 0. From 2 the increment gives 3, which
		// passes the >3 check and becomes 0 after the modulo. The label then reads "00".
		itemOneCursor++;
		if (itemOneCursor > 3) {
			itemOneCursor = 1;
		}
		itemOneCursor = itemOneCursor % SETTINGNUM;
		settingButton [0].transform.GetChild (0).GetComponent<Text> ().text = "0" + itemOneCursor.ToString ();
		settingButton [0].GetComponent<Image> ().sprite = button_on;
		doublePractice.target_amount = itemOneCursor;
	}

	void OnDisable()
	{
		Message.Enter -= CloseSettingMenu;
		Message.Down -= next;
		Message.Up -= Pre;
		Message.Right -= ButtonRightPress;
		Message.Left -= ButtonRightPress;
	}

	public void next()
	{
		cursor++;
		if (cursor > settingButton.Length - 1) {
			cursor = 0;
		}
		disPlay();
	}
	
	public void Pre()
	{
		cursor--;
		if (cursor < 0) {
			cursor = settingButton.Length - 1;
		}
		disPlay();
	}
	
	public void disPlay()
	{
		// The modulo keeps the highlighted index below SETTINGNUM as well as within the array.
		int tempCursor = cursor % SETTINGNUM;
		for (int i = 0; i < settingButton.Length; i++) {
			settingButton[i].GetComponent<Image>().sprite = button_off;
		}
		settingButton[tempCursor].GetComponent<Image>().sprite = button_on;
	}
}
