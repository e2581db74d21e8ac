using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// An animation that is played at the end of a game.
    /// </summary>
    interface IGameOverAnimation : IScreenComponent
    {
        /// <summary>
        /// At the end of its lifetime?
        /// </summary>
        bool Completed { get; }
    }
}
