/*
 * Handles clicks on the two arrow sprites under /MainCamera that page the menu left or right.
 * Start dims both arrows to 0.2 alpha. OnMouseDown runs as a coroutine and checks this object's
 * name. It starts the matching paging coroutine of the viewmenu on /View, then flashes that arrow
 * bright and small before returning it to dim and full size.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class menuTurnBtn : MonoBehaviour {

	
	public menuTurnBtn (){
	}
	
	// Use this for initialization
	public virtual void  Start (){
		iTween.FadeTo((GameObject.Find("/MainCamera/rightSprite") as GameObject), iTween.Hash("alpha",0.2,"time",0.5));//淡化顯示物件
		iTween.FadeTo((GameObject.Find("/MainCamera/leftSprite") as GameObject), iTween.Hash("alpha",0.2,"time",0.5));//淡化顯示物件
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}
	
	//**************對應Scene各玩法介面的切換而改變的部分***************	
	//玩家的選單指標Event
	public virtual IEnumerator  OnMouseDown (){//取得物件名稱
		// The viewmenu is fetched on each click; an object named neither rightSprite nor
		// leftSprite does nothing with it.
		viewmenu menuTurnBtn= (viewmenu)GameObject.Find("/View").GetComponent(typeof(viewmenu));
		//right arrow menu
		if (((GameObject)gameObject).name == "rightSprite") {
			// StartCoroutine is called on this component, so the paging coroutine runs under the
			// button's MonoBehaviour.
			StartCoroutine(menuTurnBtn.menuGoRightBtn()); 
			iTween.FadeTo((GameObject.Find("/MainCamera/rightSprite") as GameObject), iTween.Hash("alpha",1,"time",0.3));//淡化顯示物件
			iTween.ScaleTo((GameObject.Find("/MainCamera/rightSprite") as GameObject), iTween.Hash("x",0.025,"y",0.025,"time",0.3));//改變物件尺寸
			// After 0.1 s, the fade back to 0.2 and the scale back to 0.03 are queued while the
			// 0.3 s press tweens are still running.
			yield return new WaitForSeconds(0.1f);
			iTween.FadeTo((GameObject.Find("/MainCamera/rightSprite") as GameObject), iTween.Hash("alpha",0.2,"time",0.3));//淡化顯示物件
			iTween.ScaleTo((GameObject.Find("/MainCamera/rightSprite") as GameObject), iTween.Hash("x",0.03,"y",0.03,"time",0.3));//改變物件尺寸
		} 

		//left arrow menu
		if (((GameObject)gameObject).name == "leftSprite") {
			StartCoroutine(menuTurnBtn.menuGoLeftBtn());
			iTween.FadeTo((GameObject.Find("/MainCamera/leftSprite") as GameObject), iTween.Hash("alpha",1,"time",0.3));//淡化顯示物件
			iTween.ScaleTo((GameObject.Find("/MainCamera/leftSprite") as GameObject), iTween.Hash("x",0.025,"y",0.025,"time",0.3));//改變物件尺寸
			yield return new WaitForSeconds(0.1f);
			iTween.FadeTo((GameObject.Find("/MainCamera/leftSprite") as GameObject), iTween.Hash("alpha",0.2,"time",0.3));//淡化顯示物件
			iTween.ScaleTo((GameObject.Find("/MainCamera/leftSprite") as GameObject), iTween.Hash("x",0.03,"y",0.03,"time",0.3));//改變物件尺寸
		}
	}
	
	public virtual void  Main (){
	
	}

}
