using UnityEngine;

/// <summary>
/// Base for league screens; the league system routes key presses to the active screen through these
/// overrides and calls Open when switching to it.
/// </summary>
public abstract class League_ScreenBase : MonoBehaviour //If you want to create a coroutine, the classes you are creating must inherit from the MonoBehavior class
{
	protected LeagueSystem leagueSystem;

	protected LeagueView leagueView;
	
	public abstract void Init ();
	public abstract void KeyUp ();
	public abstract void KeyDown ();
	public abstract void KeyRight ();
	public abstract void KeyLeft ();
	public abstract void KeyOk ();
	public abstract void Open ();

	public void SetLeagueSystemAndView (LeagueSystem p_system, LeagueView p_view) {
		this.leagueSystem = p_system;
		this.leagueView = p_view;
	}
}
