/*
 * Static holder for shared content. LoadContent fills the font, textures and screen rectangle and
 * must run before anything draws with them. Unload disposes the pixel and tile set textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code
{
   internal static class Cm
   {
      #region [Declarations]

      public static SpriteFont FTerminator { get; private set; }
      public static Texture2D Pixel { get; private set; }
      public static Texture2D TileSet1 { get; private set; }
      public static Texture2D Light { get; private set; }
      public static Rectangle ScreenRect { get; private set; }

      #endregion

      public static void LoadContent(ContentManager c, GraphicsDevice g)
      {
         ScreenRect = new Rectangle(0, 0, 800, 600);

         FTerminator = c.Load<SpriteFont>("TERMINATOR");

         // A 1 by 1 white texture lets draws stretch and tint it into solid rectangles of any
         // colour.
         Pixel = new Texture2D(g, 1, 1);
         Pixel.SetData(new [] { Color.White });

         TileSet1 = c.Load<Texture2D>("TileSet1");

         Light = c.Load<Texture2D>("Light");
      }

      public static void Unload()
      {
         Pixel.Dispose();
         TileSet1.Dispose();
      }
   }
}
