/*
 * Settings-menu entry that shows a title, swaps its highlight image between two sprites, and hands
 * out its Toggle so callers can select it or subscribe to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewMenu2D_Setting_MainItem : MonoBehaviour {
    [SerializeField]
    Text title;

    [SerializeField]
    Toggle toggle;

    [SerializeField]
    Image selectSprite;

    [SerializeField]
    Sprite darkSprite;
    [SerializeField]
    Sprite lightSprite;

    void Awake () {
        // Replaces any Toggle assigned in the inspector with the one on this GameObject, so that
        // Select and GetToggle use it.
        toggle = GetComponent<Toggle> ();
    }

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    public void SetData (string p_title) {
        title.text = p_title;
    }

    public void Select () {
        // If the toggle was off, this raises its onValueChanged event.
        toggle.isOn = true;
    }

    public void ToDark () {
        selectSprite.sprite = darkSprite;
    }

    public void ToLight () {
        selectSprite.sprite = lightSprite;
    }

    public Toggle GetToggle () {
        return toggle;
    }
}
