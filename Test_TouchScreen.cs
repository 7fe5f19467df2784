/*
 * Touch test: each primary press spawns the circle prefab under the parent at the touch point and
 * removes it after one second. Start computes parent-size-per-pixel ratios so screen positions
 * scale to the parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Test_TouchScreen : MonoBehaviour {
    #region 字串
    [SerializeField]
    Text text;
    #endregion

	#region 遊戲物件
	[SerializeField]
	GameObject circlePref;
	#endregion

	#region 協程

	IEnumerator effCoroutine;
	#endregion

	#region 數值
	/// <summary>
	/// Parent width per screen pixel; percentHeight is the same for height.
	/// </summary>
	float percentWidth;
	float percentHeight;
	#endregion

	#region 介面實作
	void Start () 
	{
		// Needs a RectTransform on the parent; for example, a parent 1920 wide on a 1280-pixel
		// screen gives 1.5, so a tap at x=100 lands at 150.
		percentWidth = transform.parent.GetComponent<RectTransform> ().sizeDelta.x / Screen.width;
		percentHeight = transform.parent.GetComponent<RectTransform> ().sizeDelta.y / Screen.height;
	}
	
	void Update () 
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			StartCircleEff (Input.mousePosition);
		}
		switch (Message.Recv) 
		{
		case Message.KeyUp:
			this.Up ();
			break;
		case Message.KeyDown:
			this.Down ();
			break;
		case Message.KeyLeft:
			this.Left ();
			break;
		case Message.KeyRight:
			this.Right ();
			break;
		case Message.OK:
			this.Ok ();
			break;
		}
	}
	#endregion

    #region
    public void Up()
    {
        BoardInspection.instance.PreTest();
    }

    public void Down ()
    {
		
    }

    public void Left ()
    {
		Game.LoadLevel (SceneMenu.Menu);
    }

    public void Right ()
    {
        BoardInspection.instance.NextTest();
    }

    public void Ok ()
    {
        BoardInspection.instance.NextTest();
    }
	#endregion

	void StartCircleEff(Vector3 p_position)
	{
		GameObject circle = Instantiate (circlePref);
		circle.transform.SetParent (transform.parent,false);
		// mousePosition counts from the screen's bottom-left corner, and the scaled value is
		// applied as the anchored position.
		circle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (p_position.x * percentWidth, p_position.y * percentHeight);
		circle.SetActive (true);
		// Destroy is delayed by one second, so each circle shows for that long.
		Destroy (circle, 1);
	}
}
