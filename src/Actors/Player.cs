/*
 * The player ship. Update reads W, A, S and D for movement, toggles a nitro boost with E, counts
 * down invulnerability, clamps the position and keeps a smoke trail. Draw and the two HUD methods
 * render the ship and its bars. Speed2X is static and read by enemies and the backdrop, so a boost
 * also doubles enemy movement. Reset leaves Lives and GodTime alone.
 */
using System.Collections.Generic;
using StormsSoundMind.Code;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class Player
   {
      #region [Declarations]

      private float nitro, speed = 5f;
      private Vector2 pos;
      private Rectangle drawRect, collRect;
      private List<Smoke> smoke;

      #endregion

      public static bool Speed2X { get; set; }
      public int GodTime { get; set; }
      public int Lives { get; set; }

      public Rectangle GetRect => collRect;
      public Vector2 GetPos => pos;

      public Player()
      {
         Lives = 15;
         smoke = new List<Smoke>();
         pos = new Vector2(400, 300);
         drawRect = new Rectangle(0, 0, 32, 32);
         collRect = new Rectangle(400, 300, 19, 19);
      }

      public void Reset()
      {
         pos = new Vector2(400, 300);
         Speed2X = false;
         speed = 5;
         nitro = 0;
         smoke.Clear();
      }

      public void Update(float fftFull)
      {
         // Nitro charges by a sixth of the spectrum total while below 500, so one frame can push
         // it slightly past 500. It keeps charging during a boost, which drains only 1 per frame.
         if (nitro < 500)
         {
            nitro += fftFull / 6.0f;
         }
         // A boost needs more than 50 nitro. Once active, another E press or an empty tank ends
         // it, and the activating frame does not drain.
         if (!Speed2X && nitro > 50 && GInput.Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.E))
         {
            Speed2X = true;
            speed = 10;
         }
         else if (Speed2X)
         {
            nitro--;
            if (nitro <= 0 || GInput.Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.E))
            {
               Speed2X = false;
               speed = 5;
            }
         }

         if (GodTime > 0) GodTime--;

         // W wins over S and A wins over D when both are held; Game1.IsInvert swaps the up and
         // down directions.
         if (GInput.Input.KeyIsPressed(Microsoft.Xna.Framework.Input.Keys.W))
         {
            if (Game1.IsInvert) pos.Y += speed;
            else pos.Y -= speed;
         }
         else if (GInput.Input.KeyIsPressed(Microsoft.Xna.Framework.Input.Keys.S))
         {
            if (Game1.IsInvert) pos.Y -= speed;
            else pos.Y += speed;
         }

         if (GInput.Input.KeyIsPressed(Microsoft.Xna.Framework.Input.Keys.A))
         {
            pos.X -= speed;
         }
         else if (GInput.Input.KeyIsPressed(Microsoft.Xna.Framework.Input.Keys.D))
         {
            pos.X += speed;
         }

         // Keeps the ship between x 0 and 775 and between y 64 and 508.
         if (pos.X < 0) pos.X = 0;
         if (pos.Y < 64) pos.Y = 64;

         if (pos.X + 25 > 800) pos.X = 800 - 25;
         if (pos.Y + 32 > 600 - 60) pos.Y = 600 - 60 - 32;
         
         // The 19-pixel hit box is inset 3 pixels from the left and 7 from the top of the 32-pixel
         // sprite.
         collRect.X = (int)pos.X + 3;
         collRect.Y = (int)pos.Y + 7;

         // One puff is added per frame, three while boosting. Each fades within 100 frames, so the
         // trail holds roughly 100 to 300 puffs.
         smoke.Add(new Smoke(new Vector2(pos.X + 10, pos.Y)));
         if (Speed2X)
         {
            smoke.Add(new Smoke(new Vector2(pos.X + 2, pos.Y)));
            smoke.Add(new Smoke(new Vector2(pos.X + 18, pos.Y)));
         }
         for (int i = 0; i < smoke.Count; i++)
         {
            smoke[i].Update();
            if (smoke[i].Out)
            {
               smoke.RemoveAt(i--);
               continue;
            }
         }
      }

      public void Draw(SpriteBatch sb)
      {
         if (Lives == 0) return;

         // During invulnerability the ship flashes red with random brightness.
         Color drawColor = GodTime > 0 ? (Color.Red * (GMath.RandF() * 2)) : Color.White;
         smoke.ForEach(s =>
         {
            s.Draw(sb);
         });
         sb.Draw(Cm.TileSet1, pos, drawRect, drawColor);
      }

      public void DrawHud(SpriteBatch sb)
      {
         sb.DrawString(Cm.FTerminator, "SPEED", new Vector2(130, 580), Color.White);
         sb.Draw(Cm.TileSet1, new Vector2(70, 600 - 64), new Rectangle(342, 0, 170, 63), Color.White);
         // Bar widths come from GMath.CalcPercentage over the 170-pixel frame: the scroll speed
         // times 20 and the nitro level, each against 500.
         int size = GMath.CalcPercentage((int)(Background.GetHexaSpeed * 20.0f), 500, 170);
         sb.Draw(Cm.TileSet1, new Vector2(70, 600 - 64), new Rectangle(342, 126, size, 63), Color.White);

         sb.DrawString(Cm.FTerminator, "NITRO", new Vector2(380, 580), Color.White);
         sb.Draw(Cm.TileSet1, new Vector2(320, 600 - 64), new Rectangle(342, 0, 170, 63), Color.White);
         size = GMath.CalcPercentage((int)nitro, 500, 170);
         sb.Draw(Cm.TileSet1, new Vector2(320, 600 - 64), new Rectangle(342, 63, size, 63), Color.Cyan);
      }

      /// <summary>
      /// Same bars as DrawHud, anchored to the top edge instead of the bottom.
      /// </summary>
      public void DrawVerticalHud(SpriteBatch sb)
      {
         sb.DrawString(Cm.FTerminator, "SPEED", new Vector2(130, 40), Color.White);
         sb.Draw(Cm.TileSet1, new Vector2(70, 0), new Rectangle(342, 0, 170, 63), Color.White);
         int size = GMath.CalcPercentage((int)(Background.GetHexaSpeed * 20.0f), 500, 170);
         sb.Draw(Cm.TileSet1, new Vector2(70, 0), new Rectangle(342, 126, size, 63), Color.White);

         sb.DrawString(Cm.FTerminator, "NITRO", new Vector2(380, 40), Color.White);
         sb.Draw(Cm.TileSet1, new Vector2(320, 0), new Rectangle(342, 0, 170, 63), Color.White);
         size = GMath.CalcPercentage((int)nitro, 500, 170);
         sb.Draw(Cm.TileSet1, new Vector2(320, 0), new Rectangle(342, 63, size, 63), Color.Cyan);
      }

      public bool Collision(Rectangle value)
      {
         return collRect.Intersects(value);
      }
   }
}
