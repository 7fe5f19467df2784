/*
 * Starts with game one selected and the entry counters zeroed; a click on the red button posts the
 * ledip key, and a click on a title selects its game in the shared GamePK state.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour
{
	void Start ()
	{
		GamePK.selectGame = 1;
		GamePK.gameCREnter = 0;
		GamePK.gameCUEnter = 0;
		GamePK.game01Enter = 0;
	}

	void Update ()
	{
		
	}

	void OnMouseDown()
	{
		if (this.gameObject.name == "RedButton")
		{
			Game.PlayAudio("Ok");
			Message.Recv = (int)KeyType.ledip;
		}

		// --------------
		// 單複選機標題文字按鈕 按下去時觸發
		// --------------

		if (this.gameObject.name == "Game301_Text")
		{
			CancelInvoke();
			GamePK.selectGame = 1;
			GamePK.gameCREnter = 0;
			GamePK.gameCUEnter = 0;
			// Repeated clicks on one title raise its counter, and a click on another title sets it
			// back to zero.
			GamePK.game01Enter++;
		}
		else if (this.gameObject.name == "Cricket200_Text")
		{
			CancelInvoke();
			GamePK.selectGame = 2;
			GamePK.gameCREnter++;
			GamePK.gameCUEnter = 0;
			GamePK.game01Enter = 0;
		}
		else if (this.gameObject.name == "CountUp_Text")
		{
			CancelInvoke();
			GamePK.selectGame = 3;
			GamePK.gameCREnter = 0;
			GamePK.gameCUEnter++;
			GamePK.game01Enter = 0;
		}
	}
}
