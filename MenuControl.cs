/*
 * Drives a rotating menu: step picks the group, that group's GroupManager gives the current
 * subgroup, and the subgroup's SubGroupManager index selects the item. goLeft and goRight move the
 * index with wraparound, clear the labels and rotate the subgroup with iTween. When the tween
 * completes it calls showItemTitle, which refills the camera labels with the centre item and its
 * two neighbours. target and subTarget are cached fields refreshed by those calls, so the
 * getItemTarget methods rely on them having been set first.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour {
	public  int step=0;
	
	private GameObject target;
	private GameObject subTarget;
	private GameObject itemTarget;
	public int s;
	public int status=0;
	public int totalStep=2;
	
	// Use this for initialization
	void Start () {
		showItemTitle();
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	public GameObject getTarget(){
		return GameObject.Find ("/allMenuItem/group"+step);
	}
	public GameObject getSubTarget(){
		return target.GetComponent<GroupManager>().subTarget;
	}
	public GameObject getItemTarget(){
		// Maps index to child number 8 - index, wrapping 7 to 1: index 1 gives BC_01, index 2
		// gives BC_06, index 6 gives BC_02.
		int currentIndex=(7-subTarget.GetComponent<SubGroupManager>().index)+1;
		if(currentIndex>6)
			currentIndex=1;
		
		return GameObject.Find ("/allMenuItem/"+target.name+"/"+subTarget.name+"/BC_0"+currentIndex);
	}
	public GameObject getItemTargetRight(){
		int currentIndex=(7-subTarget.GetComponent<SubGroupManager>().index)+1;
		if(currentIndex>6)
			currentIndex=1;

		// The right neighbour is one lower, wrapping 0 to 6; for index 2 the centre 6 gives BC_05.
		currentIndex--;

		if(currentIndex<1){
			currentIndex=6;
		}

		return GameObject.Find ("/allMenuItem/"+target.name+"/"+subTarget.name+"/BC_0"+currentIndex);
	}
	public GameObject getItemTargetLeft(){
		int currentIndex=(7-subTarget.GetComponent<SubGroupManager>().index)+1;
		if(currentIndex>6)
			currentIndex=1;
		
		// The left neighbour is one higher, wrapping 7 to 1; for index 2 the centre 6 gives BC_01.
		currentIndex++;

		if(currentIndex>6)
			currentIndex=1;

		return GameObject.Find ("/allMenuItem/"+target.name+"/"+subTarget.name+"/BC_0"+currentIndex);
	}
	public void goRight(){
		Game.PlayAudio (AudioName.RigthLeft);
		// status stays 1 only if it was already 1 and group0/BC0 has index 6; otherwise it resets
		// to 0 and the carousel turns.
		if(GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager>().index==6
		   && status==1)
		{
			status=1;
		}
		else
			status=0;
		
		switch(status){
		case 0:
			target = getTarget ();
			subTarget = getSubTarget ();
			
			subTarget.GetComponent<SubGroupManager>().index++;
			// index runs 1..totalNumber, so moving past the last item wraps to 1.
			if(subTarget.GetComponent<SubGroupManager>().index>subTarget.GetComponent<SubGroupManager>().totalNumber){
				subTarget.GetComponent<SubGroupManager>().index=1;
			}
			
			leftRightTween(subTarget);
			break;
		case 1:
			s++;
			
			break;
			
		}
	}
	
	private void leftRightTween(GameObject target){
		clear_dText();
		// Integer division gives the step angle, plus a 22 degree offset: 6 items at index 3 give
		// 60*2+22 = 142 degrees.
		iTween.RotateTo(target,iTween.Hash("rotation",new Vector3(270.0f,360/target.GetComponent<SubGroupManager>().totalNumber*(target.GetComponent<SubGroupManager>().index-1)+22,0.0f),
		                                   "time",0.5,
		                                   "oncomplete", "showItemTitle", 
		                                   "oncompletetarget", this.gameObject) );
		
	}

	public void showItemTitle(){
		target = getTarget ();
		subTarget = getSubTarget ();
		// Subgroups with no items leave the labels as they are.
		if(subTarget.GetComponent<SubGroupManager>().totalNumber!=0){
			itemTarget = getItemTarget ();
			Debug.Log(itemTarget);
			GameObject.Find ("/MainCamera/dTxt0").GetComponent<TextMesh> ().text = itemTarget.GetComponent<GUIText>().text;
			GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().text =
				itemTarget.transform.GetChild(2).gameObject.GetComponent<GUIText>().text;
			GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().text = getItemTargetLeft().GetComponent<GUIText>().text;
			GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().text = getItemTargetRight().GetComponent<GUIText>().text;
		}
	}
	
	private void upDownTween(GameObject menu){
		clear_dText();
		// Each step moves the menu 30 units down, so step 1 targets y = -30.
		iTween.MoveTo(menu,iTween.Hash("position",new Vector3(0.0f,-30*step,15.0f),
		                               "time",1,
		                               "oncomplete", "showItemTitle", 
		                               "oncompletetarget", this.gameObject) );
	}
	
	public void clear_dText(){
		GameObject.Find ("/MainCamera/dTxt0").GetComponent<TextMesh> ().text = string.Empty;
		GameObject.Find ("/MainCamera/dTxt1").GetComponent<TextMesh> ().text = string.Empty;
		GameObject.Find ("/MainCamera/tipsLeft").GetComponent<TextMesh> ().text = string.Empty;
		GameObject.Find ("/MainCamera/tipsRight").GetComponent<TextMesh> ().text = string.Empty;
	}
	
	public void goLeft(){
		Game.PlayAudio (AudioName.RigthLeft);
		if(GameObject.Find ("/allMenuItem/group0/BC0").GetComponent<SubGroupManager>().index==6
		   && status==1)
		{
			status=1;
		}
		else
			status=0;
		
		switch(status){
		case 0:
			target = getTarget ();
			subTarget = getSubTarget ();
			
			subTarget.GetComponent<SubGroupManager>().index--;
			if(subTarget.GetComponent<SubGroupManager>().index<=0){
				subTarget.GetComponent<SubGroupManager>().index=subTarget.GetComponent<SubGroupManager>().totalNumber;
			}
			leftRightTween(subTarget);
			break;
		case 1:
			s--;
			break;
		}
	}

	public void goUp(){
		// step is kept within 0..totalStep-1, which is 0..1 with the default totalStep of 2.
		if(step<totalStep-1)
			step++;
	}
	
	public void goDown(){
		if(step>0)
			step--;
	}

	private void setCoinNumber(int i){
		GameObject.Find ("coinNumberText").GetComponent<GUIText> ().text = i.ToString ();
	}
}
