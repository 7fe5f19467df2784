namespace AnimationOrTween
{
	/// <summary>
	/// Play direction -- Forward, Reverse, or Toggle based on the current state.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1, so a direction can act as a sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
