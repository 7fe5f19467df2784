/*
 * Each time the object is enabled, fades its CanvasRenderer in and out twice and then fades it in
 * once more, so it ends fully visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConversationsTalk : MonoBehaviour {

	CanvasRenderer thisCanvasRenderer;
	float tempTime = 0f;

	float circleTime = 0.5f;//閃爍的一個週期
	int flashingCount = 2;
	void Awake(){
		thisCanvasRenderer = GetComponent<CanvasRenderer> ();
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
		StartCoroutine (IEFlashing());
	}

	/// <summary>
	/// With circleTime 0.5, each cycle raises alpha from 0 to about 1 over half a second of frames
	/// and then lowers it back, so the whole effect lasts about 2.5 seconds.
	/// </summary>
	IEnumerator IEFlashing(){
		for (int j = 0; j < flashingCount; j++) {
			//暗到亮
			tempTime = 0f;
			while (tempTime < circleTime) {
				tempTime += Time.deltaTime;
				thisCanvasRenderer.SetAlpha (tempTime * 1f / circleTime);
				yield return null;
			}
			//亮到暗
			while (tempTime > 0f) {
				tempTime -= Time.deltaTime;
				thisCanvasRenderer.SetAlpha (tempTime * 1f / circleTime);
				yield return null;
			}
		}
		//最後停留在亮
		while (tempTime < circleTime) {
			tempTime += Time.deltaTime;
			thisCanvasRenderer.SetAlpha (tempTime * 1f / circleTime);
			yield return null;
		}
	}
}
