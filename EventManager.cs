/// <summary>
/// Provides two write-only switches that raise their events. Setting CSClick or JSClick to true
/// calls every handler on CalledByCS or CalledByJS; setting false, or having no handler, does
/// nothing.
/// </summary>
public static class EventManager
{
    public delegate void CSEvent();

    public static event CSEvent CalledByCS;

    public delegate void JSEvent();

    public static event JSEvent CalledByJS;

    public static bool CSClick
    {
        set
        {
            if (value && CalledByCS != null)
            {
                CalledByCS();
            }
        }
    }

    public static bool JSClick
    {
        set
        {
            if (value && CalledByJS != null)
            {
                CalledByJS();
            }
        }
    }
}
