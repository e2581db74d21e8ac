using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// The caption for a cavern.
    /// </summary>
    interface ICaption : IScreenComponent
    {
        /// <summary>
        /// The text of the caption.
        /// </summary>
        string Text { get; set; }
    }
}
