public class PageVSOnline : PageBase
{
}
