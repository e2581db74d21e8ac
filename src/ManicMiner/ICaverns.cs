using Microsoft.Xna.Framework;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	/// <summary>
	/// A collection of <see cref="ICavern"/>.
	/// </summary>
	interface ICaverns
	{
		/// <summary>
		/// Gets a cavern by index.
		/// </summary>
		/// <param name="index">The index.</param>
		ICavern this[int index] { get; }
		/// <summary>
		/// The number of caverns.
		/// </summary>
		int Count { get; }
		/// <summary>
		/// Randomizes all.
		/// </summary>
		void Randomize();
		/// <summary>
		/// Sorts all.
		/// </summary>
		void Sort();
	}
}
