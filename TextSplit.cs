/*
 * Polls this object's Text each frame and, when it changes, splits it by a regex pattern into the
 * target Texts, resizing each target's grid cells by its piece.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class TextSplit : MonoBehaviour
{
    [SerializeField]
    private string spliteKey;
    [SerializeField]
    private Text[] m_text;

    private Text thisText;

    /// <summary>
    /// Starts empty, so an empty initial Text is never split until it changes.
    /// </summary>
    private string preNumber = string.Empty;
    private void Awake()
    {
        thisText = GetComponent<Text>();
    }
    void Start()
    {
        
    }
    void Update()
    {
        if(preNumber != thisText.text)
        {
            preNumber = thisText.text;
            SplitText();
        }
    }

    void SplitText()
    {
        // spliteKey is a regex pattern, so characters such as "." need escaping.
        string[] dataStr = Regex.Split(thisText.text, spliteKey);
        for (int i = 0; i < dataStr.Length; ++i)
        {
            if (i >= m_text.Length)
            {
                return;
            }

            m_text[i].text = dataStr[i];
            if(m_text[i].text == "B" || m_text[i].text == "D")
            {
                m_text[i].GetComponent<GridLayoutGroup>().cellSize = new Vector2(213, 55);
            }
            else
            {
                m_text[i].GetComponent<GridLayoutGroup>().cellSize = new Vector2(50, 42);
            }
        }

        // Clears targets past the piece count so pieces from a longer earlier split don't linger.
        for (int i = dataStr.Length; i < m_text.Length; ++i)
        {
            m_text[i].text = string.Empty;
        }
    }
}
