/*
 * Adds a sun ray to the base cavern drawing and applies its effects while drawing it. After the
 * base Draw, the ray starts at a fixed cell and advances one block at a time. It turns each time
 * it overlaps a guardian and stops at the first block that supports Willy. Overlapping Willy plays
 * a buzz and depletes air, at most once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// SolarPowerGenerator is a subclass of Cavern.
    /// It provides:
    /// - the deadly sun ray which is deflected by the guardians in this cavern. 
    /// - implements buzzing and losing air only in the Draw() method which is the only place where intersection against sun ray and guardians can be performed.
    /// </summary>
    class SolarPowerGenerator : Cavern
    {
        /// <summary>
        /// Start cell of the ray, translated to pixels once in the constructor.
        /// </summary>
        private const int StartCol = 23;
        private const int StartRow = 0;

        /// <summary>
        /// White tint with an alpha of 224 out of 255, applied to every ray segment.
        /// </summary>
        private const byte R = 255;
        private const byte G = 255;
        private const byte B = 255;
        private const byte A = 224;

        private const int SolarRayDepletesAirBy = 4;
        
        private IManicMinerGameManager _gameManager;
        private ISpriteSheet _solarRaySheet;
        private IAudioEffect _buzzEffect;
        private Color _tintColor;
        private Vector2 _startPosition;
        
        public SolarPowerGenerator(IScreen screen, int index, XmlNode cavernNode)
            : base(screen, index, cavernNode)
        {
            IScreenManager manager = Screen.Manager;

            _gameManager = (IManicMinerGameManager)Screen.GameManager;
            _solarRaySheet = ContentRepository.GetContent<ISpriteSheet>("Textures/SolarRay");
            _buzzEffect = ContentRepository.GetContent<IAudioEffect>("AudioEffects/Buzz");
            _tintColor = new Color(SolarPowerGenerator.R, SolarPowerGenerator.G, SolarPowerGenerator.B, SolarPowerGenerator.A);

            manager.Translate(StartCol, StartRow, out _startPosition);
        }

        /// <summary>
        /// Drawing the base first puts the ray on top of the blocks and sprites.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            IScreenManager manager = Screen.Manager;
            Vector2 position = _startPosition;
            SpriteBatch spriteBatch = Screen.SpriteBatch;

            int spriteCount = this.Sprites.Count;

            int velocityX = manager.BlockSize;
            int velocityY = manager.BlockSize;

            int adjust = 0;

            bool willyHit = false;
            bool surfaced = false;

            // Each pass draws a segment, then steps by (adjust, velocityY), starting straight down
            // by one block. The loop ends only when the cell reached supports Willy, and that cell
            // gets no segment.
            do
            {
                _solarRaySheet.Draw(spriteBatch, position, _tintColor);
                position += new Vector2(adjust, velocityY);

                ICavernBlock block = this[position];
                surfaced = (block != null) && ((block.Attributes & CavernBlockAttributes.SupportsWilly) != 0);

                if (!surfaced)
                {

                    for (int spriteIndex = 0; spriteIndex < spriteCount; spriteIndex++)
                    {
                        ISprite sprite = (ISprite)this.Sprites[spriteIndex];

                        // A block-sized square at the new position; velocityX is never changed, so
                        // the square stays one block wide.
                        Rectangle rectangle = new Rectangle((int)position.X, (int)position.Y, velocityX, velocityX);
                        if (rectangle.Intersects(sprite.ScreenRectangle))
                        {
                            if (sprite is IGuardian)
                            {
                                // Rotates the step: (adjust, vy) becomes (-vy, -adjust). With
                                // block size 8, moving down (0, 8) turns to (-8, 0), which moves
                                // left; a further guardian hit turns it back to (0, 8).
                                int save = adjust;
                                adjust = -velocityY;
                                velocityY = -save;
                            }
                            else
                            {
                                // willyHit limits the buzz and the air loss to once per Draw, even
                                // if several segments overlap Willy.
                                if (!willyHit && sprite is IWilly)
                                {
                                    _buzzEffect.Play();
                                    _gameManager.DepleteAir(SolarRayDepletesAirBy);
                                    willyHit = true;
                                }
                            }
                        }
                    }
                }
            } while (!surfaced);
        }
    }
}
