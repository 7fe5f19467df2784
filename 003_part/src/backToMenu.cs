using UnityEngine;

[System.Serializable]
public class backToMenu : MonoBehaviour {
	
	public backToMenu (){
	}
	
	// Use this for initialization
	public virtual void  Start (){
	
	}
	
	// Update is called once per frame
	public virtual void  Update (){

	}
	
	/// <summary>
	/// Click path to the same exit as Enter. It needs a collider on this object and gameOverSystem
	/// on /motion.
	/// </summary>
	public virtual void  OnMouseDown (){
		((gameOverSystem) GameObject.Find("/motion").GetComponent(typeof(gameOverSystem))).KeyOK();
	}
	
	public virtual void  Main (){

	}
}
