using UnityEngine;

namespace NewMenu2DUtility
{
	/// <summary>
	/// Member registration page of the 2D member screen, opened from the login page.
	/// </summary>
	public class NewMenu2D_Register : MonoBehaviour
	{
		/// <summary>
		/// The page grows in from nothing, the reverse of the member screen's close.
		/// </summary>
		public void Open()
		{
			transform.localScale = Vector3.zero;
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f));
		}
	}
}
