/*
 * Short-lived visual effects. Boom is either a drifting particle in a random palette colour, or a
 * static ring in an enemy's colour that grows and spins while fading. PlayerShot is a bullet that
 * flies straight up. Both expose Out so their owner can drop them once faded or off the top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class Boom
   {
      #region [Declarations]

      private static Rectangle rect = new Rectangle(132, 104, 14, 14), rectStatic = new Rectangle(210, 0, 64, 64);
      private Vector2 pos, speed;
      private float alpha, size;
      private bool isStatic;
      private Color enemyColor;

      #endregion

      public bool Out => alpha <= 0;

      public Boom(Vector2 pos)
      {
         this.pos = pos;
         enemyColor = GMath.GetRandomPaletteColor;
         speed = new Vector2(GMath.Rand(-100, 100) * 0.01f, GMath.Rand(-100, 100) * 0.05f);
         // Particles start at alpha 2 and lose 0.01 per frame, so they last 200 frames.
         alpha = 2f;
      }

      public Boom(Vector2 pos, Color enemyColor)
      {
         this.enemyColor = enemyColor;
         this.pos = pos;
         alpha = 1;
         isStatic = true;
      }

      public void Update()
      {
         alpha -= 0.01f;
         if (!isStatic)
         {
            pos += speed;
            return;
         }
         // Static rings approach size 3 by 1/32 of the gap each frame and, starting at alpha 1,
         // vanish after 100 frames.
         size += (3 - size) / 32f;
      }

      public void Draw(SpriteBatch sb)
      {
         if (!isStatic)
         {
            sb.Draw(Cm.TileSet1, pos, rect, enemyColor * (alpha + GMath.RandF()));
            return;
         }
         sb.Draw(Cm.TileSet1, pos, rectStatic, enemyColor * alpha, alpha * 6, new Vector2(32, 32), size, SpriteEffects.None, 0);
      }
   }

   internal class PlayerShot
   {
      private static Rectangle drawRect = new Rectangle(64, 138, 32, 32);
      private Vector2 pos;
      private float speedY, power;
      private Color color;
      private int tick;

      /// <summary>
      /// Reading Tick has a side effect: it counts down and is true on the first read and then on
      /// every eighth read.
      /// </summary>
      public bool Tick
      {
         get
         {
            if (--tick <= 0)
            {
               tick = 8;
               return true;
            }
            return false;
         }
      }

      public Vector2 Pos => pos;
      public float Power
      {
         get { return power; }
         set { power = value; }
      }

      public bool Out => pos.Y < 32;

      public PlayerShot(Vector2 pos, float power)
      {
         this.pos = pos;
         this.pos.X += 16;
         this.power = power;

         // Stronger shots fly slower: power 5 moves 13 pixels per frame, and power 17 or more is
         // held at 1.
         speedY = 18 - power;
         if (speedY <= 1)
         {
            speedY = 1;
         }

         color = GMath.GetRandomPaletteColor;
      }

      public void Update()
      {
         pos.Y -= speedY;
      }

      /// <summary>
      /// The 16-pixel hit box is centred on pos and is smaller than the sprite drawn there at scale
      /// 1.2.
      /// </summary>
      public Rectangle GetRect => new Rectangle((int)pos.X - 8, (int)pos.Y - 8, 16, 16);

      public void Draw(SpriteBatch sb)
      {
         sb.Draw(Cm.TileSet1, pos, drawRect, color, 0, new Vector2(16, 16), 1.2f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, pos, drawRect, color, 0, new Vector2(16, 16), 1.2f, SpriteEffects.None, 0);
      }
   }
}
