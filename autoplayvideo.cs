/*
 * Declares a component with only an empty constructor and Main.
 */
using UnityEngine;

[System.Serializable]
public class autoplayvideo : MonoBehaviour {
	public autoplayvideo (){
	}
	
	public virtual void  Main (){
	
	}
	
}
