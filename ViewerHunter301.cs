/*
 * Shows the 301 hunter scoreboard. Each player box has a bar whose height tracks the score on a
 * 750-unit scale for 301 points, plus a score text; there are also kill tips, per-dart hit texts
 * and a bust effect. It relies on boxs, darts and playerIcon inherited from ViewerBase and on a
 * fixed child layout: box child 1 is the bar, whose child 0 is the score text and child 1 the boom
 * image. SetScoreBoxBoom lifts the boom image onto the box and schedules SetBoomClose one second
 * later to put it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewerHunter301 : ViewerBase {

	public const int MAXSCORE = 301;

	//tips
	public Transform tips;

	public GameObject bustEffect;
	public GameObject bullEffect;
	public GameObject dbullEffect;


	/// <summary>
	/// Finds the Tips and Darts children by name when the fields were left unassigned, after the
	/// base Awake has run.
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
			// Scores above 301 are capped so the bar never exceeds 750; a score of 150 gives
			// 750*150/301, about 373.8.
			int _score = score [i] <= MAXSCORE ? score [i] : MAXSCORE;
			boxs[i].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = _score.ToString();
			RectTransform tempRectTransform = boxs[i].transform.GetChild(1) as RectTransform;
			tempRectTransform.sizeDelta = new Vector2(tempRectTransform.sizeDelta.x, 750 * _score / 301f);
		}
	}
	//set
	public override void SetScoreBoxScores(int whichBox ,int score){
		if (whichBox < boxs.Length) {
            RectTransform textRectTransform = boxs[whichBox].transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
            boxs[whichBox].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = score.ToString();
			RectTransform tempRectTransform = boxs[whichBox].transform.GetChild(1) as RectTransform;
			// This overload does not cap the score. The text moves to -63 once the bar passes 630,
			// which first happens at a score of 253.
			tempRectTransform.sizeDelta = new Vector2(tempRectTransform.sizeDelta.x, 750 * score / 301f);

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
            // SetParent appends the boom image as the last child of the box, which SetBoomClose
            // detects through a child count of 5 and index 4.
            boxs[whichBox].transform.GetChild(1).GetChild(1).transform.SetParent(boxs[whichBox].transform);
            Game.PlayAudio("HunterBoom");
			Invoke ("SetBoomClose", 1);
		}
	}
	//close boom
	public void SetBoomClose(){
		for (int i = 0; i < boxs.Length; i++) {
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
			// Zero or negative kill scores show a dash, and tips beyond the child count of Tips
			// are ignored.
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
		GameObject _textObject = darts.transform.Find("Text_" + p_currentDarts).gameObject;
		if (_textObject != null)
		{
			_textObject.SetActive (true);
			// The literal miss is shown as m with a wider 122 by 50 grid cell; other scores use 40
			// by 40 cells.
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
		// Indices at or past boxs.Length change nothing. Otherwise the chosen box loses its Mask
		// and every other box gets it.
		if (whichBox < boxs.Length) {
			foreach (Image img in boxs) {
				GameObject maskObject = img.transform.Find("Mask").gameObject;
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
		// Plays the serialized bust_png effect on bustEffect together with the error voice clip.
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
