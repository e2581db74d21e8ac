using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MisaRia.Games.Library
{
    /// <summary> A screen manager. </summary>
    /// <remarks> Manages screen dimensions, orientation, and zoom. </remarks>
    public interface IScreenManager
    {
        /// <summary>
        /// The number of columns.
        /// </summary>
        int Cols { get; }
        /// <summary>
        /// The number of rows.
        /// </summary>
        int Rows { get; }
        /// <summary>
        /// The width of the screen.
        /// </summary>
        int Width { get; }
        /// <summary>
        /// The width of the screen over two.
        /// </summary>
        int WidthOverTwo { get; }
        /// <summary>
        /// The height of the screen.
        /// </summary>
        int Height { get; }
        /// <summary>
        /// The height of the screen over two.
        /// </summary>
        int HeightOverTwo { get; }
        /// <summary>
        /// The center of the ccreen.
        /// </summary>
        Vector2 Center { get; }
        /// <summary>
        /// The horizontal center of the screen.
        /// </summary>
        int CenterX { get; }
        /// <summary>
        /// The vertical center of the screen.
        /// </summary>
        int CenterY { get; }
        /// <summary>
        /// The center of the screen in device coordinates.
        /// </summary>
        Vector2 DeviceCenter { get; }
        /// <summary>
        /// The maximum horizontal screen coordinate.
        /// </summary>
        int MaxX { get; }
        /// <summary>
        /// The minimum horizontal screen coordinate.
        /// </summary>
        int MinX { get; }
        /// <summary>
        /// The minimum vertical screen coordinate.
        /// </summary>
        int MinY { get; }
        /// <summary>
        /// The maximum vertical screen coordinate.
        /// </summary>
        int MaxY { get; }
        /// <summary>
        /// The horizontal min block coordinate.
        /// </summary>
        int BlockMinX { get; }
        /// <summary>
        /// The horizontal max block coordinate.
        /// </summary>
        int BlockMaxX { get; }
        /// <summary>
        /// The vertical min block coordinate.
        /// </summary>
        int BlockMinY { get; }
        /// <summary>
        /// The vertical max block coordinate.
        /// </summary>
        int BlockMaxY { get; }
        /// <summary>
        /// The horizontal size of the screen in block coordinates.
        /// </summary>
        int BlocksWidth { get; }
        /// <summary>
        /// The vertical size of the screen in block coordinates.
        /// </summary>
        int BlocksHeight { get; }
        /// <summary>
        /// The size of a block in pixels.
        /// </summary>
        int BlockSize { get; }
        /// <summary>
        /// The center of the screen in block coordinates.
        /// </summary>
        Vector2 BlocksCenter { get; }
        /// <summary>
        /// The horizontal center of the screen in block coordinates.
        /// </summary>
        int BlocksCenterX { get; }
        /// <summary>
        /// The vertical center of the screen in block coordinates.
        /// </summary>
        int BlocksCenterY { get; }
        /// <summary>
        /// The <see cref="Rectangle"/> of the screen in block coordinates.
        /// </summary>
        Rectangle BlocksRectangle { get; }
        /// <summary>
        /// Indicates whether a screen coordinate is a whole block.
        /// </summary>
        /// <remarks>
        /// A whole block has the coordinate mod block size = 0.
        /// </remarks>
        /// <param name="coordinate">The screen coordinate.</param>
        /// <returns></returns>
        bool IsWholeBlock(float coordinate);
        /// <summary>
        /// Indicates whether a screen coordinate is a whole block.
        /// </summary>
        /// <remarks>
        /// A whole block has the coordinate mod block size = 0.
        /// </remarks>
        /// <param name="coordinate">The screen coordinate.</param>
        /// <returns></returns>
        bool IsWholeBlock(int coordinate);
        /// <summary> The current screen rotation. </summary>
        int CurrentRotation { get; }
        ///<summary> The rotation of the screen. </summary>
        Rotation EffectiveRotation { get; }
        /// <summary>
        /// Gets the current zoom value.
        /// </summary>
        float EffectiveZoom { get; }
        /// <summary>
        /// Gets the current zoom value.
        /// </summary>
        float CurrentZoom { get; }
        /// <summary>
        /// Gets the default zoom value.
        /// </summary>
        float DefaultZoom { get; }
        /// <summary>
        /// Zooms <c>in</c> by one step (up to a maximum).
        /// </summary>
        void ZoomIn();
        /// <summary>
        /// Zooms <c>out</c> by one step (down to a minimum).
        /// </summary>
        void ZoomOut();
        /// <summary>
        /// Rotates the screen <see cref="Rotation.NinetyDegrees"/> to the left.
        /// </summary>
        void RotateLeft();
        /// <summary>
        /// Rotates the screen <see cref="Rotation.NinetyDegrees"/> to the right.
        /// </summary>
        void RotateRight();
        /// <summary>
        /// The position to focus on.
        /// </summary>
        Vector2 Focus { get; set; }
        /// <summary>
        /// Gets the position of a block in screen coordinates.
        /// </summary>
        /// <param name="blockPosition">The <see cref="BlockVector2"/>.</param>
        /// <returns>The <see cref="Vector2"/>.</returns>
        Vector2 ToScreenPosition(BlockVector2 blockPosition);
        /// <summary>
        /// Translates a position to col*row coordinates due to current zoom and orientation.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        void Translate(Vector2 position, out int col, out int row);
        /// <summary>
        /// Translates a position into a <see cref="BlockVector2"/>.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="blockPosition">The block position.</param>
        void Translate(Vector2 position, out BlockVector2 blockPosition);
        /// <summary>
        /// Translates a <see cref="BlockVector2"/> into a position.
        /// </summary>
        /// <param name="blockPosition">The block position.</param>
        /// <param name="position">The position.</param>
        void Translate(BlockVector2 blockPosition, out Vector2 position);
        /// <summary>
        /// Translates a col*row coordinate to a position vector.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        /// <param name="position">The position.</param>
        void Translate(int col, int row, out Vector2 position);
    }
}
