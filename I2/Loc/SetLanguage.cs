/*
 * Switches the localization language to _Language on click or ApplyLanguage, but only when the
 * manager has that language.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu( "I2/Localization/SetLanguage" )]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		void OnClick(){ ApplyLanguage(); }
		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
