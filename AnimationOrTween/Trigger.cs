namespace AnimationOrTween
{
	/// <summary>
	/// What action will trigger the tween?
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The input events that can start a tween. The True and False variants split hover, press,
		/// activate and select by state.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}
}
