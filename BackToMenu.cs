/*
 * Clicking this object calls KeyOK on the root motion object's GameOverSystem.
 */
using UnityEngine;

public class BackToMenu : MonoBehaviour
{
    void OnMouseDown()
    {
        GameObject.Find("/motion").GetComponent<GameOverSystem>().KeyOK();
    }
}
