/*
 * Plays a page's "Start" and "End" animator states at a given normalized time, and reports back to
 * the PageBase that owns it.
 */
using UnityEngine;

public class UIAniContorller : MonoBehaviour {

	private Animator animator;
	private PageBase page;

	void Awake(){
		animator = GetComponent<Animator> ();
		page = GetComponentInParent<PageBase> ();
	}
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Does nothing when no parent PageBase was found in Awake.
	/// </summary>
	public void FinishReport(){
		if (page != null) {
			page.GetWhosMessage (this);
		}
	}

	public void AniStart(float time){
		if (animator != null) {
			animator.Play("Start",0,time);
		}
	}

	public void AniEnd(float time){
		if (animator != null) {
			animator.Play ("End",0,time);
		}
	}
}
