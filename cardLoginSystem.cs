using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat of the card-login screen (cardPlayerSystem.CardPlayer): shows the member logged in on
/// it, or the free-seat picture, and how the seat pays.
/// </summary>
public class cardLoginSystem : MonoBehaviour
{
	public RawImage playerPic;
	public Text playerName;
	public Text vcoinText;
	public Text vrankText;
	public RawImage nationFlag;
	public Text ratnameText;
	/// <summary>
	/// Shown while the seat is taken: the Back key (cardPlayerSystem.DeleteMember) frees it again.
	/// </summary>
	public GameObject undoTip;
	public GameObject coinLogin;
	public GameObject cardLogin;
	/// <summary>
	/// SuperV matches fix the card of each seat; it is shown until that card logs in.
	/// </summary>
	public Text superVCardText;

	public void Information (Texture p_photo, string p_name, string p_vcoin, string p_vrank, string p_nation, string p_ratname)
	{
		SetPlayerPic (p_photo);
		playerName.text = p_name;
		vcoinText.text = p_vcoin;
		vrankText.text = p_vrank;
		ratnameText.text = p_ratname;
		// Guests and free seats have no nation and show no flag.
		nationFlag.gameObject.SetActive (!string.IsNullOrEmpty (p_nation));
		if (!string.IsNullOrEmpty (p_nation))
			nationFlag.texture = GameParams.GetLocationTexture (p_nation);
	}

	public void SetPlayerPic (Texture p_photo)
	{
		playerPic.texture = p_photo;
	}

	public void SetSuperVData (string p_cardNumber, string p_nickName)
	{
		playerName.text = p_nickName;
		superVCardText.text = p_cardNumber;
	}

	/// <summary>
	/// p_isLogin true shows the seat as taken; false shows it free, with no way of payment.
	/// </summary>
	public void Undo (bool p_isLogin)
	{
		undoTip.SetActive (p_isLogin);
		superVCardText.gameObject.SetActive (!p_isLogin);
		if (!p_isLogin)
		{
			coinLogin.SetActive (false);
			cardLogin.SetActive (false);
		}
	}

	public void Way_Login (bool p_isCoinLogin)
	{
		coinLogin.SetActive (p_isCoinLogin);
		cardLogin.SetActive (!p_isCoinLogin);
	}
}
