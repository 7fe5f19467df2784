using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the Text beside it with digit textures: one RawImage child per character, laid out by
/// the object's layout group. The Text itself only holds the number.
/// </summary>
public class TextToTextTextture : MonoBehaviour
{
	[System.Serializable]
	public struct NumberTexture
	{
		public Texture texture;
	}

	/// <summary>
	/// The textures of the digits 0 to 9. A character that is not a digit gets an empty cell.
	/// </summary>
	public NumberTexture[] numberTextures = new NumberTexture[10];

	string shownText;

	void Awake()
	{
		GetComponent<Text>().enabled = false;
	}

	void LateUpdate()
	{
		if (GetComponent<Text>().text != shownText)
		{
			ReFlash();
		}
	}

	/// <summary>
	/// Redraws the current text, so new digit textures show at once.
	/// </summary>
	public void ReFlash()
	{
		shownText = GetComponent<Text>().text;
		for (int i = 0; i < shownText.Length; i++)
		{
			if (i == transform.childCount)
			{
				var cell = new GameObject(i.ToString());
				cell.AddComponent<RawImage>();
				cell.transform.SetParent(transform, false);
			}
			int digit = shownText[i] - '0';
			transform.GetChild(i).GetComponent<RawImage>().texture = (digit >= 0 && digit <= 9) ? numberTextures[digit].texture : null;
			transform.GetChild(i).gameObject.SetActive(true);
		}
		// Cells left over from a longer number are hidden.
		for (int i = shownText.Length; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
