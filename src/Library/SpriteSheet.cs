/*
 * Loads a texture through the content manager, copies its pixels into a managed array and slices
 * the image into an evenly sized grid of frames numbered row by row. The constructor does all
 * setup in a fixed order: it stores the grid size, loads the texture, derives the frame size from
 * the texture size, reads the pixels and then builds the frame rectangles, so every other member
 * relies on that state. The Draw overloads pass the texture and a frame or clip rectangle to
 * SpriteBatch, filling unspecified arguments from the static defaults. CollidesWith compares alpha
 * values in two same-sized pixel regions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{

  public class SpriteSheet : ContentBase, ISpriteSheet
  {


    private static readonly Vector2 DefaultPosition	= Vector2.Zero;

    private static readonly Vector2 DefaultOrigin	= Vector2.Zero;

    private static readonly Vector2 DefaultScale		= Vector2.One;

    private static readonly Color DefaultTintColor	= Color.White;


    private const int DefaultFrameIndex					= 0;

    private const float DefaultRotation					= 0.0f;

    private const SpriteEffects DefaultSpriteEffects		= SpriteEffects.None;

    private const float DefaultLayerDepth					= 0.0f;

    /// <summary>
    /// Every texel in row-major order, width times height long; CollidesWith indexes it as x plus y
    /// times the sheet width.
    /// </summary>
    private readonly Color[] _pixels;

    private Texture2D _texture2D;

    private int _width;

    private int _height;


    private Rectangle[] _frameRectangles;

    /// <summary>
    /// Frame size comes from integer division, so a 100-pixel-wide texture split into 3 columns
    /// gives 33-pixel frames and the last pixel column lies outside every frame.
    /// </summary>
    private int _frameRows,
                _frameCols,
                _frameCount,
                _frameWidth,
                _frameHeight;


    /// <summary>
    /// Treats the whole texture as a single frame of one column and one row.
    /// </summary>
    public SpriteSheet( Game game, string assetName ) : this( game, assetName, 1, 1 )
    {
	
    }

    /// <summary>
    /// A single-row strip of frameCols frames.
    /// </summary>
    public SpriteSheet( Game game, string assetName, int frameCols ) : this( game, assetName, frameCols, 1 )
    {

    }

    /// <summary>
    /// frameCols and frameRows must be nonzero, because the frame size divides the texture size by
    /// them and integer division by zero throws.
    /// </summary>
    public SpriteSheet( Game game, string assetName, int frameCols, int frameRows ) : base( game, assetName )
    {

      _frameCols		= frameCols;

      _frameRows		= frameRows;

      _frameCount	= frameCols * frameRows;

      // The texture must be loaded before its width and height are read below.
      _texture2D	= ContentManager.Load<Texture2D>( AssetName );

      _width		= _texture2D.Width;

      _height		= _texture2D.Height;

      _frameWidth	= _width / _frameCols;
	
      _frameHeight	= _height / _frameRows;

      _pixels		= new Color[ _width * _height ];


      // GetData needs an array that matches the texture's pixel count, which is why it is sized
      // width times height.
      _texture2D.GetData( _pixels );


      ComputeFrameRectangles();

    }


    /// <summary>
    /// Walks localRect in this sheet and the equally offset pixels of otherRect in the other sheet,
    /// setting the result to true when a pair has both alphas nonzero. Both rectangles are in sheet
    /// pixel coordinates, and the other sheet must be a SpriteSheet because its private pixel array
    /// is read directly.
    /// </summary>
    public bool CollidesWith( Rectangle localRect, ISpriteSheet otherSpriteSheet, Rectangle otherRect )
    {

      var actualSpriteSheet = otherSpriteSheet as SpriteSheet;


      AssertHelper.AssertNotNull( actualSpriteSheet, "actualSpriteSheet" );


      var otherSheetWidth = otherSpriteSheet.Width;

      var localSheetWidth = _width;


      var result = false;


      // Both regions must hold the same number of pixels, because the loop bounds come from
      // localRect alone.
      AssertHelper.AssertEquals( localRect.Width * localRect.Height, otherRect.Width * otherRect.Height );


      var deltaWidth = localRect.Right - localRect.Left;

      var deltaHeight = localRect.Bottom - localRect.Top;


      for( var y = 0; y < deltaHeight; y++ )
      {

        for( var x = 0; x < deltaWidth; x++ )
        {

          // Row-major index: with localRect at (10, 4), x 2, y 1 and a 64-wide sheet, the index is
          // 12 + 5 * 64 = 332.
          var localIndex	= ( localRect.X + x ) + ( ( localRect.Y + y ) * localSheetWidth );

          var otherIndex	= ( otherRect.X + x ) + ( ( otherRect.Y + y ) * otherSheetWidth );


          var localColour = _pixels[ localIndex ];

          var otherColour = actualSpriteSheet._pixels[ otherIndex ];


          // Only alpha is tested, so any pixel whose alpha is not zero counts as solid whatever
          // its colour.
          if( localColour.A != 0 && otherColour.A != 0 )
          {

            result = true;


            break;

          }

        }

      }


      return result;

    }

    private void ComputeFrameRectangles()
    {

      _frameRectangles = new Rectangle[ _frameCount ];


      for( var index = 0; index < _frameCount; index++ )
      {

        // Frames run left to right, then top to bottom; with 4 columns, index 6 gives row 1 and
        // column 2, so its rectangle starts at 2 * frameWidth, frameHeight.
        var rowIndex	= index / _frameCols;

        var colIndex	= index - ( _frameCols * rowIndex );


        var left		= colIndex * _frameWidth;

        var top			= rowIndex * _frameHeight;


        _frameRectangles[ index ] = new Rectangle( left, top, _frameWidth, _frameHeight );

      }

    }


    /// <summary>
    /// Overloads without a frameIndex or clip rectangle draw frame 0, and unspecified arguments
    /// take the defaults: white tint, no rotation or effects, unit scale, and zero origin and
    /// depth.
    /// </summary>
    public void Draw( SpriteBatch spriteBatch )
    {

      spriteBatch.Draw( _texture2D, DefaultPosition, _frameRectangles[ 0 ], DefaultTintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, Vector2 position )
    {

      spriteBatch.Draw( _texture2D, position, _frameRectangles[ 0 ], DefaultTintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    /// <summary>
    /// The clip rectangle is passed straight through, so it can cover several frames or any region
    /// of the texture.
    /// </summary>
    public void Draw( SpriteBatch spriteBatch, Vector2 position, Rectangle clipRectangle )
    {

      spriteBatch.Draw( _texture2D, position, clipRectangle, DefaultTintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, Vector2 position, Color tintColor )
    {

      spriteBatch.Draw( _texture2D, position, _frameRectangles[ 0 ], tintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    /// <summary>
    /// frameIndex is not checked here; an index outside the frame count raises the array's
    /// IndexOutOfRangeException.
    /// </summary>
    public void Draw( SpriteBatch spriteBatch, int frameIndex )
    {

      spriteBatch.Draw( _texture2D, DefaultPosition, _frameRectangles[ frameIndex ], DefaultTintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, int frameIndex, Vector2 position )
    {

      spriteBatch.Draw( _texture2D, position, _frameRectangles[ frameIndex ], DefaultTintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, int frameIndex, Vector2 position, Color tintColor )
    {

      spriteBatch.Draw( _texture2D, position, _frameRectangles[ frameIndex ], tintColor, DefaultRotation, DefaultOrigin, DefaultScale, DefaultSpriteEffects, DefaultLayerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, int frameIndex, Vector2 position, Color tintColor, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, float layerDepth )
    {

      spriteBatch.Draw( _texture2D, position, _frameRectangles[ frameIndex ], tintColor, rotation, origin, scale, spriteEffects, layerDepth );

    }

    public void Draw( SpriteBatch spriteBatch, Vector2 position, Rectangle clipRectangle, Color tintColor, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, float layerDepth )
    {

      spriteBatch.Draw( _texture2D, position, clipRectangle, tintColor, rotation, origin, scale, spriteEffects, layerDepth );

    }


    public int FrameCols
    {

      get { return _frameCols; }

    }

    public int FrameCount
    {

      get { return _frameCount; }

    }

    /// <summary>
    /// These halves truncate, so 5 frames give 2 and a 33-pixel frame gives 16.
    /// </summary>
    public int FrameCountOverTwo
    {

      get { return ( _frameCount / 2 ); }

    }

    public int FrameHeight
    {

      get { return _frameHeight; }

    }

    public int FrameHeightOverTwo
    {

      get { return ( _frameHeight / 2 ); }

    }

    public int FrameRows
    {

      get { return _frameRows; }

    }

    public int FrameWidth
    {

      get { return _frameWidth; }

    }

    public int FrameWidthOverTwo
    {

      get { return ( _frameWidth / 2 ); }

    }

    public Rectangle GetFrameRectangle( int frameIndex )
    {

      // Checked only in DEBUG builds; otherwise a bad index surfaces as the array's own
      // IndexOutOfRangeException.
      AssertHelper.AssertIndexRange( frameIndex, _frameCount );


      return _frameRectangles[ frameIndex ];

    }

    public int Height
    {

      get { return _height; }

    }

    public Texture2D Texture2D
    {

      get { return _texture2D; }

    }

    public int Width
    {

      get { return _width; }

    }

  }

}
