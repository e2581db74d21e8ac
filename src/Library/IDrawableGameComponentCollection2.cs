using System.Collections.Generic;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// A collection of <see cref="IDrawableGameComponent2"/> that is itself drawn and updated as one.
	/// </summary>
	public interface IDrawableGameComponentCollection2 : IList<IDrawableGameComponent2>, IDrawableGameComponent2
	{
	}
}
