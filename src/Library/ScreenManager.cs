namespace MisaRia.Games.Library {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Manges the game screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent2, IScreenManager {
        /// <summary>
        /// The zoom values.
        /// </summary>
        private static readonly float[] Zooms = new float[] { 0.5f, 1f, 2f, 4f };

        /// <summary>
        /// The rotation values.
        /// </summary>
        private static readonly Rotation[] Rotations = new Rotation[] {
	        Rotation.ZeroDegrees, Rotation.NinetyDegrees, Rotation.OneEightyDegrees, Rotation.TwoSeventyDegrees
        };

        /// <summary>
        /// How much to zoom by.
        /// </summary>
        private const float ZoomDelta = 0.1f;

        /// <summary>
        /// How much to rotate by.
        /// </summary>
        private const int RotationDelta = 5;

        // Screen size
        private int _width, _height;

        // Block properties
        private int _blockSize;
        /// <summary>
        /// Cols, rows and block size are fixed at construction; every block edge and the blocks
        /// rectangle below are derived from them once and never recomputed.
        /// </summary>
        private int _cols, _rows, _blockCount;
        private int _blockMinX, _blockMaxX;
        private int _blockMinY, _blockMaxY;
        private int _blocksWidth, _blocksHeight;
        private Vector2 _blocksCenter;
        private int _blocksCenterX,_blocksCenterY;
        private Rectangle _blocksRectangle;

        // Derived
        private int _widthOverTwo, _heightOverTwo;
        /// <summary>
        /// The screen center sits one pixel left of and above the true midpoint: a width of 1024
        /// gives 512 for the half width and 511 for the center.
        /// </summary>
        private Vector2 _center;
        private int _centerX, _centerY;

        // Device dependent calculations
        private int _deviceCenterX, _deviceCenterY;
        /// <summary>
        /// Taken from the graphics device viewport, so it can differ from the virtual screen center
        /// when the viewport size differs from the width and height passed in.
        /// </summary>
        private Vector2 _deviceCenter;

        // Zoom
        private float _defaultZoom;

        // The four boundaries of the virtual screen
        private int _minX;
        /// <summary>
        /// Inclusive bounds: with a width of 1024, MaxX is 1023.
        /// </summary>
        private int _maxX;
        private int _minY;
        private int _maxY;

        // The focus point
        private Vector2 _focus;

        // Transformations
        private int _rotationIndex;

        /// <summary>
        /// The rotation angle in whole degrees as currently displayed, always kept within 0 to 359
        /// while animating toward the target in Rotations.
        /// </summary>
        private int _currentRotation;
        /// <summary>
        /// Degrees added per update: zero when idle, plus or minus RotationDelta while turning.
        /// </summary>
        private int _dRotation;

        /// <summary>
        /// Index into Zooms of the target zoom; CurrentZoom trails it during the animation.
        /// </summary>
        private int _zoomIndex;
        private float _currentZoom;
        /// <summary>
        /// Zoom change per update: zero when idle, plus or minus ZoomDelta while animating.
        /// </summary>
        private float _dZoom;

        /// <summary>
        /// Initializes a new instance of the ScreenManager class.
        /// </summary>
        /// <param name="game">The game reference.</param>
        /// <param name="width">The screen width.</param>
        /// <param name="height">The screen height.</param>
        /// <param name="cols">The blocks in row.</param>
        /// <param name="rows">The blocks in col.</param>
        /// <param name="blockSize">Size of the block.</param>
        public ScreenManager(Game game, int width, int height, int cols, int rows, int blockSize)
            : base(game) {
            // For calculation of device centers
            GraphicsDevice graphicsDevice = game.GraphicsDevice;

            // Screen properties
            _width = width;
            _height = height;

            // The virtual screen spans the full width and height passed in, independent of the
            // device viewport.
            _minX = 0;
            _maxX = width - 1;

            _minY = 0;
            _maxY = height - 1;

            // The center. Assign half of each property because if width is
            // 1024 then we want maxX = 512, not 1024
            _widthOverTwo = width/2;
            _heightOverTwo = height/2;

            // Subtracting one makes the center a zero-based pixel index, so a 1024 width gives
            // 511, not 512.
            _centerX = _widthOverTwo - 1;
            _centerY = _heightOverTwo - 1;

            _center = new Vector2(_centerX, _centerY);

            // Device center
            _deviceCenterX = graphicsDevice.Viewport.Width/2 - 1;
            _deviceCenterY = graphicsDevice.Viewport.Height/2 - 1;

            _deviceCenter = new Vector2(_deviceCenterX, _deviceCenterY);

            // Block properties
            _blockSize = blockSize;
            _cols = cols;
            _rows = rows;
            // Always cols times rows; it is not updated if the layout changes.
            _blockCount = cols*rows;

            // The block top left coodinates
            _blockMinX = _widthOverTwo - cols*blockSize/2;
            _blockMinY = _heightOverTwo - rows*blockSize/2;

            // The block bottom right coordinates
            _blockMaxX = _blockMinX + cols*blockSize;
            _blockMaxY = _blockMinY + rows*blockSize;

            _blocksWidth = _blockMaxX - _blockMinX;
            _blocksHeight = _blockMaxY - _blockMinY;

            // The center is relative to the block top left because we include it
            // as part of the game display, so its top left is (0, 0).
            _blocksCenterX = (_blockMaxX - _blockMinX)/2;
            _blocksCenterY = (_blockMaxY - _blockMinY)/2;

            _blocksCenter = new Vector2(_blocksCenterX, _blocksCenterY);

            // The game area rectangle
            _blocksRectangle = new Rectangle(0, 0, _blocksWidth, _blocksHeight);

            // Transformations
            _dRotation = _currentRotation = 0;
            _zoomIndex = 0;
            // The default zoom is captured once from the first entry in Zooms, 0.5, and never
            // changes after.
            _defaultZoom = _currentZoom = Zooms[_zoomIndex];

            // Add the service
            game.Services.AddService(typeof (IScreenManager), this);

            // Add this component
            game.Components.Add(this);

            // This component is drawable but never drawn
            Visible = false;
        }

        /// <summary>
        /// Gets the BlockMaxX property.
        /// </summary>
        public int BlockMaxX {
            get { return _blockMaxX; }
        }

        /// <summary>
        /// Gets the BlockMaxY property.
        /// </summary>
        public int BlockMaxY {
            get { return _blockMaxY; }
        }

        /// <summary>
        /// Gets the BlockMinX property.
        /// </summary>
        public int BlockMinX {
            get { return _blockMinX; }
        }

        /// <summary>
        /// Gets the BlockMinY property.
        /// </summary>
        public int BlockMinY {
            get { return _blockMinY; }
        }

        /// <summary>
        /// Gets the BlocksCenter property.
        /// The center of the blocks rectangle, _not_ the game screen.
        /// </summary>
        public Vector2 BlocksCenter {
            get { return _blocksCenter; }
        }

        /// <summary>
        /// Gets the BlocksCenterX property.
        /// The center of the blocks rectangle, _not_ the game screen.
        /// </summary>
        public int BlocksCenterX {
            get { return _blocksCenterX; }
        }

        /// <summary>
        /// Gets the BlocksCenterY property.
        /// The center of the blocks rectangle, _not_ the game screen.
        /// </summary>
        public int BlocksCenterY {
            get { return _blocksCenterY; }
        }

        /// <summary>
        /// Gets the BlocksHeight property.
        /// </summary>
        public int BlocksHeight {
            get { return _blocksHeight; }
        }

        /// <summary>
        /// Gets the BlockSize property.
        /// </summary>
        public int BlockSize {
            get { return _blockSize; }
        }

        /// <summary>
        /// Gets the BlocksRectangle property.
        /// </summary>
        public Rectangle BlocksRectangle {
            get { return _blocksRectangle; }
        }

        /// <summary>
        /// Gets the BlocksWidth property.
        /// </summary>
        public int BlocksWidth {
            get { return _blocksWidth; }
        }

        /// <summary>
        /// Gets the Center property.
        /// </summary>
        public Vector2 Center {
            get { return _center; }
        }

        /// <summary>
        /// Gets the CenterX property.
        /// </summary>
        public int CenterX {
            get { return _centerX; }
        }

        /// <summary>
        /// Gets the CenterY property.
        /// </summary>
        public int CenterY {
            get { return _centerY; }
        }

        /// <summary>
        /// Gets the CurrentRotation property.
        /// </summary>
        public int CurrentRotation {
            get { return _currentRotation; }
        }

        /// <summary>
        /// Gets the Cols property.
        /// </summary>
        public int Cols {
            get { return _cols; }
        }

        /// <summary>
        /// Gets the CurrentZoom property.
        /// </summary>
        public float CurrentZoom {
            get { return _currentZoom; }
        }

        /// <summary>
        /// Gets the DefaultZoom property.
        /// </summary>
        public float DefaultZoom {
            get { return _defaultZoom; }
        }

        /// <summary>
        /// Gets the DevicCenter property.
        /// </summary>
        public Vector2 DeviceCenter {
            get { return _deviceCenter; }
        }

        /// <summary>
        /// Gets the EffectiveRotation property.
        /// </summary>
        public Rotation EffectiveRotation {
            get { return Rotations[_rotationIndex]; }
        }

        /// <summary>
        /// Gets the EffectiveZoom property.
        /// </summary>
        public float EffectiveZoom {
            get { return Zooms[_zoomIndex]; }
        }

        /// <summary>
        /// Gets and sets the Focus property.
        /// </summary>
        public Vector2 Focus {
            get { return _focus; }
            set { _focus = value; }
        }

        /// <summary>
        /// Gets the Height property.
        /// </summary>
        public int Height {
            get { return _height; }
        }

        /// <summary>
        /// Gets the HeightOverTwo property.
        /// </summary>
        public int HeightOverTwo {
            get { return _heightOverTwo; }
        }

        /// <summary>
        /// Determines whether the coordinate is an exact block coordinate.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns>True if exact block otherwise false.</returns>
        public bool IsWholeBlock(float coordinate) {
            // Float modulo, so a coordinate with any fractional part reports false; 32.0 with
            // 16-pixel blocks is whole, 32.5 is not.
            return coordinate%_blockSize == 0;
        }

        /// <summary>
        /// Determines whether the coordinate is an exact block coordinate.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns>True if exact block otherwise false.</returns>
        public bool IsWholeBlock(int coordinate) {
            // Negative multiples of the block size also count as whole, since the remainder is
            // zero.
            return coordinate%_blockSize == 0;
        }

        /// <summary>
        /// Gets the MaxX property.
        /// </summary>
        public int MaxX {
            get { return _maxX; }
        }

        /// <summary>
        /// Gets the MaxY property.
        /// </summary>
        public int MaxY {
            get { return _maxY; }
        }

        /// <summary>
        /// Gets the MinX property.
        /// </summary>
        public int MinX {
            get { return _minX; }
        }

        /// <summary>
        /// Gets the MinY property.
        /// </summary>
        public int MinY {
            get { return _minY; }
        }

        /// <summary>
        /// Rotates the screen. The rotation speed is defined in code.
        /// </summary>
        public void RotateLeft() {
            // Wraps from the first entry to the last, so turning left from 0 degrees targets 270.
            if (_rotationIndex == 0) {
                _rotationIndex = Rotations.Length - 1;
            } else {
                // Only the target changes here; UpdateRotation animates CurrentRotation toward it
                // over later updates.
                _rotationIndex--;
            }

            // Set the direction in which to rotate.
            _dRotation = -RotationDelta;
        }

        /// <summary>
        /// Rotates the screen. The rotation speed is defined in code.
        /// </summary>
        public void RotateRight() {
            // Wraps from the last entry back to the first, so turning right from 270 degrees
            // targets 0.
            if (_rotationIndex == Rotations.Length - 1) {
                _rotationIndex = 0;
            } else {
                _rotationIndex++;
            }
            
            // Set the direction in which to rotate
            _dRotation = RotationDelta;
        }

        /// <summary>
        /// Gets the Rows property.
        /// </summary>
        public int Rows {
            get { return _rows; }
        }

        /// <summary>
        /// Converts block position to screen position
        /// </summary>
        /// <param name="blockPosition">The Block vector</param>
        /// <returns>A Vector2 instance representing screen position.</returns>
        public Vector2 ToScreenPosition(BlockVector2 blockPosition) {
            Vector2 position;
            Translate(blockPosition, out position);
            return position;
        }

        /// <summary>
        /// Translates a x,y coordinate to block col,row coordinates.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        public void Translate(Vector2 position, out int col, out int row) {
            // Truncates toward zero: 31.9 with 16-pixel blocks gives column 1. Positions are
            // relative to the block grid, not the screen.
            col = (int) (position.X/_blockSize);
            row = (int) (position.Y/_blockSize);
        }

        /// <summary>
        /// Translates a x,y coordinate to a block coordinate.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="blockPosition">The block position.</param>
        public void Translate(Vector2 position, out BlockVector2 blockPosition) {
            int col;
            int row;
            Translate(position, out col, out row);
            blockPosition = new BlockVector2(col, row);
        }

        /// <summary>
        /// Translates a block coordinate to a x,y coordinate.
        /// </summary>
        /// <param name="blockPosition">The blockPosition.</param>
        /// <param name="position">The x,y screen coordinate.</param>
        public void Translate(BlockVector2 blockPosition, out Vector2 position) {
            Translate(blockPosition.Col, blockPosition.Row, out position);
        }

        /// <summary>
        /// Translates a col,row coordinate to a x,y coordinate.
        /// </summary>
        /// <param name="col">The col</param>
        /// <param name="row">the row.</param>
        /// <param name="position">The position.</param>
        public void Translate(int col, int row, out Vector2 position) {
            // Returns the top-left corner of the block relative to the grid origin, without adding
            // BlockMinX or BlockMinY.
            position = new Vector2(col*_blockSize, row*_blockSize);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public override void Update(GameTime gameTime) {
            // Update the rotation value
            UpdateRotation();

            // Update the zoom value
            UpdateZoom();
        }

        /// <summary>
        /// Updates the rotation.
        /// </summary>
        private void UpdateRotation() {
            // Create the rotation animation.
            if (_dRotation != 0) {
                // Apply dRotation
                if ((_currentRotation = (_currentRotation + _dRotation)%360) < 0) {
                    // C# modulo keeps the sign of the dividend, so stepping left from 0 gives -5;
                    // adding 360 brings it to 355.
                    _currentRotation += 360;
                }

                // Check if we have arrived
                if (_currentRotation == (int) Rotations[_rotationIndex]) {
                    _dRotation = 0;
                }
            }
        }

        /// <summary>
        /// Updates the zoom.
        /// </summary>
        private void UpdateZoom() {
            // Continues only while the current zoom is still short of the target in the direction
            // of travel.
            if ((_dZoom > 0f && _currentZoom < Zooms[_zoomIndex]) ||
                _dZoom < 0f && _currentZoom > Zooms[_zoomIndex]) {
                // The incrementing or decrementing zoom state is not yet
                // complete so continue applying the delta.
                int minIndex = _dZoom > 0 ? _zoomIndex - 1 : _zoomIndex;
                int maxIndex = _dZoom > 0 ? _zoomIndex : _zoomIndex + 1;

                // Clamp is necessary to ensure the animation zooms exactly to
                // the desired level.
                _currentZoom = MathHelper.Clamp(_currentZoom + _dZoom, Zooms[minIndex], Zooms[maxIndex]);
            } else if (_dZoom != 0f) {
                // Once the current zoom matches the zoom factor in the
                // ZoomIndex array, we're done.
                _dZoom = 0f;
            }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public int Width {
            get { return _width; }
        }

        /// <summary>
        /// Gets the WidthOverTwo property.
        /// </summary>
        public int WidthOverTwo {
            get { return _widthOverTwo; }
        }

        /// <summary>
        /// Zooms the in.
        /// </summary>
        public void ZoomIn() {
            // Only if there is a higher zoom level.
            if (_zoomIndex < Zooms.Length - 1) {
                // Changing the index again mid-animation moves the target. The clamp range in
                // UpdateZoom then follows the new index.
                ++_zoomIndex;
                _dZoom = ZoomDelta;
            }
        }

        /// <summary>
        /// Zooms the out.
        /// </summary>
        public void ZoomOut() {
            // Only if there is a lower zoom level.
            if (_zoomIndex > 0) {
                // Requests at the lowest level are ignored and leave any running animation
                // untouched.
                --_zoomIndex;
                _dZoom = -ZoomDelta;
            }
        }
    }
}
