/*
 * Renders the music-driven backdrop: a tinted screen fill, a scrolling hexagon layer, nine light
 * rays brightened by the colour channels, and a ring cluster scaled by spectrum bands. Update
 * moves the rays and the bass ring's angle. Draw also advances the scroll speed, which is static
 * and read by the player HUD.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class Background
   {
      #region [Declarations]

      private GrafLine[] lines;
      private int linesPerBand;
      /// <summary>
      /// Static, so the scroll offset and speed are shared by all instances.
      /// </summary>
      private static float hexOffset, hexaSpeed = 1.0f;
      private Rectangle drawCenterRect, bassRect, hexaDraw;
      private float bassAngle;
      private Vector2 fftPos, fftOrigin;

      #endregion

      public static float GetHexaSpeed => hexaSpeed;

      public Background()
      {
         fftPos = new Vector2(400, 0);
         fftOrigin = new Vector2(32, 32);

         lines = new GrafLine[9];
         for (int i = 0; i < 9; i++)
         {
            lines[i] = new GrafLine();
         }
         // Lines are split into three equal bands fed by the red, green and blue channels. With 9
         // lines linesPerBand is 3, so indices 0-2, 3-5 and 6-8; a count not divisible by 3 leaves
         // the remainder never updated.
         linesPerBand = lines.Length / 3;

         drawCenterRect = new Rectangle(57, 0, 64, 64);
         bassRect = new Rectangle(144, 0, 64, 64);
         hexaDraw = new Rectangle(275, 0, 62, 108);
      }

      public void Update(Color color, float fftStack0)
      {
         for (int i = 0; i < lines.Length; i++)
         {
            if (i < linesPerBand)
            {
               lines[i].Update(color.R);
            }
            else if (i < linesPerBand * 2)
            {
               lines[i].Update(color.G);
            }
            else if (i < linesPerBand * 3)
            {
               lines[i].Update(color.B);
            }
         }
         bassAngle += fftStack0 * 0.00008f;
      }

      public void Draw(SpriteBatch sb, Color color, float[] fftStack)
      {
         sb.Draw(Cm.Pixel, Cm.ScreenRect, color * 0.5f);

         // Starting one tile above the offset keeps the screen top covered as the layer slides
         // down. Columns step by width minus one, so neighbouring tiles overlap by a pixel.
         float h = hexOffset - hexaDraw.Height;
         while (h < 600)
         {
            for (float i = 0; i < 800; i += (hexaDraw.Width - 1))
            {
               sb.Draw(Cm.TileSet1, new Vector2(i, (int)h), hexaDraw, Color.Black * 0.95f);
            }
            h += hexaDraw.Height;
         }
         if (fftStack == null) return;

         // Eases toward the bass band times a factor, closing 1/64 of the gap per frame. With
         // fftStack[0] at 500 and no boost the target is 3, so a speed of 1.0 becomes 1.03125.
         hexaSpeed += ((fftStack[0] * (Player.Speed2X ? 0.01f : 0.006f)) - hexaSpeed) / 64f;
         hexOffset += hexaSpeed;
         // The layer repeats every tile height, so wrapping at that point is seamless.
         if (hexOffset > hexaDraw.Height) hexOffset = 0;

         for (int i = 0; i < lines.Length; i++)
         {
            lines[i].Draw(sb, color);
         }

         // Bands 1 to 5 scale the same ring, so fftStack needs at least six values.
         sb.Draw(Cm.TileSet1, fftPos, drawCenterRect, color, 0, fftOrigin, fftStack[1] * 0.002f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, fftPos, drawCenterRect, color, 0, fftOrigin, fftStack[2] * 0.002f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, fftPos, drawCenterRect, color, 0, fftOrigin, fftStack[3] * 0.002f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, fftPos, drawCenterRect, color, 0, fftOrigin, fftStack[4] * 0.002f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, fftPos, drawCenterRect, color, 0, fftOrigin, fftStack[5] * 0.002f, SpriteEffects.None, 0);
         sb.Draw(Cm.TileSet1, fftPos, bassRect, Color.Red * GMath.CalcPercentageF(GMath.GetSumRGBColor(color), 0x1FE, 1), Enemy.InvertMove ? bassAngle : -bassAngle, fftOrigin, fftStack[0] * 0.002f, SpriteEffects.None, 0);
      }

   }
}
