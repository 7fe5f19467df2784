/*
 * Fills a member profile panel. Each setter writes strings into the Text components and sprites
 * into the Image components on the GameObjects assigned in the inspector. The head picture is
 * hidden whenever no sprite is supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using NewMenu2DUtility;

public class NewMenu2D_MemberInfo : MonoBehaviour {
	public GameObject m_account;
	public GameObject m_nickname;
	public GameObject m_rating;
	public GameObject m_logo;
	public GameObject m_headpic;
	public GameObject m_rating01;
	public GameObject m_ratingcr;

    // Use this for initialization
    void Start () {
		
	}

	// Update is called once per frame
	void Update () {

    }
	public void SetPlayerData(int playerloc)
	{
	}
	/// <summary>
	/// Every referenced object must carry the matching Text or Image component, because the
	/// GetComponent results are used directly. The logo sprite is assigned as given, even when it
	/// is null.
	/// </summary>
	public void SetPlayerData(string account,string name,string ratingavg,Sprite logo,Sprite headpic,
								string rating01,string ratingcr)
	{
		m_account.gameObject.GetComponent<Text> ().text = account;
		m_nickname.gameObject.GetComponent<Text> ().text = name;
		m_rating.gameObject.GetComponent<Text> ().text = ratingavg;
		m_rating01.gameObject.GetComponent<Text> ().text = rating01;
		m_ratingcr.gameObject.GetComponent<Text> ().text = ratingcr;
		m_logo.gameObject.GetComponent<Image> ().sprite = logo;

		// A null head picture hides the object instead of showing an empty image. SetPlayerHeadPic
		// applies the same rule, so the picture can be updated on its own.
		if (headpic != null) {
			m_headpic.gameObject.GetComponent<Image> ().sprite = headpic;
			m_headpic.gameObject.SetActive (true);
		} else
			m_headpic.gameObject.SetActive (false);
	}
	public void SetPlayerHeadPic(Sprite headpic)
	{
		if (headpic != null) {
			m_headpic.gameObject.GetComponent<Image> ().sprite = headpic;
			m_headpic.gameObject.SetActive (true);
		} else
			m_headpic.gameObject.SetActive (false);
	}
}
