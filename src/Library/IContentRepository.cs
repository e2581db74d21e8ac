using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MisaRia.Games.Library
{
	/// <summary>
	/// Manages content from different asset scopes.
	/// </summary>
	public interface IContentRepository
	{
		/// <summary> The <see cref="Microsoft.Xna.Framework.Game"/>. </summary>
		Game Game { get; }
		/// <summary>
		/// Adds the <see cref="IContent"/>.
		/// </summary>
		/// <param name="content"> The <see cref="IContent"/>. </param>
		void Add(IContent content);
		/// <summary>
		/// Removes the <see cref="IContent"/> loaded.
		/// </summary>
		/// <param name="assetName"> The <see cref="IContent.AssetName"/>. </param>
		void Remove(string assetName);
		/// <summary>
		/// Loads all the added <see cref="IContent"/>.
		/// </summary>
		void LoadContent();
		/// <summary>
		/// Unloads all the added <see cref="IContent"/>.
		/// </summary>
		void UnloadContent();
		/// <summary>
		/// Gets <see cref="IContent"/> by name.
		/// </summary>
		/// <param name="assetName"> The <see cref="IContent.AssetName"/> of the <see cref="IContent"/>. </param>
		/// <returns> Returns the <see cref="IContent"/>. </returns>
		IContent this[string assetName] { get; }
		/// <summary>
		/// Gets <see cref="IContent"/> by name.
		/// </summary>
		/// <param name="assetName"> The <see cref="IContent.AssetName"/> of the <see cref="IContent"/>. </param>
		/// <returns> Returns the <see cref="IContent"/>. </returns>
		IContent GetContent(string assetName);
		/// <summary>
		/// Gets <see cref="IContent"/> by name.
		/// </summary>
		/// <typeparam name="T">Any <see cref="IContent"/> type.</typeparam>
		/// <param name="assetName"> The <see cref="IContent.AssetName"/> of the <see cref="IContent"/>. </param>
		/// <returns> Returns a <see cref="IContent"/> of type T. </returns>
		T GetContent<T>(string assetName)
			where T : IContent;
	}
}
