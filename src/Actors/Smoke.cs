/*
 * A grey trail puff that starts 16 pixels below the given point. It drifts slightly sideways while
 * falling about 5 to 10 pixels per frame and fades out over 100 frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class Smoke
   {
      #region [Declarations]

      private Vector2 pos, speed;
      private float alpha;
      private static Rectangle rect;

      #endregion

      /// <summary>
      /// Out becomes true once the puff is fully faded, so the owner can remove it.
      /// </summary>
      public bool Out => alpha <= 0;
      static Smoke()
      {
         rect = new Rectangle(132, 0, 11, 11);
      }
      public Smoke(Vector2 pos)
      {
         this.pos = new Vector2(pos.X, pos.Y + 16);
         speed = new Vector2(GMath.Rand(-10, 10) * 0.01f, GMath.Rand(50, 100) * 0.1f);
         alpha = 1;
      }

      public void Update()
      {
         alpha -= 0.01f;
         pos += speed;
      }

      public void Draw(SpriteBatch sb)
      {
         sb.Draw(Cm.TileSet1, pos, rect, Color.Gray * alpha);
      }
   }
}
