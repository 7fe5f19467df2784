/*
 * Selects an online player on click: it stores the player as OnlinePlayer.SelectedPlayer and shows
 * the detail panel under /playerset. It then fills in the photo, name, rank and area, and
 * highlights this entry's label among its siblings.
 */
using UnityEngine;

public class playerMenuControl : MonoBehaviour {

	public Player Player;
	

	public void OnMouseDown(){
		Game.PlayAudio(AudioName.ON);
		OnlinePlayer.SelectedPlayer = Player;
		
		if(!GameObject.Find("/playerset").transform.GetChild(1).gameObject.activeSelf){
			GameObject.Find("/playerset").transform.GetChild(1).gameObject.SetActive(true);
		}
		
		GameObject.Find("/playerset/onlinePlayer/photo0").GetComponent<Renderer>().material = Player.photoMaterial;

		GameObject.Find("/playerset/onlinePlayer/nickName").GetComponent<TextMesh>().text = Player.name;
		GameObject.Find("/playerset/onlinePlayer/rank").GetComponent<TextMesh>().text = Player.rank;
		GameObject.Find ("/playerset/onlinePlayer/area").GetComponent<TextMesh> ().text = Player.zone;
		// The dbrank field shows consumeRank only for Simplified Chinese and is blanked otherwise,
		// so a previous player's value does not remain.
		if(I2.Loc.LocalizationManager.CurrentLanguage == "ChineseSimplified" ){
			GameObject.Find("/playerset/onlinePlayer/dbrank").GetComponent<TextMesh>().text = Player.consumeRank;
		} else {
			GameObject.Find("/playerset/onlinePlayer/dbrank").GetComponent<TextMesh>().text = string.Empty;
		}
		ChangeSelectPlayerTextColor();
		
	}

	/// <summary>
	/// Resets the label (child 1) of the first seven siblings to white, then colors this entry's
	/// label cyan. The parent needs at least seven children laid out this way.
	/// </summary>
	private void ChangeSelectPlayerTextColor(){
		for(int i = 0; i <7 ; i++){
			this.transform.parent.GetChild(i).GetChild(1).GetComponent<TextMesh>().color = new Color(1f, 1f, 1f, 1f);
		}
		this.transform.GetChild(1).GetComponent<TextMesh>().color = new Color(0f, 1f, 1f, 1f);
	}
}
