/*
 * Shows one selectable entry of a mall third-level list. SetData stores the name and shows its
 * "Mall_" localized text, a click reports that name through the delegate from Init, and Select
 * toggles the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Mall_ThirdItem : MonoBehaviour
{
	public delegate void ChangeThirdClassDelegate(string p_SelectItem);

	private string thirdName;

	[SerializeField]
	private Text thirdClassName;

	[SerializeField]
	private Image selectFrame;

	private ChangeThirdClassDelegate SelectThirdClassEvent;

	public void Init(ChangeThirdClassDelegate p_function)
	{
		SelectThirdClassEvent = p_function;
	}

	public void SetData(string p_thirdName)
	{
		thirdName = p_thirdName;
		thirdClassName.text = ScriptLocalization.Get("Mall_" + p_thirdName);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnSelectThirdClass()
	{
		// Clicks do nothing until Init has supplied a handler.
		if (SelectThirdClassEvent != null)
		{
			SelectThirdClassEvent(thirdName);
		}
	}

	public void Select(bool p_active)
	{
		// Selected means white text with the frame shown; unselected means black text with the
		// frame hidden.
		if (p_active)
		{
			thirdClassName.color = Color.white;
		}
		else
		{
			thirdClassName.color = Color.black;
		}
		selectFrame.gameObject.SetActive(p_active);
	}

	public string GetName()
	{
		return thirdName;
	}
}
