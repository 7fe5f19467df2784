/// <summary>
/// Serializable record for one effect entry: text key, type, url, three prices, version, target and
/// name.
/// </summary>
[System.Serializable]
public class CustomFxData{
	public string i18n_index;
	public string type;
	public string url;
	public int price;
	public int price2;
	public int price3;
	public string game_ver;
	public string target;
	public string name;
}
