/*
 * Drives a round-based, one-dart game view on top of ViewerBase: round text, score boxes,
 * remaining-arrow slots, player icons, dart colours, a ten-number tip bar, a pointer on a bar and
 * a timed effect that ends on a cup image. The player id stored by OnChangePlayerIcon picks the
 * arrow animation state and the dart colour. One lookup maps numbers -2 to 3 to sprite and texture
 * indices for both the tip bar and the effect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ViewerSuperBartender : ViewerBase
{
	public GameObject[] player_icons;
	public RectTransform arrowScores;
	public GameObject arrowStorage;
	public GameObject playerCover;
	public Transform hitdarts;

	[SerializeField]
	private Sprite[] addNumberSprites;
	[SerializeField]
	private Texture[] drinkCpuTextures;
	[SerializeField]
	private RectTransform arrowRectTransform;
	[SerializeField]
	private Image[] tipBarNumberImages;
	[SerializeField]
	private Image[] tipBarPlayerFrameImages;
	[SerializeField]
	private Sprite[] tipBarPlayerFrameSprites;
	[SerializeField]
	private GameObject thunder;
	[SerializeField]
	private GameObject arrowFlashLightObj;
	[SerializeField]
	private GameObject arrowObj;
	[SerializeField]
	private GameObject GetCupEffObj;
	[SerializeField]
	private RawImage GetCupRawImage;

	private int m_maxround;

	/// <summary>
	/// Public access to the overridden MAXROUND, which stores the value in m_maxround and logs each
	/// read and write.
	/// </summary>
	public int GameMaxRound {
		get {
			return this.MAXROUND;
		}
		set {
			this.MAXROUND = value;
		}
	}

	protected override int MAXROUND
	{
		get {
			Debug.Log("[get maxround] "+m_maxround);
			return m_maxround; 
		}
		set
		{
			Debug.Log("[set maxround] " + value);
			m_maxround = value; 
		}
	}

	public void SetArrowScores(params string[] scores)
	{
		for (int i = 0; i < scores.Length; i++)
		{
			// 设置分数
			if (i < arrowScores.childCount)
			{
				arrowScores.GetChild(i).GetComponent<Text>().text = scores[i];
			}

			// A slot's stored arrow stays visible only while its score is empty, so scored throws
			// hide their arrow; arrowStorage needs at least scores.Length children.
			bool activeFlag = scores[i] == string.Empty;
			arrowStorage.transform.GetChild(i).gameObject.SetActive(activeFlag);
		}

		this.SetArrowSpeed ();
	}

	private void SetArrowSpeed()
	{
		// 判断当前最后一只箭头
		Animator[] animators = arrowStorage.transform.GetComponentsInChildren<Animator> ();
		// GetComponentsInChildren skips inactive objects by default, so these are the arrows still
		// shown; all are set to the current player's colour state and frozen, and only the first
		// found keeps animating.
		if (animators.Length > 0)
		{
			foreach (Animator a in animators) {
				a.Play ("color_" + this.playerId);
				a.speed = 0;
			}

			animators [0].speed = 1;
		}
	}

	/// <summary>
	/// Set from OnChangePlayerIcon and reused by SetArrowSpeed and OnNextRound.
	/// </summary>
	private int playerId;
	protected override void OnChangePlayerIcon(int playerId, PlayerObject playData)
	{
		for (int i = 0; i < player_icons.Length; i++)
		{
			player_icons[i].SetActive(i == playerId);
		}
		this.playerId = playerId;
	}
			
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		// 飞镖数目1个
		dartsCount = 1;

		// 设置分数
		this.SetScoreBoxAmount(0);
	}

	/// 设置轮次显示
	public void SetRound(int round)
	{
		string curr = round + "/" + MAXROUND;
		string max = MAXROUND + "/" + MAXROUND;
		// Caps the display at the maximum, e.g. round 6 with MAXROUND 5 shows 5/5.
		txtRound.text = round <= MAXROUND ? curr : max;
	}

	/// 设置当前玩家名字
	public void SetCurrentPlayerName(string name)
	{
		Transform txtName = this.transform.Find("TxtName");
		if (txtName != null)
		{
			txtName.GetComponent<Text>().text = name;
		}
	}

	/// 设置分数显示
	public override void SetScoreBoxScores(params int[] score)
	{
		for (int i = 0; i < score.Length && i < boxs.Length; i++)
		{
			boxs[i].transform.GetChild(1).GetComponent<Text>().text = score[i].ToString();
		}
	}

	public override void SetScoreBoxScores(int whichBox, int score)
	{
		if (whichBox < boxs.Length)
		{
			boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
		}
	}

	/// 改变箭头的颜色
	private void ChangeArrowColor(int playerId)
	{
		int i, j;
		for (i = 0; i < hitdarts.transform.childCount; i++)
		{
			GameObject go = hitdarts.transform.GetChild(i).gameObject;
			for (j = 0; j < go.transform.childCount; j++)
			{
				// Each dart holds one child per player, and only the child whose index equals
				// playerId stays active.
				go.transform.GetChild(j).gameObject.SetActive(j == playerId);
			}
		}
	}

	public override void OnNextPlayer(int playerId)
	{
		base.OnNextPlayer(playerId);
		ChangeArrowColor(playerId);
	}

	public override void OnNextRound(int currentRound, int currentPlayer)
	{
		base.OnNextRound (currentRound, currentPlayer);
		// Colours by the stored playerId from OnChangePlayerIcon rather than by the currentPlayer
		// argument.
		ChangeArrowColor(playerId);
	}

	public override void OnPrevStep (int currentRound, int currentDart, int playerId)
	{
		base.OnPrevStep (currentRound, currentDart, playerId);
		ChangeArrowColor(playerId);
	}

    public void ChangeMiddleTipToQuestion()
	{
		arrowObj.SetActive(true);
		arrowObj.transform.Find("Scorpion").transform.localRotation = Quaternion.Euler(new Vector3(0,0,35));
		arrowFlashLightObj.SetActive(false);
		thunder.SetActive(false);
		GetCupEffObj.SetActive(false);
	}

	public void ChangeMiddleTip(int p_number)
	{
		int p_index = GetTextureIndex (p_number);
		
		// Stopping the previous run keeps two effects from toggling the same objects at once.
		if(middleTipCoroutine != null)
		{
			StopCoroutine(middleTipCoroutine);
		}
		middleTipCoroutine = IE_ChangeMiddleTip (p_index);
		StartCoroutine(middleTipCoroutine);
	}

	private IEnumerator middleTipCoroutine;

	private IEnumerator IE_ChangeMiddleTip(int p_index) // eff
	{
		// show eff
		arrowObj.transform.Find("Scorpion").GetComponent<UTweenRotation>().enabled = true;
		arrowFlashLightObj.SetActive(true);
		// Timeline: flash for 0.24 s, thunder for 0.3 s, then the cup texture for 1.1 s before the
		// arrow returns, about 1.64 s in all.
		yield return new WaitForSeconds(0.24f); // 閃光後 雷落
		thunder.SetActive(true);
		yield return new WaitForSeconds(0.3f); // 雷落後 秤破
		Game.PlayAudio(AudioName.Bartender_ScaleBreak);
		arrowObj.SetActive(false);
		arrowObj.transform.Find("Scorpion").transform.localRotation = Quaternion.Euler(new Vector3(0,0,35));
		arrowFlashLightObj.SetActive(false);
		thunder.SetActive(false);
		// show cup

		GetCupEffObj.SetActive(true);
		GetCupRawImage.texture = drinkCpuTextures[p_index];
		yield return new WaitForSeconds(1.1f); // 結果停秤時間

		GetCupEffObj.SetActive(false);
		arrowObj.SetActive(true);

		yield return null;
	}

	public void SetArrowPosition(float p_pecent)
	{
		// Maps 0..1 onto x from -521 to 650, keeping y; e.g. 0.5 gives -521 + 585.5 = 64.5.
		float realX = -521f + 1171f * p_pecent;
		arrowRectTransform.anchoredPosition = new Vector2(realX, arrowRectTransform.anchoredPosition.y);
	}

	public void SetTipNumber(int p_currenPlayer,int[] p_numbers)
	{
		// Expects at least ten entries in p_numbers and in both image arrays; every frame uses the
		// current player's sprite.
		for (int i = 0; i < 10; i++)
		{
			// 設定蠍子顏色
			int index = GetTextureIndex (p_numbers [i]);
			tipBarNumberImages [i].sprite = addNumberSprites [index];
			tipBarPlayerFrameImages [i].sprite = tipBarPlayerFrameSprites [p_currenPlayer];
		}
	}

	private int GetTextureIndex(int p_number)
	{
		// Numbers -2 to 3 map to 0 to 5; any other value falls back to 0, the same as -2.
		int index = 0;
		switch (p_number)
		{
		case -2: index = 0; break;
		case -1:	index = 1; break;
		case 0:	index = 2; break;
		case 1:	index = 3; break;
		case 2:	index = 4; break;
		case 3:	index = 5; break;
		}

		return index;
	}

}
