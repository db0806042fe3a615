/*
 * Runs the 800 by 600 game loop: a menu until P is pressed, then the game scene, with Escape
 * closing the window in both states. Static state shared with other code drives two effects.
 * BoomSize eases back to 100 every update and scales the drawn scene. A horizontal wave line has a
 * Y that eases toward a goal, and Invert flips that goal between below and above the screen. Each
 * game frame, the scene and its HUD are rendered into two off-screen targets and then composited:
 * the scene is flipped vertically everywhere and drawn upright above the wave line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StormsSoundMind.Code.Actors;

namespace StormsSoundMind.Code
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Source strip in TileSet1 drawn as the 64-pixel-tall cyan wave line.
        /// </summary>
        static Rectangle waveJumpRect = new Rectangle(0, 33, 1, 64);
        static float waveJumpY = 600;
        static float waveJumpGoal = 700;
        /// <summary>
        /// Updates left before Invert may flip again; it counts down once per game update.
        /// </summary>
        static float waveWait = 60;

        public static bool WasBass
        {
            // BoomSize rests at 100, so this is true only while it sits at least 4.1 above rest;
            // starting from 110 the gap shrinks by 31/32 per update, so this stays true through 28
            // updates and turns false on the 29th.
            get { return BoomSize >= 104.1f; }
        }

        public static float WaveJumpY
        {
            get { return waveJumpY; }
        }

        public static bool IsInvert { get; private set; }

        public static void Reset()
        {
            waveJumpY = 600;
            waveJumpGoal = 700;
            IsInvert = false;
            waveWait = 60;
        }

        /// <summary>
        /// Flips only after waveWait reaches 0 and once the line has crossed its current edge (Y
        /// above 600 going down, below -16 going up). It then sets the opposite goal and a
        /// 170-update lockout and returns true; otherwise it changes nothing and returns false.
        /// </summary>
        public static bool Invert()
        {
            if (waveWait > 0)
                return false;

            if (IsInvert)
            {
                if (waveJumpY < -16)
                {
                    waveJumpGoal = 700;
                    IsInvert = false;
                    waveWait = 170;
                    return true;
                }
            }
            else
            {
                if (waveJumpY > 600)
                {
                    waveJumpGoal = -164;
                    IsInvert = true;
                    waveWait = 170;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The public setter lets other code raise it; Update pulls it back toward 100 by 1/32 of
        /// the gap, and Draw scales the scene by BoomSize * 0.01.
        /// </summary>
        public static float BoomSize { get; set; }

        GraphicsDeviceManager g;
        SpriteBatch sb;

        GameScene gameScene;
        MainScene mainScene;

        RenderTarget2D BackgroundRender;
        RenderTarget2D BackgroundHudRender;

        public Game1()
        {
            g = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = 800,
                PreferredBackBufferHeight = 600,
                IsFullScreen = false,
                SynchronizeWithVerticalRetrace = true,
            };

            Content.RootDirectory = "Content";
            Window.Title = "Sound Storm";
        }

        /// <summary>
        /// False shows the menu; pressing P sets it and loads the game scene, and nothing here sets
        /// it back.
        /// </summary>
        bool runGame;
        protected override void Initialize()
        {
            base.Initialize();
            IsMouseVisible = true;

            // 100 gives a draw scale of exactly 1.
            BoomSize = 100;
        }

        protected override void LoadContent()
        {
            sb = new SpriteBatch(GraphicsDevice);

            Cm.LoadContent(Content, GraphicsDevice);

            // Both targets match the 800 by 600 back buffer and start cleared to black.
            BackgroundRender = new RenderTarget2D(GraphicsDevice, 800, 600, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.DiscardContents);
            GraphicsDevice.SetRenderTarget(BackgroundRender);
            GraphicsDevice.Clear(Color.Black);
            GraphicsDevice.SetRenderTarget(null);

            BackgroundHudRender = new RenderTarget2D(GraphicsDevice, 800, 600, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.DiscardContents);
            GraphicsDevice.SetRenderTarget(BackgroundHudRender);
            GraphicsDevice.Clear(Color.Black);
            GraphicsDevice.SetRenderTarget(null);

            gameScene = new GameScene();
            mainScene = new MainScene();
        }

        protected override void UnloadContent()
        {
            gameScene.Unload();
            Cm.Unload();
        }

        protected override void Update(GameTime gameTime)
        {
            // Input is sampled before anything else so the Escape check and the scene read this
            // frame's edges.
            GInput.Input.Update();
            if (GInput.Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.Escape))
            {
                Exit();
            }

            if (runGame)
            {
                // Decays toward 100 by 1/32 of the gap, e.g. 108 becomes 107.75.
                BoomSize += (100 - BoomSize) / 32;
                if (waveWait > 0)
                    waveWait--;

                gameScene.Update();

                // Moves 1/16 of the remaining distance per update; from 600 toward 700 the first
                // step lands at 606.25, so the line nears its goal without reaching it but passes
                // the 600 and -16 thresholds Invert checks.
                waveJumpY += (waveJumpGoal - waveJumpY) / 16;
            }
            else
            {
                if (GInput.Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.P))
                {
                    runGame = true;
                    gameScene.Load();
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            if (runGame)
            {
                // This clear hits the back buffer, since the render target is set only on the next
                // line.
                GraphicsDevice.Clear(Color.Black);
                GraphicsDevice.SetRenderTarget(BackgroundRender);
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise);
                gameScene.Draw(sb);
                sb.End();

                GraphicsDevice.SetRenderTarget(BackgroundHudRender);
                // The HUD target is cleared to transparent so only HUD pixels cover the scene when
                // composited.
                GraphicsDevice.Clear(Color.Transparent);
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise);
                gameScene.DrawHud(sb);
                sb.End();

                GraphicsDevice.SetRenderTarget(null);
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null);

                var pos = new Vector2(400, 300);
                // Speed2X shakes the composite by adding GMath.Rand(-2, 3) to each axis.
                if (Actors.Player.Speed2X)
                {
                    pos.X += GMath.Rand(-2, 3);
                    pos.Y += GMath.Rand(-2, 3);
                }

                // Origin (400,300) at position (400,300) makes the BoomSize scale zoom around the
                // screen centre; below the wave line the scene shows flipped.
                sb.Draw(BackgroundRender, pos, null, Color.White, 0, new Vector2(400, 300), BoomSize * 0.01f, SpriteEffects.FlipVertically, 0);
                gameScene.DrawVerticalHud(sb);

                // hh is the bottom of the wave strip; the screen above it is blacked out and
                // redrawn upright from the top hh rows of both targets, capped at 600. When
                // waveJumpY is -32 or less, nothing upright is drawn.
                float hh = waveJumpY + 32;
                if (hh > 0)
                {
                    sb.Draw(Cm.Pixel, new Rectangle(0, 0, 800, (int)hh), Color.Black);
                    sb.Draw(BackgroundRender, pos, new Rectangle(0, 0, 800, hh > 600 ? 600 : (int)hh), Color.White, 0, new Vector2(400, 300), BoomSize * 0.01f, SpriteEffects.None, 0);
                    sb.Draw(BackgroundHudRender, pos, new Rectangle(0, 0, 800, hh > 600 ? 600 : (int)hh), Color.White, 0, new Vector2(400, 300), BoomSize * 0.01f, SpriteEffects.None, 0);
                }

                sb.Draw(Cm.TileSet1, new Rectangle(0, (int)waveJumpY, 800, 64), waveJumpRect, Color.Cyan);

                gameScene.DrawGlobalHud(sb);
                sb.End();
            }
            else
            {
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise);
                mainScene.Draw(sb);
                sb.End();
            }

            base.Draw(gameTime);
        }
    }
}
