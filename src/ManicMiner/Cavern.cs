/*
 * Builds a playable cavern from an XML node and owns everything in it. The constructor reads the
 * caption, colours and frame set, then turns the layout string into block components. Each block
 * is kept both in the collection and in a column/row map. It then adds one sprite collection that
 * receives guardians, switches, the exit and Willy, in that order. The two indexers look blocks up
 * by cell or by pixel position through the screen manager. Keys lower KeysRemaining, whose setter
 * calls OnKeyCollected, and the virtual On... callbacks are the hooks that cavern subclasses
 * override.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MisaRia.Games.Library;
using System.Xml;

namespace MisaRia.Games.ManicMiner
{
    /// <summary>
    /// The base implmentation of a Cavern.
    /// The cavern contains the caption, the CavernBlocks comprising the layout of the cavern, and the Sprites used in the cavern.
    /// This base implementation draws the cavern and behaves like most of the caverns;
    /// however individual caverns like Eugene's lair, Solar Power Generator, etc. override portions of the behaviour.
    /// </summary>
    class Cavern : ScreenComponentCollectionBase<ICavern>, ICavern
    {
        private static readonly Color NonCavernBackgroundColor = Color.Turquoise;

        /// <summary>
        /// Layout grid size in blocks: each layout string holds Cols*Rows = 32*16 = 512 characters,
        /// read row by row.
        /// </summary>
        private const int Cols = 32;
        internal const int Rows = 16;

        /// <summary>
        /// Collection slots added on top of one per layout cell; see ComputeCapacity.
        /// </summary>
        private const int ExtraCapacity = 64;

        /// <summary>
        /// Layout characters mapped to block types by ConstructLayout; '0' leaves the cell empty,
        /// and any character not listed here hits the unreachable-code assertion.
        /// </summary>
        private const char VoidBlockChar                = '0';
        private const char SolidBlockChar               = '1';
        private const char AlternativeSolidBlockChar    = '2';
        private const char BrickBlockChar               = '3';
        private const char CrumbleBlockChar             = '4';
        private const char CeilingNastyBlockChar        = '5';
        private const char FloorNastyBlockChar          = '6';
        private const char CeilingNastyTendrilBlockChar = '7';
        private const char LeftConveyorBlockChar        = 'L';
        private const char RightConveyorBlockChar       = 'R';
        private const char KeyBlockChar                 = 'K';
        private const char MovableBrickBlockUpChar      = 'X';
        private const char MovableBrickBlockDownChar    = 'Y';

        /// <summary>
        /// Screen rectangles cleared by ClearBackground: the cavern area takes the background
        /// colour and the area below it black. Built once by ComputeRegions.
        /// </summary>
        Rectangle[] _cavernRegions;
        Rectangle[] _nonCavernRegions;

        /// <summary>
        /// One entry per [col, row]; a void cell holds null, so callers of the indexers must check
        /// for null.
        /// </summary>
        private ICavernBlock[,] _blockMap;

        private int _index;
        private int _frameSet;
        private string _caption;
        private IScreenManager _manager;
        private IScreen _screen;
        private ISpriteSheet _spriteSheet;
        private ISpriteCollection _sprites;
        /// <summary>
        /// Position in Sprites of the first guardian, recorded before any sprite is added so that
        /// GetGuardian can number guardians from zero.
        /// </summary>
        private int _guardianIndexOffset;
        private IExit _exit;
        private IWilly _willy;

        private Color _borderColor;
        private Color _backgroundColor;
        private int _keysRemaining;   //  i.e. number of keys the player must still find to be able to leave the cavern

        /// <summary>
        /// The order matters: guardians are added right after _guardianIndexOffset is recorded, so
        /// the offset plus a guardian's position among the Guardians children finds it. Comment
        /// nodes in the XML produce no sprite and don't shift these indexes. A missing Guardians or
        /// Switches element adds nothing.
        /// </summary>
        public Cavern(IScreen screen, int index, XmlNode cavernNode) :
            base(screen, Cavern.ComputeCapacity(screen.Manager))
        {
            _screen = Screen;
            _manager = Screen.Manager;

            _index = index;
            _frameSet = Cavern.GetFrameSet(cavernNode);

            _caption = Cavern.GetCavernCaption(cavernNode);
            _borderColor = Cavern.GetBorderColor(cavernNode);
            _backgroundColor = Cavern.GetBackgroundColor(cavernNode);

            _spriteSheet = screen.ContentRepository.GetContent<ISpriteSheet>("Textures/CavernBlockBlack");

            this.ConstructLayout(Cavern.GetCavernLayout(cavernNode));
            this.ComputeRegions();

            _sprites = new SpriteCollection(screen);
            this.Add(_sprites);

            _guardianIndexOffset = this.Sprites.Count;

            //
            // Add cavern's guardians
            this.AddSprites<IGuardian>(cavernNode["Guardians"]);

            //
            // Add cavern's switches
            this.AddSprites<ISwitch>(cavernNode["Switches"]);

            //
            // Add destination for Willy
            _exit = this.AddSprite<IExit>(cavernNode["Exit"]);

            //
            // Add Willy
            _willy = this.AddSprite<IWilly>(cavernNode["Willy"]);
        }

        /// <summary>
        /// Converts a pixel position to a cell with the screen manager's Translate and returns that
        /// cell's block, or null for a void cell.
        /// </summary>
        public ICavernBlock this[Vector2 position]
        {
            get
            {
                int col, row;
                _manager.Translate(position, out col, out row);
                return _blockMap[col, row];
            }
        }

        public ICavernBlock this[int col, int row]
        {
            get
            {
                return _blockMap[col, row];
            }
        }

        /// <summary>
        /// Adds one sprite per child node, in document order; a null node adds nothing.
        /// </summary>
        private void AddSprites<T>(XmlNode spritesNode) where T : ISprite
        {
            if (spritesNode != null)
            {
                int spriteNodes = spritesNode.ChildNodes.Count;
                for (int spriteIndex = 0; spriteIndex < spriteNodes; spriteIndex++)
                    this.AddSprite<T>(spritesNode.ChildNodes[spriteIndex]);
            }
        }

        /// <summary>
        /// Returns the built value even when nothing was added, so for a comment node the caller
        /// gets default(T).
        /// </summary>
        private T AddSprite<T>(XmlNode spriteNode) where T : ISprite
        {
            T sprite = this.ConstructSprite<T>(spriteNode);
            if (sprite != null)
                this.Sprites.Add(sprite);
            return sprite;
        }

        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
        }

        public void ClearBackground()
        {
            _screen.Clear(_backgroundColor, _cavernRegions);
            _screen.Clear(Color.Black,      _nonCavernRegions);
        }

        /// <summary>
        /// Each array is computed only while still null. With a block size of 8, the cavern
        /// rectangle is (0, 0, 256, 128) and the lower region is (0, 136, 256, 56): it starts at
        /// block row 17, one row below the 16-row cavern, and spans 7 rows.
        /// </summary>
        private void ComputeRegions()
        {
            if (_cavernRegions == null)
                _cavernRegions = new Rectangle[] { new Rectangle(0, 0, Cavern.Cols*_manager.BlockSize, Cavern.Rows*_manager.BlockSize) };
            if (_nonCavernRegions == null)
                _nonCavernRegions = new Rectangle[] { new Rectangle(0, 17*_manager.BlockSize, Cavern.Cols*_manager.BlockSize, 7*_manager.BlockSize) };
        }

        /// <summary>
        /// Comment nodes return default(T), so AddSprite skips them. Otherwise the concrete class
        /// is picked by the suffix of the TypeName value, so any namespace prefix matches. The cast
        /// goes through object because T is generic, and it throws InvalidCastException if the
        /// chosen class does not implement T.
        /// </summary>
        private T ConstructSprite<T>(XmlNode node) where T : ISprite
        {
            T sprite = default(T);

            if (node.NodeType != XmlNodeType.Comment)
            {
                string typeName = ConfigHelper.GetStringFromNode(node, "TypeName");

                if (typeName.EndsWith(".Exit"))
                    sprite = (T)(object)new Exit(this, node);
                else if (typeName.EndsWith(".Eugene"))
                    sprite = (T)(object)new Eugene(this, node);
                else if (typeName.EndsWith(".Guardian"))
                    sprite = (T)(object)new Guardian(this, node);
                else if (typeName.EndsWith(".KongBeast"))
                    sprite = (T)(object)new KongBeast(this, node);
                else if (typeName.EndsWith(".Switch"))
                    sprite = (T)(object)new Switch(this, node);
                else if (typeName.EndsWith(".Willy"))
                    sprite = (T)(object)new Willy(this, node);
                else
                    AssertHelper.UnreachableCode();
            }
            return sprite;
        }

        private static Color GetBackgroundColor(XmlNode cavernNode)
        {
            return ConfigHelper.GetColorFromNode(cavernNode, "BackgroundColor");
        }

        private static Color GetBorderColor(XmlNode cavernNode)
        {
            return ConfigHelper.GetColorFromNode(cavernNode, "BorderColor");
        }

        private static string GetCavernCaption(XmlNode cavernNode)
        {
            // Throws if the Name attribute is absent, because the attribute indexer then returns
            // null before InnerText is read.
            return cavernNode.Attributes["Name"].InnerText;
        }

        private static string GetCavernLayout(XmlNode cavernNode)
        {
            // Whitespace inside the layout text is removed, so the XML can spread the grid over
            // several lines and still yield 512 characters.
            return ConfigHelper.RemoveEmbeddedWhitespace(cavernNode["Layout"].InnerText);
        }

        private static int GetFrameSet(XmlNode cavernNode)
        {
            return int.Parse(cavernNode.Attributes["FrameSet"].InnerText);
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// One slot per layout cell plus the extra: 32*16 + 64 = 576.
        /// </summary>
        private static int ComputeCapacity(IScreenManager manager)
        {
            return (Cavern.Cols * Cavern.Rows) + Cavern.ExtraCapacity;
        }

        /// <summary>
        /// PRE: layout.Length == 16 * 32 == 512
        /// </summary>
        private void ConstructLayout(string layout)
        {
            int rows = Cavern.Rows;
            int cols = Cavern.Cols;

            int index = 0;

            AssertHelper.Assert(layout.Length == (Cavern.Rows * Cavern.Cols));

            // The map is sized from the screen manager's grid rather than from Cols and Rows; only
            // the 32 by 16 cells covered by the layout are filled here.
            _blockMap = new ICavernBlock[_manager.Cols, _manager.Rows];

            // Walks the string row by row, so the character at index row*32+col describes cell
            // (col, row); for example, index 37 is column 5 of row 1. Every cell is written to the
            // map, as null for '0', but only real blocks join the collection.
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    ICavernBlock block = null;
                    char ch = layout[index];

                    switch (ch)
                    {
                    case Cavern.VoidBlockChar:                                                                      break;
                    case Cavern.SolidBlockChar:                   block = new SolidBlock(this, col, row);           break;
                    case Cavern.AlternativeSolidBlockChar:        block = new SolidBlock(this, col, row, 1);        break;
                    case Cavern.BrickBlockChar:                   block = new BrickBlock(this, col, row);           break;
                    case Cavern.CrumbleBlockChar:                 block = new CrumbleBlock(this, col, row);         break;
                    case Cavern.CeilingNastyBlockChar:            block = new CeilingNastyBlock(this, col, row);    break;
                    case Cavern.FloorNastyBlockChar:              block = new FloorNastyBlock(this, col, row);      break;
                    case Cavern.CeilingNastyTendrilBlockChar:     block = new CeilingNastyTendrilBlock(this, col, row);    break;
                    case Cavern.LeftConveyorBlockChar:            block = new ConveyorBlock(this, col, row, Direction.Left);             break;
                    case Cavern.RightConveyorBlockChar:           block = new ConveyorBlock(this, col, row, Direction.Right);            break;
                    case Cavern.KeyBlockChar:                     block = new KeyBlock(this, col, row);             break;
                    case Cavern.MovableBrickBlockUpChar:          block = new MovableBrickBlock(this, col, row, Direction.Up);         break;
                    case Cavern.MovableBrickBlockDownChar:        block = new MovableBrickBlock(this, col, row, Direction.Down);       break;
                    default:    AssertHelper.UnreachableCode();                                                     break;
                    }

                    if (block != null)
                        this.Add(block);

                    _blockMap[col, row] = block;
                    index++;
                }
            }
        }

        public IExit Exit
        {
            get
            {
                return _exit;
            }
        }

        public int FrameSet
        {
            get
            {
                return _frameSet;
            }
        }

        //
        // Cavern Guardians are looked up by their index within the Cavern.
        // This is so that Cavern-specific behaviours can access the correct Guardian.
        //
        protected T GetGuardian<T>(int index) where T : IGuardian
        {
            // Relies on guardians being the first sprites added after the offset was recorded;
            // index 0 is the first guardian node in the XML. The cast throws InvalidCastException
            // if that sprite is not a T.
            return (T)(object)this.Sprites[_guardianIndexOffset + index];
        }

        protected IGuardian GetGuardian(int index)
        {
            return this.GetGuardian<IGuardian>(index);
        }

        public int Index
        {
            get
            {
                return _index;
            }
        }

        public int KeysRemaining
        {
            get
            {
                return _keysRemaining;
            }
            set
            {
                // The callback fires only when the count goes down, so setting the starting count,
                // or setting the same value again, raises nothing. For example, 2 to 1 calls
                // OnKeyCollected without enabling the exit, and 1 to 0 enables it.
                bool fireEvent = (value < _keysRemaining);
                _keysRemaining = value;
                if (fireEvent)
                    this.OnKeyCollected();
            }
        }

        /// <summary>
        /// Callback from a block when it is moved.
        /// Cavern subclasses override for block-specific algorithms.
        /// </summary>
        public virtual void OnBlockMoved(ICavernBlock block)
        {
        }

        /// <summary>
        /// Called when the Exit is enabled.
        /// The Cavern subclasses override this to provide behaviour to do with the Eugene guardian.
        /// </summary>
        public virtual void OnExitEnabled()
        {
        }

        /// <summary>
        /// Called when each key is collected.
        /// The base class behaviour here is to enable the Cavern's Exit once no keys remain.
        /// </summary>
        public virtual void OnKeyCollected()
        {
            // Reads the field the setter has already updated, so the exit is enabled by the
            // decrement that reaches zero.
            if (_keysRemaining == 0)
                this.Exit.Enabled = true;
        }

        /// <summary>
        /// Callback from a Switch when it is tripped.
        /// Cavern subclasses override for switch-specific algorithms.
        /// </summary>
        public virtual void OnSwitchTripped(int switchIndex)
        {
        }

        public override void Reset()
        {
            // Written to the field rather than the property, so resetting raises no key event.
            _keysRemaining = 0;
            base.Reset();
        }

        public ISpriteCollection Sprites
        {
            get
            {
                return _sprites;
            }
        }

        public ISpriteSheet SpriteSheet
        {
            get
            {
                return _spriteSheet;
            }
        }

        public override string ToString()
        {
            return _caption;
        }

        public IWilly Willy
        {
            get
            {
                return _willy;
            }
        }
    }
}
