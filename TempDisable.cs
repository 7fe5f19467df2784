/*
 * Switches its own GameObject off as soon as Unity wakes the component.
 */
using UnityEngine;

public class TempDisable : MonoBehaviour
{
    void Awake()
    {
        // Awake runs once, the first time the object is active.
        gameObject.SetActive(false);
    }
}
