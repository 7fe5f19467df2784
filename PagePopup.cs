/// <summary>PagePopup</summary>
public class PagePopup : PageBase
{

}
