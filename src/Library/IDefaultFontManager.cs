namespace MisaRia.Games.Library
{
	/// <summary>
	/// Provides the default font.
	/// </summary>
	public interface IDefaultFontManager
	{
		/// <summary>
		/// Makes this the default font manager.
		/// </summary>
		/// <returns> The <see cref="IDefaultFontManager"/>. </returns>
		IDefaultFontManager SetAsDefault();
	}
}
