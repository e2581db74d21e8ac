using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using MisaRia.Games.Library;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// Key frame masks for the run frame checks. Each value is a single distinct bit, so they can
    /// be combined with a bitwise or.
    /// </summary>
    struct KeyFrame
    {
        /// <summary>
        /// Fast, Normal, Slow and VerySlow double in value in that order, 0x01 to 0x08.
        /// </summary>
        public const int Fast = 0x01;
        public const int Normal = 0x02;
        public const int Slow = 0x04;
        public const int VerySlow = 0x08;
    }
    /// <summary>
    /// The attributes that determine how a cavern block behaves.
    /// </summary>
    [Flags]
    enum CavernBlockAttributes
    {
        /// <summary>
        /// No attributes.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Blocks Willy.
        /// </summary>
        BlocksWilly = 0x00 | 0x01,
        /// <summary>
        /// Doesn't support Willy.
        /// </summary>
        DoesNotSupportWilly = 0x00 | 0x02,
        /// <summary>
        /// Supports Willy.
        /// </summary>
        SupportsWilly = 0x00 | 0x04,
        /// <summary>
        /// Moves Willy left.
        /// </summary>
        MovesWillyLeft = 0x00 | 0x08,
        /// <summary>
        /// Moves Willy right.
        /// </summary>
        MovesWillyRight = 0x00 | 0x10,
        /// <summary>
        /// Moves Willy.
        /// </summary>
        MovesWilly = 0x00 | 0x18,
        /// <summary>
        /// Kills Willy.
        /// </summary>
        KillsWilly = 0x00 | 0x20
    }
    /// <summary>
    /// The values of this enum are frame indexes into the blocks sprite sheet, so their order must
    /// match the sheet. Key (0x0B) is the last entry.
    /// </summary>
    enum CavernBlockFrameIndex
    {
        /// <summary>
        /// A void.
        /// </summary>
        Void = 0x00,
        /// <summary>
        /// A solid block.
        /// </summary>
        Solid = 0x01,
        /// <summary>
        /// A ceiling nasty block on a tendril.
        /// </summary>
        CeilingNastyTendril = 0x02,
        /// <summary>
        /// A brick block.
        /// </summary>
        Brick = 0x03,
        /// <summary>
        /// A crumble block.
        /// </summary>
        Crumble = 0x04,
        /// <summary>
        /// A ceiling nasty block.
        /// </summary>
        CeilingNasty = 0x05,
        /// <summary>
        /// A floor nasty block.
        /// </summary>
        FloorNasty = 0x06,
        /// <summary>
        /// A conveyor block frame 1.
        /// </summary>
        Conveyor1 = 0x07,
        /// <summary>
        /// A conveyor block frame 2.
        /// </summary>
        Conveyor2 = 0x08,
        /// <summary>
        /// A conveyor block frame 3.
        /// </summary>
        Conveyor3 = 0x09,
        /// <summary>
        /// A conveyor block frame 4.
        /// </summary>
        Conveyor4 = 0x0A,
        /// <summary>
        /// A key block - for display in leveleditor only.
        /// </summary>
        Key = 0x0B,
    }
    /// <summary>
    /// The direction that a sprite is facing.
    /// </summary>
    [Flags]
    enum Direction
    {
        /// <summary>
        /// No direction.
        /// </summary>
        None = 0x01,
        /// <summary>
        /// Left.
        /// </summary>
        Left = 0x02,
        /// <summary>
        /// Right.
        /// </summary>
        Right = 0x04,
        /// <summary>
        /// Up.
        /// </summary>
        Up = 0x08,
        /// <summary>
        /// Down.
        /// </summary>
        Down = 0x10,
        /// <summary>
        /// Masks of the directions above.
        /// </summary>
        All = None | Left | Right | Up | Down,
        UpDownLeftRight = Up | Down | Left | Right,
        Horizontal = Left | Right,
        Vertical = Up | Down
    }
    /// <summary>
    /// Each speed is a single bit, doubling from VerySlow (0x01) to VeryFast (0x10).
    /// </summary>
    enum Speed : int
    {
        VerySlow = 0x01,
        Slow = 0x02,
        Normal = 0x04,
        Fast = 0x08,
        VeryFast = 0x10
    }
    /// <summary>
    /// None is 0x01 rather than zero, so a default Orientation of 0 matches no named value.
    /// </summary>
    enum Orientation
    {
        None = 0x01,
        Horizontal = 0x02,
        Vertical = 0x04,
    }
    /// <summary>
    /// Legendary is zero, so it is the default value of a Difficulty field.
    /// </summary>
    enum Difficulty
    {
        Legendary = 0x00,
        Casual = 0x01
    }
}
