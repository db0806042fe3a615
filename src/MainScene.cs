/*
 * Loads the spectrum configuration once at construction and draws the animated title menu each
 * frame. When config.txt in the working directory cannot be loaded, it falls back to fixed values.
 * The animation state advances inside Draw, so its speed follows the draw rate: the text and logo
 * fade in, then a fan of bars starts to rotate.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpectrBoomBass;

namespace StormsSoundMind.Code
{
    class MainScene
    {
        bool errorLoadConfig = false;
        string menu = "\nV 1.5\n\n[p] - Play\n[Escape] - Close game\n\n  -control-\n[W,A,S,D] - Movement\n[e] - on/off turbo speed\n[spaces] - shot";
        float wait = 0;

        public MainScene()
        {
            ww = new float[48];

            if (!SpectrConf.LoadConfigFile(System.IO.Path.Combine(Environment.CurrentDirectory, "config.txt")))
            {
                errorLoadConfig = true;
                SpectrConf.HightSpectrsCount = 4;
                SpectrConf.HightSpectrsStep = 12;
                SpectrConf.SpectrDownSpeed = 1.5f;
                SpectrConf.TemperatureSpeed = 64;
            }

            // Set on both paths after loading, so this value holds whatever the file contained.
            SpectrConf.FFTInOne = 3;
        }

        readonly float[] ww;
        float textAlpha = 0, angle;

        public void Draw(SpriteBatch sb)
        {
            // textAlpha climbs 0.003 per draw and reaches 1 after about 334 draws; only then does
            // the bars' rotation angle start to advance.
            if (textAlpha < 1)
                textAlpha += 0.003f;
            else
                angle += 0.002f;

            // Draws a 10% black overlay instead of a clear; the menu branch in Game1 does not
            // clear either.
            sb.Draw(Cm.Pixel, new Rectangle(0, 0, 800, 700), Color.Black * 0.1f);

            // wait eases toward 180, so PI * wait / 360 approaches PI/2: Tanh levels off while Tan
            // grows, so bar widths settle but their lengths keep increasing.
            wait += (180 - wait) / 200;

            for (int i = 0; i < ww.Length; i++)
            {
                ww[i] = (float)Math.Tanh(Math.PI * wait / 360) * (12 + i * 8);
                float w = (float)Math.Tan(Math.PI * wait / 360) * (12 + i * 8);
                // Colour channel taken from bar size; for the largest bars it can exceed 255.
                int hh = (int)(ww[i] * 2f / 800f * 720f) / 2;
                sb.Draw(Cm.Pixel, new Vector2(ww[i] * 2, ww[i] * 2), null, new Color(hh, 255, 255 - hh) * 0.75f, ww[i] / 18 + angle, Vector2.Zero, new Vector2(ww[i] / 4, w), SpriteEffects.None, 0);
            }

            // Drawn twice, one pixel apart with black under white, to give the menu text a shadow.
            sb.DrawString(Cm.FTerminator, menu, new Vector2(151, 121), Color.Black * textAlpha, 0, Vector2.Zero, 1.5f, 0, 0);
            sb.DrawString(Cm.FTerminator, menu, new Vector2(150, 120), Color.White * textAlpha, 0, Vector2.Zero, 1.5f, 0, 0);

            // The logo uses twice the text alpha, so it is fully opaque by the time the text is
            // half faded in.
            sb.Draw(Cm.TileSet1, new Vector2(120, 48), new Rectangle(0, 195, 435, 105), Color.White * (textAlpha * 2));

            if (errorLoadConfig)
            {
                sb.DrawString(Cm.FTerminator, @"Failed to load configuration. Restore default. ", new Vector2(101, 571), Color.Black, 0, Vector2.Zero, 1.2f, 0, 0);
                sb.DrawString(Cm.FTerminator, @"Failed to load configuration. Restore default.", new Vector2(100, 570), Color.Yellow, 0, Vector2.Zero, 1.2f, 0, 0);
            }
        }
    }
}
