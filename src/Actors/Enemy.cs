/*
 * A falling enemy that starts at a random spot on the top edge and reports Out once it leaves the
 * play area. It gains downward speed from bass hits and from outliving its timer. The static
 * InvertMove flag, flipped by AllJump, is shared by every enemy. It decides which velocity each
 * enemy rolls when Update gets allJump.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class Enemy
   {
      #region [Declarations]

      private int liveTime = 240;
      private float alpha = 1, speedY, size, angle;
      private Vector2 pos, speed, origin;
      private Rectangle drawRect, collRect;
      private Color color;

      #endregion

      public Color GetColor => color;
      public static bool InvertMove { get; private set; }

      public bool Out { get; private set; }
      public bool Dead { get; private set; }
      public Vector2 Pos => pos;
      public Rectangle GetCollisionRect => collRect;

      public Enemy(Color color, float speedY, float size = 1)
      {
         this.color = color;
         this.size = size;
         this.speedY = speedY;

         origin = new Vector2(16, 16);
         pos = new Vector2(GMath.Rand(0, 768), 0);
         speed = new Vector2(GMath.Rand(-10, 10) * 0.05f, speedY / 4.5f);
         drawRect = new Rectangle(120 + 28, 100 + 2, 32, 32);
         collRect = new Rectangle(0, 0, 28, 28);
         // Four results pick a sprite column; any other result keeps the default column and forces
         // the colour to red.
         switch (GMath.Rand(5))
         {
            case 0: drawRect.X = 0; break;
            case 1: drawRect.X = 32; break;
            case 2: drawRect.X = 64; break;
            case 3: drawRect.X = 96; break;
            default: this.color = Color.Red; break;
         }
      }

      public static void AllJump()
      {
         InvertMove = !InvertMove;
      }

      public void Update(bool allJump)
      {
         if (allJump)
         {
            liveTime += 20;
            // In inverted mode enemies only slide sideways, with twice the normal horizontal
            // range.
            if (InvertMove)
            {
               speed = new Vector2(GMath.Rand(-20, 20) * 0.05f, 0);
            }
            else
            {
               speed = new Vector2(GMath.Rand(-10, 10) * 0.05f, speedY / 4.5f);
            }
         }
         if (Player.Speed2X)
         {
            pos += speed * 2;
         }
         else
         {
            pos += speed;
         }
         angle += speed.X * 0.1f;
         if (pos.X < -64 || pos.X > 840 || pos.Y > 600 + 40)
         {
            Out = true;
         }
         // Once the timer runs out the enemy speeds up downward by 0.1 each frame. Raising speedY
         // too makes later re-rolls fall faster.
         if (--liveTime <= 0)
         {
            speedY += 0.1f;
            speed.Y += 0.1f;
         }
         if (Game1.WasBass)
         {
            speed.Y += 0.25f;
         }

         // The 28-pixel box sits 2 pixels inside the 32-pixel sprite, measured from its top-left
         // at pos minus origin.
         collRect.X = (int)(pos.X + 2 - origin.X);
         collRect.Y = (int)(pos.Y + 2 - origin.Y);
      }

      public void Draw(SpriteBatch sb)
      {
         sb.Draw(Cm.TileSet1, pos, drawRect, color * alpha, angle, origin, size, SpriteEffects.None, 0);
      }
   }
}
