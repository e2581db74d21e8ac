namespace MisaRia.Games.Library
{
	/// <summary>
	/// A collection of <see cref="ISprite"/> that hit one another.
	/// </summary>
	public interface ISpriteCollection : IScreenComponentCollection
	{
	}
}
