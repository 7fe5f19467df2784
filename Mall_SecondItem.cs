/*
 * A second-level class button that stores its name and first-level type, and reports the name to
 * the callback from Init when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mall_SecondItem : MonoBehaviour {
    public delegate void SelectSecondClassDelegate(string p_SelectItem);
    SelectSecondClassDelegate SelectSecondClassEvent;


    /// <summary>
    /// 商品名稱
    /// </summary>
    [SerializeField]
    private string secondName;

    [SerializeField]
    private string firstClassType;

    [SerializeField]
    private Image frameImage;

    [SerializeField]
    private Text m_Text;

    public void Init(string p_firstClassType, string p_secondName, SelectSecondClassDelegate p_function) {
        firstClassType = p_firstClassType;
        secondName = p_secondName;
        SelectSecondClassEvent = p_function;
    }

    void Start() {

    }

    void Update() {

    }

    public void OnSelectSecondClass() {
        // Clicks before Init are ignored, because the callback is checked for null.
        if (SelectSecondClassEvent != null) {
            SelectSecondClassEvent(secondName);
        }
    }

    public void Select(bool p_active) {
        if (p_active) {
            // Uses a fixed RGB highlight color when selected and white otherwise.
            m_Text.color = new Color32(87, 226, 252, 255);
        } else {
            m_Text.color = Color.white;
        }
    }

    /// <summary>
    /// Lets callers match this button against a selected name, alongside GetFirstClassType.
    /// </summary>
    public string GetName() {
        return secondName;
    }

    public string GetFirstClassType() {
        return firstClassType;
    }
}
