namespace MisaRia.Games.Library
{
	/// <summary>
	/// The rotation of the screen.
	/// </summary>
	public enum Rotation : int
	{
		/// <summary> No rotation. </summary>
		ZeroDegrees = 0,
		/// <summary> Ninety degrees. </summary>
		NinetyDegrees = 90,
		/// <summary> One hundred and eighty degrees. </summary>
		OneEightyDegrees = 180,
		/// <summary> Two hundred and seventy degrees. </summary>
		TwoSeventyDegrees = 270,
	}
}
