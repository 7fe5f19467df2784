/*
 * Shows a game key when LoginGameKey is called and saves it through DataSaver under
 * "SettingGameKey" as the single entry of a new GameKeyPool. The shown text is cleared each time
 * the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

public class SetGameKeyPage : MonoBehaviour{

	[SerializeField]
	private Text cardNumber;
	
	void Start () {
		
	}
	private void OnEnable() {
		cardNumber.text = string.Empty;
	}
	
	void Update () {

	}
	
	private void SavePublicGameKey(string p_gameKey){
		DataSaver saver = new DataSaver("SettingGameKey");
		GameKeyPool pool = new GameKeyPool();
		pool.GameKey.Add(p_gameKey);		
		saver.Save(pool);
	}

	public void OnBack(){
		gameObject.SetActive(false);
	}

	public void LoginGameKey(string p_gameKey){
		cardNumber.text = p_gameKey;
		SavePublicGameKey(p_gameKey);
	}
}
