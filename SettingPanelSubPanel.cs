using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One sub-panel of the in-game setting panel: SettingPanelGroup gives it its title and
/// description, and opens the panel of the focused item.
/// </summary>
public class SettingPanelSubPanel : MonoBehaviour
{
	public Text title;
	public Text describe;

	public void OpenPanel()
	{
		gameObject.SetActive(true);
	}

	public void ClosePanel()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A panel without a description text (the tutorial shows icon texts instead) only takes the
	/// title.
	/// </summary>
	public void SetTitleAndDescribe(string p_title, string p_describe)
	{
		title.text = p_title;
		if (describe != null)
		{
			describe.text = p_describe;
		}
	}
}
