/*
 * Animates the between-turn prompts: a round banner showing the round number, or a localized
 * final-round label on the last round, followed when a name is given by a next-player banner. Each
 * banner scales and fades in over 0.5 s and holds until 0.7 s, then fades and shrinks to zero over
 * 0.6 s. The next-player banner starts only once the round banner has begun to close.
 */
using UnityEngine;
using System.Collections;

public class CountUpView : MonoBehaviour
{
	public Transform PromptRound;
	private Transform PromptRoundNumber;
	private Transform PromptRoundTxt;
	private Transform PromptFinalRound;

	private string strPromptRoundNumber = "roundNumber";
	private string strPromptRoundTxt = "roundTxt";
	private string strPromptFinalRound = "FinalRoundNumber";

	/// <summary>
	/// Resolves the three named children of PromptRound, which must be assigned beforehand; Start
	/// and setPromptRound use these references.
	/// </summary>
	void Awake(){
		PromptRoundNumber = PromptRound.FindChild (strPromptRoundNumber).transform;
		PromptRoundTxt = PromptRound.FindChild (strPromptRoundTxt).transform;
		PromptFinalRound = PromptRound.FindChild (strPromptFinalRound).transform;
	}


	void Start()
	{
		PromptRoundNumber.GetComponent<MeshRenderer>().enabled = true;
		PromptRoundTxt.GetComponent<MeshRenderer>().enabled = true;
		PromptFinalRound.GetComponent<TextMesh>().text = I2.Loc.ScriptLocalization.Get("AllGame_TxtFinalRound");
		PromptFinalRound.GetComponent<MeshRenderer>().enabled = false;
	}

	void Update()
	{
	}

	void init()
	{

	}



	/// <summary>
	/// Run it with StartCoroutine, and pass string.Empty as name to show only the round banner. Any
	/// round other than Game.MaxRound shows its number: with 10 rounds, round 3 shows 3 and round
	/// 10 shows the final-round label.
	/// </summary>
	public IEnumerator setPromptRound(int _currentRound, string name)
	{
		if (_currentRound != Game.MaxRound)
		{
			PromptRoundNumber.GetComponent<TextMesh>().text = _currentRound.ToString();
			PromptRoundNumber.GetComponent<MeshRenderer>().enabled = true;
			PromptRoundTxt.GetComponent<MeshRenderer>().enabled = true;
			PromptFinalRound.GetComponent<MeshRenderer>().enabled = false;
		}
		else if (_currentRound == Game.MaxRound)
		{
			PromptRoundNumber.GetComponent<MeshRenderer>().enabled = false;
			PromptRoundTxt.GetComponent<MeshRenderer>().enabled = false;
			PromptFinalRound.GetComponent<TextMesh>().text = I2.Loc.ScriptLocalization.Get("AllGame_TxtFinalRound");
			PromptFinalRound.GetComponent<MeshRenderer>().enabled = true;
		}
        iTween.ScaleTo(PromptRound.gameObject, iTween.Hash(
            "x", 1.790794,
            "y", 0.001065949,
            "z", 0.4764791,
            "time", 0.5f
            ));

        iTween.FadeTo(PromptRound.gameObject, iTween.Hash(
            "alpha", 1,
            "time", 0.5f
            ));

        yield return new WaitForSeconds(0.7f);

        // Checked after the wait because the banner may have been destroyed in the meantime;
        // Unity's object test is false for destroyed objects.
        if (PromptRound.gameObject)
        {
            iTween.FadeTo(PromptRound.gameObject, iTween.Hash(
                "alpha", 0,
                "time", 0.6f
                ));

            iTween.ScaleTo(PromptRound.gameObject, iTween.Hash(
                "x", 0,
                "y", 0,
                "z", 0,
                "time", 0.6f
                ));
            if (name != string.Empty)
            {
                StartCoroutine(setNextPlayer(name));
            }
        }
    }

    /// <summary>
    /// Looks up /TxtNextPlayer by path on every use, so the banner must sit at the scene root under
    /// that name and have a TxtName child.
    /// </summary>
    public IEnumerator setNextPlayer(string n)
    {
        GameObject.Find("/TxtNextPlayer/TxtName").GetComponent<TextMesh>().text = n.ToString();

        iTween.ScaleTo(GameObject.Find("/TxtNextPlayer"), iTween.Hash(
            "x", 1.786025,
            "y", 0.00106311,
            "z", 0.3338165,
            "time", 0.5f
        ));

        iTween.FadeTo(GameObject.Find("/TxtNextPlayer"), iTween.Hash(
            "alpha", 1,
            "time", 0.5f
            ));

        yield return new WaitForSeconds(0.7f);
        if (GameObject.Find("/TxtNextPlayer"))
        {
            iTween.FadeTo(GameObject.Find("/TxtNextPlayer"), iTween.Hash(
                "alpha", 0,
                "time", 0.6f
                ));

            iTween.ScaleTo(GameObject.Find("/TxtNextPlayer"), iTween.Hash(
                "x", 0,
                "y", 0,
                "z", 0,
                "time", 0.6f
                ));
        }
    }

}
