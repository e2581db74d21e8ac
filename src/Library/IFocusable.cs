using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Something that can be focused on.
	/// </summary>
	public interface IFocusable
	{
		/// <summary>
		/// The position to focus on.
		/// </summary>
		Vector2 Focus { get; }
	}
}
