// Stand-in for I2 Localization's Localize component (I2.Loc.Localize): shows its term in the Text, TextMesh or Image beside it.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;
        public string mTermSecondary = string.Empty; // e.g. the font term; kept, not applied

        public string Term { get { return mTerm; } set { SetTerm(value); } }

        public void SetTerm(string primary) { SetTerm(primary, null); }

        public void SetTerm(string primary, string secondary)
        {
            if (primary != null) mTerm = primary;
            if (secondary != null) mTermSecondary = secondary;
            OnLocalize();
        }

        void OnEnable() { OnLocalize(); }
        void Start() { OnLocalize(); }

        // Called on enable, on a new term and when LocalizationManager.CurrentLanguage changes.
        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            string s = LocalizationManager.GetTermTranslation(mTerm);
            Text text = GetComponent<Text>();
            TextMesh mesh = GetComponent<TextMesh>();
            Image image = GetComponent<Image>();
            if (text != null) text.text = s;
            else if (mesh != null) mesh.text = s;
            else if (image != null) image.sprite = Resources.Load<Sprite>(s); // image terms name a sprite
        }
    }
}
