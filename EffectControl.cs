/*
 * Keeps one scene-wide effect holder: effects are instantiated as its children and later found by
 * name or destroyed.
 */
using System;
using UnityEngine;

public class EffectControl : MonoBehaviour
{
    public static EffectControl effectControl;
    public UnityEngine.Object loading;
    private void Awake()
    {
        EffectControl.effectControl = this;
    }
    public Transform GetFX(string fxName)
    {
        return base.transform.FindChild(fxName);
    }
    public void CreatFX(UnityEngine.Object whichFX)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(whichFX) as GameObject;
        // Overwriting the clone name drops Unity's "(Clone)" suffix, so GetFX can find the effect
        // by the prefab's name.
        gameObject.name = whichFX.name;
        gameObject.transform.SetParent(base.transform);
    }
    public void StopFX(GameObject whichFX)
    {
        UnityEngine.Object.Destroy(whichFX);
    }
}
