/*
 * Drives a board-clearing dart game view. Twenty-one board items, with beer counterparts for the
 * first twenty, are shown or hidden by index, by name or all at once. Hit markers for up to three
 * darts are placed from a table of board coordinates and recoloured per player. Stored arrows are
 * shown for empty score slots, and only the first remaining arrow is animated. The player id
 * stored by OnChangePlayerIcon is shared by the arrow animations and by the recolouring at the
 * next round.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ViewerRussian : ViewerBase
{
	public GameObject[] player_icons;
	public RectTransform arrowScores;
	public GameObject arrowStorage;
	public GameObject playerCover; 
	public Transform hitdarts;
	public Transform board;
	public Transform beer;
	public Transform rusEff;
	public Transform rusEffLinux;
	private	int m_maxround;
	private int playerId;
	/// <summary>
	/// Twenty-one x/y pairs: hit zone k uses pair k-1, and every zone above 20 uses the last pair.
	/// </summary>
	private int[] dartloc = new int[42]
		{402,659,  490,152,  326,110,
			545,540,  230,662,  599,387,
			149,153,  60,300,   89,557,
			586,295,  36,380,   155,620,
			592,472,  56,465,   551,215,
			86,220,   409,117,  477,604,
			232,118,  322,661,  322,385};
	/// <summary>
	/// Backed by m_maxround with a log line on each read and write; GameMaxRound exposes the same
	/// value publicly.
	/// </summary>
	protected override int MAXROUND
	{
		get
		{   
			Debug.Log("[get maxround] " + m_maxround.ToString());
			return m_maxround; }
		set
		{
			Debug.Log("[set maxround] " + value.ToString());
			m_maxround = value; }
	}

	public int GameMaxRound {
		get {
			return MAXROUND;
		}
		set {
			MAXROUND = value;
		}
	}
	/// <summary>
	/// A score label is written only where arrowScores has a child for it. Each empty score shows
	/// the matching stored arrow and each filled score hides it, so arrowStorage needs as many
	/// children as scores.
	/// </summary>
	public void SetArrowScores(params string[] scores)
	{
		for (int i = 0; i < scores.Length; i++)
		{
			if (i < arrowScores.childCount)
			{
				arrowScores.GetChild(i).GetComponent<Text>().text = scores[i];
			}
			bool active = scores[i] == string.Empty;
			arrowStorage.transform.GetChild(i).gameObject.SetActive(active);
		}
		SetArrowSpeed();
	}

	private void SetArrowSpeed()
	{
		// Without includeInactive this finds only active arrows, so all of them play the current
		// player's colour frozen, and only the first remaining one runs.
		Animator[] anis = arrowStorage.transform.GetComponentsInChildren<Animator>();
		if (anis.Length > 0)
		{
			foreach (Animator ani in anis)
			{
				ani.Play("color_" + playerId);
				ani.speed = 0;
			}
			anis[0].speed = 1;
		}
	}

	protected override void OnChangePlayerIcon(int playerId, PlayerObject playData)
	{
		for (int i = 0; i < player_icons.Length; i++)
		{
			player_icons[i].SetActive(i == playerId);
		}
		// Kept for SetArrowSpeed and for ChangeArrowColor after the next round.
		this.playerId = playerId;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		dartsCount = 1;
		SetScoreBoxAmount(0);
		SetScoreBoxScores(new int[] { 0, 100, 2 });
	}

	/// <summary>
	/// A round beyond the maximum is shown capped, so with a maximum of 10, round 11 shows "10/10".
	/// </summary>
	public void SetRound(int round)
	{
		string str = round + "/" + MAXROUND;
		string cstr = MAXROUND+"/"+MAXROUND;
		txtRound.text = (round <= MAXROUND) ? str : cstr;
	}

	public bool[] itemStatus
	{
		get
		{
			// Fixed at 21 flags, read in board child order.
			bool[] status = new bool[21];
			for (int i = 0; i < board.childCount; i++)
			{
				status[i] = board.GetChild(i).gameObject.activeInHierarchy;
			}
			return status;
		}
		set
		{
			// value needs at least one entry per board child; only the first 20 are mirrored onto
			// beer items.
			for (int i = 0; i < board.childCount; i++)
			{
				board.GetChild(i).gameObject.SetActive(value[i]);
				if (i < 20)
				{
					beer.GetChild(i).gameObject.SetActive(value[i]);
				}
			}
		}
	}

	public void SetBoardItemStatus(int index, bool active)
	{
		// Both board and beer children are toggled. If the beer child is missing, the board change
		// has already happened before the warning is logged.
		try
		{
			Transform child = board.GetChild(index);
			child.gameObject.SetActive(active);
			child = beer.GetChild(index);
			child.gameObject.SetActive(active);
			
		}
		catch
		{
			Debug.LogWarning("## Not Found " + index + " BoardItem! ##");
		}
	}

	public void SetBoardItemStatus(string name, bool active)
	{
		try
		{
			// Only the board is touched. A missing name makes Find return null, and the resulting
			// exception is caught and logged.
			Transform child = board.Find(name);
			child.gameObject.SetActive(active);
		}
		catch
		{
			Debug.LogWarning("## Not Found " + name + " BoardItem! ##");
		}
	}

	public void SetCurrentPlayerName(string name)
	{
		Transform child = transform.Find("TxtName");
		if(child != null)
		{
			child.GetComponent<Text>().text = name;
		}
	}

	public override void SetScoreBoxScores (params int[] score) {
		for (int i = 0; i < score.Length && i < boxs.Length; i++) {
			boxs[i].transform.GetChild (1).GetComponent<Text> ().text = score [i].ToString ();
		}
	}

	public override void SetScoreBoxScores (int whichBox, int score) {
		if (whichBox < boxs.Length) {
			boxs [whichBox].transform.GetChild (1).GetComponent<Text> ().text = score.ToString ();
		}
	}

	/// <summary>
	/// Takes the first three hit zones. A zone above zero places that dart's marker from the
	/// coordinate table, and zero or below hides it. Zones above 20 are rewritten to 21 in the
	/// caller's array. Offsets keep the three markers apart: dart 0 moves down 15, dart 1 left 15
	/// and up 10, dart 2 right 15 and up 10. So zone 2 for dart 1 goes from (490,152) to (475,162).
	/// </summary>
	public  void showcurrentdart(int[] hitzones)
	{
		if (this.hitdarts != null)
		{
			for (int i = 0; i < 3; i++)
			{
				if (hitzones[i] > 0)
				{
					if (hitzones[i] > 20)
					{
						hitzones[i] = 21;
					}
					this.hitdarts.transform.GetChild(i).gameObject.SetActive(true);
					Vector3 loc = new Vector3(dartloc[(hitzones[i] - 1) * 2], dartloc[(hitzones[i] - 1) * 2 + 1], -74f);
					if (i == 0)
					{
						loc.y -= 15;
					}
					else if (i == 1)
					{
						loc.x -= 15;
						loc.y += 10;
					}
					else if (i == 2)
					{
						loc.x += 15;
						loc.y += 10;
					}
					Debug.Log(string.Format("[showcurrentdart]loc x={0},y={1},z={2}.", loc.x, loc.y, loc.z)); ;
					hitdarts.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition3D = loc; 
				}
				else
				{
					this.hitdarts.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Each hit marker holds one child per player, and only the child at the player's index stays
	/// active.
	/// </summary>
	void ChangeArrowColor(int playerId)
	{
		for (int i = 0; i < this.hitdarts.transform.childCount; i++)
		{
			GameObject hitdart = this.hitdarts.transform.GetChild(i).gameObject;
			for (int j = 0; j < hitdart.transform.childCount; j++)
			{
				hitdart.transform.GetChild(j).gameObject.SetActive(j == playerId);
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
		base.OnNextRound(currentRound, currentPlayer);
		// Uses the stored playerId field rather than currentPlayer.
		ChangeArrowColor(playerId);
	}
	
	public override void OnPrevStep(int currentRound, int currentDart, int playerId)
	{
		base.OnPrevStep(currentRound, currentDart, playerId);
		ChangeArrowColor(playerId);
	}
}
