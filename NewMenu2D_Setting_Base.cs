/*
 * Base class for the settings pages: each hook is an empty virtual method for subclasses to
 * override, and a page can be entered unless CanEntered is overridden.
 */
using UnityEngine;

public class NewMenu2D_Setting_Base : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 子項設定按下OK執行的動作
    /// </summary>
    public virtual void DoAction(int p_number)
    {

    }

    public virtual void Open()
    {

    }

    public virtual void Close()
    {

    }

    public virtual void Up()
    {

    }

    public virtual void Down()
    {

    }

    public virtual void Right()
    {

    }

    public virtual void Left()
    {

    }

    public virtual void Entered()
    {

    }

    /// <summary>
    /// Defaults to true; the game information page overrides it to return false.
    /// </summary>
    public virtual bool CanEntered()
    {
        return true;
    }
}
