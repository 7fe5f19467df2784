/*
 * Shows the same scoreboard as the 301 hunter view, but on a 701-point scale where a full 750-unit
 * bar means 701. Kill tips and dart texts work alike, and the boom image makes a round trip
 * through SetScoreBoxBoom and a delayed SetBoomClose. The base fields boxs, darts and playerIcon
 * come from ViewerBase, and each box expects the bar at child 1, holding the score text and the
 * boom image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewerHunter701 : ViewerBase {

	public const int MAXSCORE = 701;

	//tips
	public Transform tips;


	public GameObject bustEffect;
	public GameObject bullEffect;
	public GameObject dbullEffect;


	/// <summary>
	/// Tips and Darts are looked up by child name only when unassigned.
	/// </summary>
	protected override void Awake(){
		base.Awake ();
		if (tips == null) {
			tips = transform.Find ("Tips");
		}

		if (darts == null) {
			darts = transform.Find ("Darts");
		}
	}
	protected override void Start () {
        base.Start();
	}

	//set
	public override void SetScoreBoxScores(params int[] score){
		for (int i = 0; i < score.Length && i < boxs.Length; i++) {
			// Clamped to 701, then scaled: 350 points gives 750*350/701, about 374.5 units of bar
			// height.
			int _score = score [i] <= MAXSCORE ? score [i] : MAXSCORE;
			boxs[i].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = _score.ToString();
			RectTransform tempRectTransform = boxs[i].transform.GetChild(1) as RectTransform;
			tempRectTransform.sizeDelta = new Vector2(tempRectTransform.sizeDelta.x, 750 * _score / 701f);
		}
	}
	//set
	public override void SetScoreBoxScores(int whichBox ,int score){
		if (whichBox < boxs.Length) {
			RectTransform textRectTransform = boxs[whichBox].transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
			boxs[whichBox].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = score.ToString();
			RectTransform tempRectTransform = boxs[whichBox].transform.GetChild(1) as RectTransform;
			// No clamp here. Past 630 units, first reached at a score of 589, the score text is
			// placed at -63 instead of 51.6.
			tempRectTransform.sizeDelta = new Vector2(tempRectTransform.sizeDelta.x, 750 * score / 701f);

			if(boxs[whichBox].transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y > 630)
			{
			    textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x, -63f);
			}else
			{
                textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x, 51.6f);
			}
		}
	}

	//set boom
	public void SetScoreBoxBoom(int whichBox){
		if (whichBox < boxs.Length) {
			boxs[whichBox].transform.GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
            boxs[whichBox].transform.GetChild(1).GetChild(1).transform.SetParent(boxs[whichBox].transform);
            Game.PlayAudio("HunterBoom");
			// Invoke calls SetBoomClose by its name after one second, so renaming that method
			// would stop the boom image from being hidden.
			Invoke ("SetBoomClose", 1);
		}
	}
	//close boom
	public void SetBoomClose(){
		for (int i = 0; i < boxs.Length; i++) {
			// A box with five children still holds the lifted boom image at index 4, which is
			// hidden and moved back under the bar.
			if(boxs[i].transform.childCount == 5)
			{
				boxs[i].transform.GetChild(4).GetComponent<Image>().enabled = false;
				boxs[i].transform.GetChild(4).transform.SetParent(boxs[i].transform.GetChild(1).transform);
			}
		}
	}

	//tips
	public void SetTips(params int[] killedScore){
		for (int i = 0; i < killedScore.Length && i < tips.childCount; i++) {
			// Tips are filled in child order, stopping at whichever of the array and the Tips
			// children runs out first.
			if(killedScore[i] <= 0){
				tips.GetChild(i).GetComponent<Text>().text = "-";
			} else {
				tips.GetChild(i).GetComponent<Text>().text = killedScore[i].ToString();
			}
		}
	}

	//tips
	public void SetTips(int whichTip, int killedScore){
		if (killedScore <= 0) {
			if(whichTip < tips.childCount)
			{
				tips.GetChild(whichTip).GetComponent<Text>().text = "-";
			}
		} else {
			if(whichTip < tips.childCount)
			{
				tips.GetChild(whichTip).GetComponent<Text>().text = killedScore.ToString();
			}
		}
	}

    /// <summary> 设置玩家名字 </summary>
    public void SetPlayerName(string p_name)
    {
        playerIcon.transform.Find("Text").GetComponent<Text>().text = p_name;
    }

	/// <summary> hitDartsScore </summary>
	public void SetHitDartsScore(int p_currentDarts, string p_score)
	{
		// Each dart index maps to a child named Text_ plus the index under darts;
		// CloseAllHitDartsScore expects Text_0 to Text_2.
		GameObject _textObject = darts.transform.Find("Text_" + p_currentDarts).gameObject;
		if (_textObject != null)
		{
			_textObject.SetActive (true);
			if (p_score == "miss")
			{
				_textObject.GetComponent<Text> ().text = "m";
				_textObject.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (122f, 50f);
			}
			else
			{
				_textObject.GetComponent<Text> ().text = p_score;
				_textObject.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (40f, 40f);
			}
		}
	}

	//  close all
	public void CloseAllHitDartsScore(){
		for (int i = 0; i < 3; i++) {
			GameObject _textObject = darts.transform.Find("Text_" + i).gameObject;
			_textObject.SetActive(false);
		}
	}

	//  close
	public void CloseHitDartsScore(int p_currentDarts){
		GameObject _textObject = darts.transform.Find("Text_" + p_currentDarts).gameObject;
		_textObject.SetActive(false);
	}

	public override void SelectScoreBox(int whichBox){
		if (whichBox < boxs.Length) {
			foreach (Image img in boxs) {
				GameObject maskObject = img.transform.Find("Mask").gameObject;
				// Boxes are compared by reference to the chosen entry, so the selected box is
				// unmasked and all others are masked.
				if (img == boxs [whichBox]) {
					maskObject.SetActive (false);
				} else {
					maskObject.SetActive (true);
				}
			}
		}
	}

    public void ShowBustEffect()
    {
		// Bust feedback combines the serialized bust_png effect shown on bustEffect with the
		// FY_VO_ERROR clip.
		EffectObject.Play_New(PlayObjectType.Serialized, "bust_png", bustEffect);
        Game.PlayAudio(AudioName.FY_VO_ERROR);
    }

	public void ShowBullEffect()
	{
	}

	public void ShowDBullEffect()
	{
	}
}
