/*
 * Tracks whether the remove-darts display is shown, and acts only when a requested state differs
 * from the current one.
 */
using UnityEngine;

public class RemoveDartsController : MonoBehaviour
{
    bool m_isShowing;
    int m_counter;

    void Start()
    {
        // Starting from true lets the first SetRemoveDartShow(false) pass the change check.
        m_isShowing = true;
        SetRemoveDartShow(false);
    }

    void Update()
    {
    }

    public void SetRemoveDartShow(bool isshow)
    {
        if (isshow != m_isShowing)
        {
            m_isShowing = isshow;
            if (m_isShowing)
            {
            }
        }
    }

}
