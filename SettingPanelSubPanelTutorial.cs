/*
 * Tutorial sub panel that fills its icon labels from one comma-separated string, one part per
 * label in array order.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelSubPanelTutorial : SettingPanelSubPanel
{
	public GameObject[] iconTexts;

	public void SetIConTexts(string strs)
	{
		string[] Texts = strs.Split(',');
		for (int i = 0; i < iconTexts.Length; i++)
		{
			iconTexts[i].GetComponent<Text>().text = Texts[i];
		}
	}
}
