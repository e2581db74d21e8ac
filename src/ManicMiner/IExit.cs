/*
 * A cavern sprite with its own settable enabled flag plus enable and enter hooks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
	interface IExit : ICavernSprite
    {
        new bool Enabled { get; set; }
        void OnEnabled();
        void OnEnter();
    }
}
