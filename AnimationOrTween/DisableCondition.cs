namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the animation is disabled: nothing, disable self, or disable the tweener.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction: it disables after playback ends in that direction, and 0
		/// keeps it enabled.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
