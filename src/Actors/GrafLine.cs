/*
 * A light ray fanning from a shared top-centre point toward a point below the screen. Its end
 * swings sideways and its opacity follows the value given to Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StormsSoundMind.Code.Actors
{
   internal class GrafLine
   {
      #region [Declarations]

      /// <summary>
      /// Static, so setting StartLine moves the origin of every ray.
      /// </summary>
      private static Vector2 startLine;
      private Vector2 endLine;
      private float Size, angle, speed, alpha, phase;

      #endregion

      static GrafLine()
      {
         startLine = new Vector2(400, -4);
      }
      public GrafLine()
      {
         endLine = new Vector2(GMath.Rand(800), 620);
         Create();
         Size = GMath.RandF() + 1.2f;
         speed = GMath.Rand(30, 150);
      }

      /// <summary>
      /// Recomputes the angle. It must follow any change to the end point, since the EndLine setter
      /// leaves the angle unchanged.
      /// </summary>
      public void Create()
      {
         Vector2 tmp = endLine - startLine;
         angle = (float)Math.Atan2(tmp.Y, tmp.X);
      }

      public float LineAngle => angle;

      public Vector2 StartLine
      {
         get { return startLine; }
         set { startLine = value; }
      }

      public Vector2 EndLine
      {
         get { return endLine; }
         set { endLine = value; }
      }

      public void Update(float vel)
      {
         alpha = vel * (Game1.WasBass ? 0.02f : 0.01f);
         if (alpha > 1)
         {
            alpha = 1;
         }
         phase += vel / 320;
         // The end sweeps between -1200 and 1200. One full swing takes phase growing by twice
         // speed, so with speed 30 and vel 320 that is 60 frames.
         endLine.X = (float)Math.Sin((Math.PI * phase) / speed) * 1200;
         Create();
      }

      public void Draw(SpriteBatch sb, Color color)
      {
         sb.Draw(Cm.Light, startLine, null, color * alpha, angle, new Vector2(0, 32), 1, SpriteEffects.None, 0);
      }
   }
}
