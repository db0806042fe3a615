/*
 * Vertical laser hazards. Each LaserData warns with a flickering thin line at a random column for
 * 60 frames, then fires at power 2 and fades by 0.05 a frame. Laser owns the list, removes spent
 * beams and tests the player against firing ones. Create only adds a beam; Update must run each
 * frame for it to arm and expire.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   public class LaserData
   {
      public float X, Power;
      public int Timer;
      public bool Push { get; private set; }

      public LaserData()
      {
         Timer = 60;
         X = GMath.Rand(32, 768);
      }

      public void Update()
      {
         if (!Push)
         {
            if (--Timer <= 0)
            {
               // From power 2 the beam lasts 40 frames before Laser drops it.
               Power = 2.0f;
               Push = true;
            }
         }
         if (Push) Power -= 0.05f;
      }

      public void Draw(SpriteBatch sb)
      {
         if (Timer > 0)
         {
            sb.Draw(Cm.Pixel, new Vector2(X, 0), null, Color.Magenta * GMath.RandF(), 0, new Vector2(1, 0), new Vector2(3, 600), SpriteEffects.None, 0);
            return;
         }
         // Above power 1 the beam is full width with flickering opacity; below it, both width and
         // opacity equal the power. The one-pixel-tall source is stretched to 600.
         sb.Draw(Cm.TileSet1, new Vector2(X, 0), drawRect, Color.Magenta * (Power > 1 ? GMath.RandF() : Power), 0, new Vector2(16, 0), new Vector2((Power < 1 ? Power : 1.0f), 600), SpriteEffects.None, 0);
      }

      private static Rectangle drawRect = new Rectangle(0, 98, 32, 1);
   }
   internal class Laser
   {
      private List<LaserData> laserData;
      private Rectangle rect;

      public Laser()
      {
         rect = new Rectangle(-32 - 2, 0, 32, 600);
         laserData = new List<LaserData>();
      }

      public void Create()
      {
         laserData.Add(new LaserData());
      }

      public bool CollisionAny(Rectangle playerRect)
      {
         for (int i = 0; i < laserData.Count; i++)
         {
            if (laserData[i].Push)
            {
               // The rectangle matches the drawn beam: 32 pixels wide around X at power 1 and above,
               // narrowing with the power below it. A rectangle of no width still intersects one that
               // spans its X, so the beam stops hitting once it is narrower than a pixel.
               rect.Width = (int)(32 * (laserData[i].Power <= 1 ? laserData[i].Power : 1));
               // At power 0.5 the width is 16, spanning X-8 to X+8.
               rect.X = (int)laserData[i].X - rect.Width / 2;
               if (rect.Width > 0 && playerRect.Intersects(rect))
               {
                  return true;
               }
            }
         }
         return false;
      }

      public void Update()
      {
         for (int i = 0; i < laserData.Count; i++)
         {
            laserData[i].Update();
            if (laserData[i].Push && laserData[i].Power <= 0)
            {
               // Stepping the index back keeps the element that slides into this slot from being
               // skipped.
               laserData.RemoveAt(i--);
               continue;
            }
         }
      }

      public void Draw(SpriteBatch sb)
      {
         laserData.ForEach(ld =>
         {
            ld.Draw(sb);
         });
      }
   }
}
