/// <summary>
/// Settings page with no behavior beyond what PageBase provides.
/// </summary>
public class PageVSOnline : PageBase
{
}
