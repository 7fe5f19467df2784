/// <summary>
/// Page that only runs PageBase's Start, adding no behavior of its own.
/// </summary>
public class PageWebView : PageBase
{
	protected override void Start()
	{
		base.Start();
	}
}
