/*
 * Shows one child group, hiding the others, and records it as subTarget, which MenuControl reads.
 */
using UnityEngine;

public class GroupManager : MonoBehaviour {
	
	public GameObject subTarget;
	
	void showSub(GameObject gObj){
		
		subTarget=null;
		gObj.GetComponent<SubGroupManager>().index=0;
		float x,y,z;
		x=gObj.transform.rotation.eulerAngles.x;
		y=0.0f;
		z=gObj.transform.rotation.eulerAngles.z;
		transform.eulerAngles=new Vector3(x,y,z);
		
		Debug.Log(transform.childCount);
		for(int i=0;i<transform.childCount;i++){
			// If gObj is not a child, every child is hidden and subTarget stays null.
			if(transform.GetChild(i).gameObject!=gObj)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			else
			{
				gObj.SetActive(true);
				subTarget=gObj;
			}
		}
	}
}
