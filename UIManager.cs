/*
 * Keeps static handles to the UI manager, the current page, the event system and the button sound,
 * and switches between pages by playing their end and start animations. Awake and Start hide menu
 * children by child index and reposition one child; any exception there is logged or ignored so
 * that setup continues. ChangePage updates NOWPAGE and opens the main-menu colliders only while
 * the menu page is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	public static UIManager UI_MANAGER;//static ref.
	public static PageBase NOWPAGE;

	public PageBase startPage;

	public PageLogin LOGIN;

	public PagePlayerInfo PLAYERINFO;
	public PageMenu MENU;
	public PageVSOnline VSONLINE;
	public PageSetting SETTING;
	public PagePopup POPUP;
	public PageWebView WEBVIEW;
	public PageAboutUS ABOUTUS;
	public PageAssistance Assistance;
	public PageFeedBack FeedBack;
	public GameObject pageChange;

	public static GameObject EVENTSYSTEM;
	public static AudioSource SOUND_BUTTON;

	/// <summary>
	/// The menu layout depends on fixed child indices (0 to 7); a missing child throws and skips
	/// the rest of the try block.
	/// </summary>
	void Awake(){
		try{
			MENU.transform.GetChild(2).gameObject.SetActive(false);
			MENU.transform.GetChild(1).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(208,4,0);
			MENU.transform.GetChild (4).gameObject.SetActive (false);
			MENU.transform.GetChild (5).gameObject.SetActive (false);
			MENU.transform.GetChild (6).gameObject.SetActive (false);
			MENU.transform.GetChild (7).gameObject.SetActive (false);
		}catch{
			Debug.Log("UIManger things happened!! @!!@");
		}
		UI_MANAGER = this;
		SOUND_BUTTON = GetComponent<AudioSource> ();
		// Requires a direct child named EventSystem; without one, .gameObject throws.
		EVENTSYSTEM = transform.Find ("EventSystem").gameObject;
		NOWPAGE = startPage;
		// Removes this object's AudioListener when an object tagged GameController exists.
		if(GameObject.FindGameObjectWithTag("GameController") != null){
			Destroy(GetComponent<AudioListener>());
		}
	}

	void OnEnable(){
		
	}

	// Use this for initialization
	void Start () {
		try{
			pageChange.SetActive (false);
		}catch{
			
		}
		if (Application.loadedLevelName == "Menu") {
			UI_MANAGER.SETTING.ChangeToMoblieUI ();
		}
		try{
			MENU.transform.GetChild(2).gameObject.SetActive(false);
			var menuback = MENU.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x;
			var ranking  = MENU.transform.GetChild(3).gameObject.GetComponent<RectTransform>().localPosition.x;
			var rankY  = MENU.transform.GetChild(3).gameObject.GetComponent<RectTransform>().localPosition.y;
			// Centers child 1 between the x positions of children 0 and 3, at child 3's y. For
			// example, x values of −400 and 600 give 100.
			var length = menuback + ranking;
			MENU.transform.GetChild(1).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(length/2,rankY,0);

		}catch{

		}
	}	

	void Update(){
		
	}

	/// <summary>
	/// Changes the page.
	/// </summary>
	/// <param name="goWhichPage">Go which page.</param>
	public void ChangePage(PageBase goWhichPage){
		//turn off prior page
		NOWPAGE.AniEnd (0);
		//go next page
		NOWPAGE = goWhichPage;
		// The new page starts right after the old one ends, both from normalized time 0.
		goWhichPage.AniStart (0);
		//this for special action
		if (goWhichPage == MENU) {
			// Entering the menu opens its colliders and marks the settings page closed; any other
			// page closes the colliders.
			MainMenuEnter.ColliderOpen();
			UI_MANAGER.SETTING.isOpen = false;
		}else{
			MainMenuEnter.ColliderClose();
		}
	}

	/// <summary>
	/// Events the system off.
	/// </summary>
	public static void EventSystemOff(){
		EVENTSYSTEM.SetActive (false);
	}

	/// <summary>
	/// Events the system on.
	/// </summary>
	public static void EventSystemOn(){
		EVENTSYSTEM.SetActive (true);
	}

	public void Open(){
		MENU.AniStart (0);
	}

	public void Close(){
		MENU.AniEnd (0);
	}

	public static void ButtonEnable(Button whichButton){
		whichButton.interactable = true;

		if (whichButton.GetComponent<CanvasGroup> () != null) {
			whichButton.GetComponent<CanvasGroup> ().alpha = 1;
		}
	}

	/// <summary>
	/// Half alpha is applied only when the button has a CanvasGroup; the interactable flag changes
	/// either way.
	/// </summary>
	public static void ButtonDisable(Button whichButton){
		whichButton.interactable = false;

		if (whichButton.GetComponent<CanvasGroup> () != null) {
			whichButton.GetComponent<CanvasGroup> ().alpha = 0.5f;
		}
	}
}
