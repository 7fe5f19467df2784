using UnityEngine;

/// <summary>
/// Board-inspection screen. Its children are the hardware test pages in the order they are
/// stepped through; only the current page is active, so only that page reads the keys.
/// </summary>
public class BoardInspection : MonoBehaviour
{
	public static BoardInspection instance;

	int currentTest;

	void Awake ()
	{
		instance = this;
		// While this screen is open, coin and note pulses go to the coin test page instead of the
		// credit (bluetoothAndroid and linux test this flag).
		GlobalData.TestMode = true;
	}

	void Start ()
	{
		ShowTest (0);
	}

	void OnDestroy ()
	{
		GlobalData.TestMode = false;
	}

	public void NextTest ()
	{
		if (currentTest < transform.childCount - 1)
			ShowTest (currentTest + 1);
	}

	public void PreTest ()
	{
		if (currentTest > 0)
			ShowTest (currentTest - 1);
	}

	/// <summary>
	/// The coin page keeps its counter once it has been shown, so coins inserted before that are
	/// not counted.
	/// </summary>
	public void AddCoin (int p_coinNumber)
	{
		if (Test_CoinMachine.instance != null)
			Test_CoinMachine.instance.AddCoin (p_coinNumber);
	}

	void ShowTest (int p_number)
	{
		currentTest = p_number;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild (i).gameObject.SetActive (i == p_number);
		}
	}
}
