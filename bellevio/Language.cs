namespace bellevio
{
	/// <summary>
	/// The two languages, EN (0) and TW (1).
	/// </summary>
	public enum Language
	{
		/// <summary>
		/// 英文
		/// </summary>
		EN,
		/// <summary>
		/// 台湾
		/// </summary>
		TW
	}
}
