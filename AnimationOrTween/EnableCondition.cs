namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the animation is disabled ?
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// How a tween treats a disabled target: 0 leaves it, 1 enables then plays, and 2 ignores
		/// the disabled state.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
