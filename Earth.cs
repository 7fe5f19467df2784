/*
 * Controls an Earth display object. It hides all of its children at Start, and other code moves
 * and scales it, returns it to the local position captured in Awake, or toggles its first four
 * children. Private helpers compare the active scene's name to decide whether the Earth belongs in
 * that scene, where it should sit, and whether the scene changed since the last check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Earth : MonoBehaviour {
	/// <summary>
	/// The value is static, so it is shared by all instances and outlives them. It starts empty, so
	/// the first check always reports a change.
	/// </summary>
	static string PRE_SCENE_NAME = string.Empty;
	[SerializeField]
	private float speed;

	Transform earth;
	Transform thisTransform;
	Vector3 initPlace;
	public static Earth instance;
	Scene scene;
	// Use this for initialization
	void Awake(){
		instance = this;
		thisTransform = transform;
		earth = transform.Find ("Earth");
		// Captured once in Awake; ReturnToInitContainer restores this position.
		initPlace = transform.localPosition;
	}

	void Start () {
		for (int ii = 0; ii < transform.childCount; ++ii) {
			transform.GetChild (ii).gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public GameObject GetEarth(){
		return thisTransform.gameObject;
	}

	public void ReturnToInitContainer(){
		thisTransform.localPosition = initPlace;
	}

	public void SetPosition(Vector3 pos,float scale = 1f){
		thisTransform.localPosition = pos;
		// The Vector2 converts to a Vector3 with z set to 0, so only x and y take the given scale.
		thisTransform.localScale = new Vector2 (scale,scale);
	}

	bool IsShowEarthScene(){
		scene = SceneManager.GetActiveScene ();
		// GameManager_resource counts only while EffectObject.IsCountUpGame() is true.
		if (scene.name == "OI"
			|| scene.name == "Menu"
			|| scene.name == "Menu2D"
			|| scene.name == "NewMenu2D"
			|| scene.name == "Cricket"
			|| ((scene.name == "GameManager_resource") && EffectObject.IsCountUpGame())) {
			return true;
		}
		return false;
	}

	void ChangePositionAndSize(){
		scene = SceneManager.GetActiveScene ();
		if (scene.name == "OI") {
			thisTransform.localPosition = new Vector3 (-2.269f, 1.037f, 0f);
			thisTransform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		} else if(scene.name == "Cricket"){
			thisTransform.localPosition = new Vector3 (-2.269f, 1.037f, 0f);
			thisTransform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		} else if((scene.name == "GameManager_resource") && EffectObject.IsCountUpGame()){
			thisTransform.localPosition = new Vector3 (-2.32f, 1.05f, -10f);
			thisTransform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		}else {
			// Any scene not matched above gets this default position and full scale.
			thisTransform.localPosition = new Vector3 (-1.28f, 0.17f, -5f);
			thisTransform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}
		

	bool IsDifferentScene(){
		scene = SceneManager.GetActiveScene ();
		// Reports true once per change and stores the new name. For example, moving from Menu to
		// OI returns true, and the next call while still in OI returns false.
		if (scene.name != PRE_SCENE_NAME) {
			PRE_SCENE_NAME = scene.name;
			return true;
		}
		return false;
	}

	public void CloseEarth(){

		// Requires at least four children, because GetChild throws for an index past the child
		// count. Only these four are toggled, unlike Start, which hides every child.
		for (int ii = 0; ii < 4; ++ii) {

			transform.GetChild (ii).gameObject.SetActive (false);
		}
	}

	public void OpenEarth(){
		for (int ii = 0; ii < 4; ++ii) {

			transform.GetChild (ii).gameObject.SetActive (true);
		}
	}
}
