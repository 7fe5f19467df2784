/*
 * Clicking this object's collider loads the SceneMenu.Menu level through Game.LoadLevel; its other
 * methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class backbtn : MonoBehaviour
{
    public backbtn()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        Game.LoadLevel(SceneMenu.Menu);
    }

    public virtual void Main()
    {
    }
}
