namespace I2.Loc
{

	/// <summary>
	/// The kind of asset a localization term holds. Object is for custom or other Unity types.
	/// </summary>
	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object }	// Objects of a custom type or Unity type
}
