// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems.UIBehaviour): components keep their state, events call their listeners.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Material material_;
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        // Without a material of its own a graphic uses the UI default one.
        public virtual Material material { get => material_ ??= new Material(Shader.Find("UI/Default")); set => material_ = value; }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        // Estimated from the characters: half the font size for a narrow one, the full size for a wide (e.g. CJK) one.
        public virtual float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (char c in text ?? "") w += c < 0x2E80 ? fontSize * 0.5f : fontSize;
                return w;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public override void SetNativeSize()
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (sprite != null && rt != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255)
        };
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        Image image_;
        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Image image { get => image_ != null ? image_ : GetComponent<Image>(); set => image_ = value; }
    }

    // A host presses a button with onClick.Invoke().
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool isOn_;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        // Setting isOn raises onValueChanged when the value changes.
        public bool isOn { get => isOn_; set { if (isOn_ == value) return; isOn_ = value; onValueChanged.Invoke(value); } }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        int value_;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        // Kept within the options, as Unity does.
        public int value { get => value_; set => value_ = options.Count == 0 ? value_ : Mathf.Clamp(value, 0, options.Count - 1); }
        /// <summary>
        /// Does nothing in this stub, since no option list is ever shown; Unity's Hide closes an
        /// open list.
        /// </summary>
        public void Hide() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } = new Vector2(100, 100); }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class Shadow : UIBehaviour { }
    public class Outline : Shadow { }
}
