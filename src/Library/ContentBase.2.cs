using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MisaRia.Games.Library
{

  public abstract class ContentBase : IContent
  {

    protected ContentBase( Game game, string assetName )
    {

      var gameComponent = new GameComponent( game );
      // Each instance gets its own content manager rooted at the game's content directory, so
      // assets it loads are not shared with game.Content.
      var contentManager = new ContentManager( gameComponent.Game.Services, game.Content.RootDirectory );

      _contentManager = contentManager;
      _assetName = assetName;

    }


    private readonly ContentManager _contentManager;

    private readonly string _assetName;


    public ContentManager ContentManager
    {

      get { return _contentManager; }

    }

    public string AssetName
    {

      get { return _assetName; }

    }

  }

}
