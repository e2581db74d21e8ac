/*
 * Constant vectors and helpers that clamp only the X component of a vector while keeping Y as
 * given.
 */
using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
    internal static class Vector2Helper
    {
        public static readonly Vector2 One = Vector2.One;
        public static readonly Vector2 Two = new Vector2(2f, 2f);
        public static readonly Vector2 Four = new Vector2(4f, 4f);
        public static readonly Vector2 Eight = new Vector2(8f, 8f);

        public static Vector2 MaxX(float maxX, Vector2 value)
        {
            // Raises X to at least maxX, for example MaxX(10, (4, 7)) gives (10, 7).
            return new Vector2(MathHelper.Max(maxX, value.X), value.Y);
        }

        public static Vector2 MinX(float minX, Vector2 value)
        {
            // Caps X at minX, for example MinX(10, (14, 7)) gives (10, 7).
            return new Vector2(MathHelper.Min(minX, value.X), value.Y);
        }
    }
}
