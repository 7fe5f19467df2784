/*
 * Shows the loading bar only for the first instance that starts in this run. It hides after five
 * seconds, and every later instance hides itself at once.
 */
using UnityEngine;
using System.Collections;

public class LoadingBarCtrl : MonoBehaviour
{

	public Transform Board;
	public Transform Pic0;
	public Transform Pic1;
	public Transform Text;
	public static bool LoadingBarPlayOver = false;


	void Awake()
	{
		Debug.Log (LoadingBarPlayOver);
	}
	// Use this for initialization
	void Start ()
	{
		Debug.Log (LoadingBarPlayOver);
		if(!LoadingBarPlayOver)
		{
			StartCoroutine(RotationBoard());
			// The flag is static, so later scene loads see it already set.
			LoadingBarPlayOver=true;
		}
		else
		{
			gameObject.SetActive(false);
			Debug.Log (LoadingBarPlayOver);
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator RotationBoard()
	{
		yield return new WaitForSeconds(5);
		this.gameObject.SetActive(false);
	}
}
