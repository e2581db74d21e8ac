using System;

using MisaRia.Games.Library;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{
    // Base class for the typical sprites.
    //
    // A sprite has the following:
    // - A 'position', which can be set in reference to the game screen or not at
    //   all. If not explictly specified, the position is Vector2.Zero.
    // - A 'frame index', whose value dictates which frame of the sprite sheet is
    //   to be drawn.
    // - A 'center'. This is reset when the sprite's scale is set or the sprite is
    //   reset. By default, scale = Vector2.One, so the center is half its width by
    //   half its height.
    // - An 'origin', which by default is Vector2.Zero (and never updated).
    // - A 'hit box', which uses the size of the current 'frame index' rectangle
    //   when scale = Vector2.One.

    public abstract class SpriteBase : ScreenComponentBase, ISprite
    {
        private const int DebugInfoMargin = 4;

        private static readonly Color DebugInfoBoxColor = Color.LightYellow;
        private static readonly Color DebugInfoFontColor = Color.Black;

        private ISpriteSheet _spriteSheet;
        private int _frameIndex;
        private Vector2 _position;
        private Vector2 _center;
        private Vector2 _origin;
        private Vector2 _scale;
        private Rectangle _hitBox;

        /// <summary>
        /// Constructor for a sprite located at Vector2.Zero when the first frame is drawn.
        /// </summary>
        /// <param name="screen">Sprite's screen.</param>
        /// <param name="spriteSheetName">Name used to get sprite sheet from content repository.</param>
        protected SpriteBase(IScreen screen, string spriteSheetName)
            : this(screen, spriteSheetName, Vector2.Zero)
        {}

        /// <summary>
        /// Constructor for a sprite located at the given block position when the first frame is drawn.
        /// </summary>
        /// <param name="screen">Sprite's screen.</param>
        /// <param name="spriteSheetName">Name used to get sprite sheet from content repository.</param>
        /// <param name="blockPosition">Block position.</param>
        protected SpriteBase(IScreen screen, string spriteSheetName, BlockVector2 blockPosition)
            : this(screen, spriteSheetName, screen.Manager.ToScreenPosition(blockPosition))
        {}

        /// <summary>
        /// Constructor for a sprite located at the given screen position when the first frame is drawn.
        /// </summary>
        /// <param name="screen">Sprite's screen.</param>
        /// <param name="spriteSheetName">Name used to get sprite sheet from content repository.</param>
        /// <param name="position">Screen position.</param>
        protected SpriteBase(IScreen screen, string spriteSheetName, Vector2 position)
            : base(screen)
        {
            _spriteSheet = ContentRepository.GetContent<ISpriteSheet>(spriteSheetName);
            _position = position;
            _scale = Vector2.One;
        }

        /// <summary>
        /// Gets/sets the sprite's block co-ordinates (relative to game screen).
        /// </summary>
        public BlockVector2 BlockPosition
        {
            get { BlockVector2 bv; Screen.Manager.Translate(_position, out bv); return bv; }
            set { Screen.Manager.Translate(value, out _position); ComputeHitBox(); }
        }

        public Vector2 Center
        {
            get { return _center; }
        }

        public bool CollidesWith(ISprite otherSprite)
        {
            // The overlap of the two hit boxes is the intersection of their edges: the larger left
            // and top, the smaller right and bottom.
            int left = Math.Max(_hitBox.Left, otherSprite.HitBox.Left);
            int top = Math.Max(_hitBox.Top, otherSprite.HitBox.Top);
            int right = Math.Min(_hitBox.Right, otherSprite.HitBox.Right);
            int bottom = Math.Min(_hitBox.Bottom, otherSprite.HitBox.Bottom);

            bool result = false;

            // An empty or edge-only overlap gives right <= left or bottom <= top, so the pixel
            // test runs only when the boxes share at least one pixel.
            if ((top < bottom) && (left < right))
            {
                int w = right - left;
                int h = bottom - top;
                Rectangle hitBox = new Rectangle(left, top, w, h);
                // Each sprite maps the shared screen rectangle into its own frame, so both source
                // rectangles cover the same pixels on screen.
                Rectangle f1 = GetFrameRectangle(hitBox);
                Rectangle f2 = otherSprite.GetFrameRectangle(hitBox);
                // The pixel test compares the two rectangles pixel for pixel, so both must hold as
                // many pixels as the overlap itself.
                AssertHelper.AssertEquals(hitBox.Width * hitBox.Height, f1.Width * f1.Height);
                AssertHelper.AssertEquals(f1.Width * f1.Height, f2.Width * f2.Height);
                result = _spriteSheet.CollidesWith(f1, otherSprite.Sheet, f2);
            }

            return result;
        }

        /// <summary>
        /// Order matters only if an override reads the center or origin; the hit box is computed
        /// last.
        /// </summary>
        public void ComputeAll()
        {
            ComputeCenter();
            ComputeOrigin();
            ComputeHitBox();
        }

        /// <summary>
        /// With a 16x16 frame and a scale of 2, the center is (16, 16).
        /// </summary>
        protected virtual void ComputeCenter()
        {
            _center = new Vector2(_spriteSheet.FrameWidthOverTwo, _spriteSheet.FrameHeightOverTwo) * _scale;
        }

        protected virtual void ComputeHitBox()
        {
            // Subclasses may override this to use a box tighter than the drawn rectangle.
            _hitBox = ScreenRectangle;
        }

        protected virtual void ComputeOrigin()
        {
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = Screen.SpriteBatch;
            _spriteSheet.Draw(sb, _frameIndex, _position, Color.White, 0f, _origin, _scale, SpriteEffects.None, 0f);
        }

        public int FrameIndex
        {
            get { return _frameIndex; }
            // The index must lie in [0, FrameCount), or the assert fires before the field changes.
            set { AssertHelper.AssertIndexRange(value, _spriteSheet.FrameCount); _frameIndex = value; }
        }

        public Rectangle GetFrameRectangle()
        {
            return GetFrameRectangle(_frameIndex);
        }

        public Rectangle GetFrameRectangle(int frameIndex)
        {
            return _spriteSheet.GetFrameRectangle(frameIndex);
        }

        /// <summary>
        /// Turns a screen rectangle inside this sprite's hit box into a source rectangle on the
        /// sheet. For example, a hit box at x=100 and an overlap starting at x=104 shift the frame
        /// 4 pixels right. This assumes scale is one, since screen pixels map one to one onto frame
        /// pixels.
        /// </summary>
        public Rectangle GetFrameRectangle(Rectangle hitBoxIntersect)
        {
            Rectangle result = GetFrameRectangle();

            if (_hitBox.Left < hitBoxIntersect.Left)
            {
                result.X += hitBoxIntersect.Left - _hitBox.Left;
            }

            if (_hitBox.Top < hitBoxIntersect.Top)
            {
                result.Y += hitBoxIntersect.Top - _hitBox.Top;
            }

            result.Width = hitBoxIntersect.Width;
            result.Height = hitBoxIntersect.Height;

            return result;
        }

        public int Height
        {
            // Scaled sizes are cut toward zero, so a 15-pixel frame at scale 1.5 is 22 pixels, not
            // 23.
            get { return (int)(_spriteSheet.FrameHeight * _scale.Y); }
        }

        public int HeightOverTwo
        {
            get { return Height / 2; }
        }

        public virtual void Hit(ISprite otherSprite)
        {}

        public Rectangle HitBox
        {
            get { return _hitBox; }
            // Subclasses that set their own hit box should do so after ComputeHitBox runs, or a
            // later position change will overwrite it.
            protected set { _hitBox = value; }
        }

        private Rectangle MakeDebugInfoRectangle(IFont font, ref string s)
        {
            Vector2 strSize = font.MeasureString(s);
            int w = (int)strSize.X + DebugInfoMargin + DebugInfoMargin;
            int h = (int)strSize.Y + DebugInfoMargin + DebugInfoMargin;
            // The box sits under the sprite but is clamped to stay on screen. X is held in [0,
            // MaxX - w], and Y keeps two margins clear of the bottom edge.
            int x = (int)MathHelper.Min(Screen.Manager.MaxX - w, MathHelper.Max(0f, X));
            int y = (int)MathHelper.Min(Screen.Manager.MaxY - h - DebugInfoMargin - DebugInfoMargin, MathHelper.Max(0f, Y + Height + DebugInfoMargin));
            return new Rectangle(x, y, w, h);
        }

        public Vector2 Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        public Vector2 Position
        {
            get { return _position; }
            // Moving the sprite keeps the hit box in step. The center and origin depend only on
            // scale, so they are not recomputed.
            set { _position = value; ComputeHitBox(); }
        }

        public override void Reset()
        {
            base.Reset();
            // The center and hit box are not set by the constructor, so a sprite must be reset
            // before collision tests are meaningful.
            ComputeAll();
        }

        public Vector2 Scale
        {
            get { return _scale; }
            set { _scale = value; ComputeAll(); }
        }

        public Rectangle ScreenRectangle
        {
            get { return new Rectangle((int)_position.X, (int)_position.Y, Width, Height); }
        }

        public ISpriteSheet Sheet
        {
            get { return _spriteSheet; }
        }

        public override string ToString()
        {
            return string.Format("XY {0:F1},{1:F1} / FR {2:D2}", _position.X, _position.Y, _frameIndex);
        }

        public int Width
        {
            get { return (int)(_spriteSheet.FrameWidth * _scale.X); }
        }

        public int WidthOverTwo
        {
            get { return Width / 2; }
        }

        public float X
        {
            get { return _position.X; }
            set { _position.X = value; ComputeHitBox(); }
        }

        public float Y
        {
            get { return _position.Y; }
            set { _position.Y = value; ComputeHitBox(); }
        }
    }
}
