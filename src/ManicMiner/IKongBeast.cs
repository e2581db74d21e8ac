/*
 * A guardian that can be told to die and reports whether it is harmless.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MisaRia.Games.Library;
namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// A Kong Beast.
    /// </summary>
    interface IKongBeast : IGuardian
    {
        void Die();
        bool IsHarmless { get; }
    }
}
