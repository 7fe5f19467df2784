using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tic-Tac-Toe screen: a 3x3 grid of zones numbered row by row. Each zone has its board number
/// ("Number"), the marks of each player ("Mark0", "Mark1") and a tip frame ("Tip").
/// </summary>
public class ViewerTictac : ViewerBase
{
	public Transform zones;
	/// <summary>
	/// Five per player, by the player's marks on a zone: [player * 5 + marks], 4 being a claimed zone.
	/// </summary>
	public Texture[] markTextures = new Texture[10];
	public Text[] playerNames = new Text[2];
	public Text[] playerScores = new Text[2];
	public Image[] playerIcons = new Image[2];
	/// <summary>
	/// Shown on the player whose turn it is.
	/// </summary>
	public GameObject[] playerFrames = new GameObject[2];
	/// <summary>
	/// The eight winning lines, in the order of TicTicTacSystem.allLine.
	/// </summary>
	public GameObject[] lines = new GameObject[8];
	public TicTicTac_EndEffect endEffect;

	/// <summary>
	/// Tip frame colours: player 0 red, player 1 blue, as the end effect's planes.
	/// </summary>
	Color[] tipColors = { new Color32(255, 51, 36, 255), new Color32(36, 120, 255, 255) };

	public void setPlayerName(string p_player1, string p_player2)
	{
		playerNames[0].text = p_player1;
		playerNames[1].text = p_player2;
	}

	public void setPlayerIcon(int p_player, Sprite p_icon)
	{
		playerIcons[p_player].sprite = p_icon;
	}

	public void setPlayerScore(int p_player, string p_score)
	{
		playerScores[p_player].text = p_score;
	}

	public void setRoundNumber(int p_zone, string p_number)
	{
		zones.GetChild(p_zone).Find("Number").GetComponent<Text>().text = p_number;
	}

	/// <summary>
	/// Zone with no marks of a player hides that player's mark. A claimed zone takes no more tips.
	/// </summary>
	public void setZoneStu(int p_zone, int p_player1State, int p_player2State)
	{
		Transform zone = zones.GetChild(p_zone);
		SetMark(zone.Find("Mark0").GetComponent<RawImage>(), 0, p_player1State);
		SetMark(zone.Find("Mark1").GetComponent<RawImage>(), 1, p_player2State);
		if (p_player1State >= 4 || p_player2State >= 4)
		{
			zone.Find("Tip").gameObject.SetActive(false);
		}
	}

	void SetMark(RawImage p_mark, int p_player, int p_state)
	{
		p_mark.gameObject.SetActive(p_state > 0);
		if (p_state > 0)
		{
			p_mark.texture = markTextures[p_player * 5 + Mathf.Min(p_state, 4)];
		}
	}

	/// <summary>
	/// Frames the zone in the player's colour while the player can still mark it (p_state below 4).
	/// </summary>
	public void SetTipFrame(int p_zone, int p_player, int p_state)
	{
		GameObject tip = zones.GetChild(p_zone).Find("Tip").gameObject;
		tip.SetActive(p_state < 4);
		tip.GetComponent<Image>().color = tipColors[p_player];
	}

	public void setplayer(int p_player)
	{
		for (int i = 0; i < playerFrames.Length; i++)
		{
			playerFrames[i].SetActive(i == p_player);
		}
	}

	public void closeLine()
	{
		foreach (var line in lines)
		{
			line.SetActive(false);
		}
	}

	public void StartEndEffect(int p_player, int p_line)
	{
		lines[p_line].SetActive(true);
		endEffect.gameObject.SetActive(true);
		endEffect.Play(p_player, p_line);
	}

	/// <summary>
	/// Hiding the effect also stops its flight.
	/// </summary>
	public void StopEndEffect()
	{
		endEffect.gameObject.SetActive(false);
	}
}
