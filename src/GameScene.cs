/*
 * Runs a music-driven shooter: Load opens an audio file through SpectrManager, and each playing
 * Update reads per-band spectrum data from the live song and from an offset copy. Band jumps
 * become player shots, orange or green enemies and laser blasts, each gated by a SectorPower
 * cooldown. The events also tint a shared background colour that fades back toward black. Score, a
 * combo multiplier and a falling life pickup are tracked across Update, Draw and the HUD methods.
 * Load must run before any other member, since it creates the lists, the sectors and the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static StormsSoundMind.Code.GInput;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StormsSoundMind.Code.Actors;
using SpectrBoomBass;
using Color = Microsoft.Xna.Framework.Color;
using System.Windows.Forms;

namespace StormsSoundMind.Code
{
    class GameScene
    {
        /// <summary>
        /// Seconds passed to CreateOffsetSong; the resulting offset spectrum is the one that drives
        /// the laser.
        /// </summary>
        public const double OFFSET_SEC = 1.0;

        SpectrManager spectrManager;

        string error;

        /// <summary>
        /// Counts down once per Draw; with the starting value 1, the first Draw reaches 0 and
        /// recreates the offset song and starts playback.
        /// </summary>
        int waitStart = 1;

        /// <summary>
        /// Refreshed each playing Update. Bands 0–11 spawn shots, 22–41 orange enemies and 42–62
        /// green enemies; bands 12–21 trigger nothing.
        /// </summary>
        ISpectrParsing[] spectrData;
        /// <summary>
        /// Only bands from index 63 upward are read, and they trigger the laser.
        /// </summary>
        ISpectrParsing[] spectrDataOffset;

        Player player;

        /// <summary>
        /// Frames left before Space can fire again; set to 5 after each manual shot.
        /// </summary>
        int PlayerReload;
        /// <summary>
        /// Charge for manual shots, built up from the spectrum sum. Growth stops once it reaches
        /// 12, though the last step can overshoot. Firing needs more than 4 and halves it: a charge
        /// of 10 fires a shot of strength 10 and leaves 5.
        /// </summary>
        float powerShot;

        Rectangle newHpRectDraw = new Rectangle(96, 138, 32, 32);
        /// <summary>
        /// Life pickup state. Values above 0 count down while Temperature exceeds 150. At 0 an X is
        /// chosen and the value becomes -1. Any value of -1 or below means the pickup is falling,
        /// and it keeps decrementing during the fall, which is why checks use &lt;= -1.
        /// </summary>
        int hpTimer = 3000;

        List<Enemy> enemys;
        List<Boom> boom;
        List<PlayerShot> playerShot;

        Background bg;
        Color bgColor;

        SectorPower[] sector;
        Laser laser;

        /// <summary>
        /// Alpha and scale of the death explosion drawn in Draw; alpha 0 hides it.
        /// </summary>
        float exploSize;
        float exploAlpha;

        Vector2 newHpPos;

        /// <summary>
        /// Displayed score that eases toward score in the HUD.
        /// </summary>
        int drawScore;
        int score;

        int multiplier;
        /// <summary>
        /// Frames left in the combo window. It drops by one each playing Update and is zeroed by
        /// DamagePlayer.
        /// </summary>
        int multiplierTime;

        Vector2 multiplierPos;

        private void AddScore( int value )
        {
            if( multiplierTime > 0 ) {
                score += value * multiplier;
                // Each hit inside the combo window raises the multiplier by one and extends the
                // window to 120 frames plus the new multiplier. Example: multiplier 3 becomes 4, so
                // the window is 124 frames and the next hit scores value * 4.
                multiplierTime = ( multiplier += 1 ) + 120;
            }
            else {
                // No combo is running, so the hit counts once and starts a fresh 120-frame window
                // at multiplier 1.
                score += value;
                multiplier = 1;
                multiplierTime = 120;
            }
        }

        OpenFileDialog ofd;

        public void Load()
        {
            ofd = new OpenFileDialog {
                InitialDirectory = Environment.CurrentDirectory + "\\Content\\",
                Multiselect = false,
                Title = "Select audio file",
                RestoreDirectory = true,
                Filter = "Audio file|*.mp3;*.WAV;*.AIFF;*.MP2;*.MP1;*.OGG;*.flac"
            };

            error = string.Empty;

            SpectrManager.Registration("registered.user@mail.example", "YOUR_REGISTRATION_KEY");

            spectrManager = new SpectrManager();
            // If Init fails, error is set, which halts gameplay in Update and is drawn by
            // DrawGlobalHud. A later successful load clears it.
            if( !spectrManager.Init(-1, 44100) ) {
                error = "SpectrManager Init error: " + spectrManager.GetLastError;
            }

            player = new Player();

            enemys = new List<Enemy>();
            playerShot = new List<PlayerShot>();
            boom = new List<Boom>();

            bg = new Background();
            bgColor = Color.Black;

            laser = new Laser();

            // Arguments are temperature threshold, cooldown power and decay speed. Per frame a
            // sector loses Speed + Temperature/160: sector 0 loses 2.5 + 1.875 = 4.375, so its 40
            // is spent after 10 frames. Sector 1 (orange) needs 20 frames, sector 2 (green) 35 and
            // sector 3 (laser) 19. None is ready at start.
            sector = new SectorPower[] {
                new SectorPower(300f, 40f, 2.5f),
                new SectorPower(250f, 50f, 1f),
                new SectorPower(200f, 60f, 0.5f),
                new SectorPower(80f, 20f, 0.6f)
            };

            LoadNewSong();
        }

        /// <summary>
        /// Pauses playback while the file dialog is open. On cancel it resumes only if the song was
        /// playing. On a successful load it restarts the game; on a failed load the old song stays
        /// stopped and the error is set.
        /// </summary>
        void LoadNewSong()
        {
            bool wasPlaying = false;
            if( spectrManager.IsPlay ) {
                wasPlaying = true;
                spectrManager.Pause();
            }

            if( ofd.ShowDialog() == DialogResult.OK ) {
                spectrManager.Stop();

                if( spectrManager.LoadSong(ofd.FileName, null, 0, 0, false ) ) {
                    spectrManager.CreateOffsetSong( OFFSET_SEC );

                    spectrManager.Play();

                    Reset();
                    error = string.Empty;

                    ofd.InitialDirectory = System.IO.Path.GetDirectoryName(ofd.FileName);
                }
                else {
                    error = "SpectrManager Load song error: " + spectrManager.GetLastError;
                }
            }
            else if( wasPlaying ) {
                spectrManager.Play();
            }
        }

        void Reset()
        {
            hpTimer = 3000;

            // Parks the pickup above the visible area until hpTimer next reaches 0.
            newHpPos = new Vector2(0, -64);
            multiplierPos = Vector2.Zero;

            player.Lives = 15;
            // While GodTime is nonzero, DamagePlayer takes no life.
            player.GodTime = 120;

            playerShot.Clear();
            boom.Clear();
            player.Reset();
            enemys.Clear();

            bgColor = Color.Black;

            score = 0;
            multiplier = 0;
            multiplierTime = 0;

            Game1.Reset();

            exploSize = 1f;
            exploAlpha = 0f;
        }

        public void Unload()
        {
            if( spectrManager != null ) {
                spectrManager.UnloadBass();
            }
        }

        /// <summary>
        /// P toggles pause. If the track has ended, P resets first, and because nothing is playing
        /// afterward, the same press restarts play when lives remain.
        /// </summary>
        public void Update()
        {
            if( Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.P) ) {
                if( spectrManager.TrackIsEnd ) {
                    Reset();
                }

                if( spectrManager.IsPlay ) {
                    spectrManager.Pause();
                }
                else if( player.Lives > 0 ) {
                    spectrManager.Play();
                }
            }

            // While paused, stopped or dead, only restart (R, after game over) and song loading
            // (L) are handled; nothing advances.
            if( !spectrManager.IsPlay ) {
                if( player.Lives == 0 && Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.R ) ) {
                    Reset();
                    spectrManager.Play();
                }

                if( Input.KeyWasPressed(Microsoft.Xna.Framework.Input.Keys.L) ) {
                    LoadNewSong();
                }

                return;
            }

            // Once initialisation or loading has failed, gameplay stops advancing until a song
            // loads. Drawing still goes on, so DrawGlobalHud can show the error.
            if( error.Length > 0 )
                return;

            if( multiplierTime > 0 )
                multiplierTime--;

            spectrManager.UpdateSpectrum();

            spectrData = spectrManager.GetSpectrManager.GetSpectrParsingData;
            spectrDataOffset = spectrManager.GetSpectrManagerOffset.GetSpectrParsingData;

            if( spectrManager.Temperature > 150 )
                hpTimer--;

            // hpTimer can skip 0 only if it was already negative, so this branch runs once per
            // countdown.
            if( hpTimer == 0 ) {
                hpTimer = -1;
                newHpPos.X = GMath.Rand(100, 700);
            }
            else if( hpTimer <= -1 ) {
                newHpPos.Y += 1f;

                if( Game1.WasBass )
                    newHpPos.Y += 2f;

                // Leaving the bottom edge restarts a 4800-step countdown; collecting the pickup
                // gives 3600 instead.
                if( newHpPos.Y > 600 ) {
                    newHpPos.Y = -128;
                    hpTimer = 4800;
                }
                else if( player.Collision( new Rectangle((int)newHpPos.X, (int)newHpPos.Y, 32, 32) ) ) {
                    newHpPos.Y = -128;
                    hpTimer = 3600;

                    player.Lives++;
                    bgColor = Color.White;
                }
            }

            for( int i = 0; i < sector.Length; i++ ) {
                // Each sector decays by its own threshold over 160, not by the song's current
                // temperature.
                sector[i].Update( sector[i].Temperature / 160.0f );
            }

            // On frames where GMath.Rand(2) returns 0, each channel drops by 1 toward black. The
            // guards keep the byte values from wrapping below 0.
            if( GMath.Rand(2) == 0 ) {
                if( bgColor.R > 0 )
                    bgColor.R -= 1;

                if( bgColor.G > 0 )
                    bgColor.G -= 1;

                if( bgColor.B > 0 )
                    bgColor.B -= 1;
            }


            //  расчет спектра
            for( int i = 0; i < spectrData.Length; i++ ) {
                // A band acts only when it jumped and its HeightStatus is nonzero. Because Push
                // makes Ready false, each sector fires at most once per frame even when several
                // bands jump.
                if( spectrData[i].WasHighJump && spectrData[i].HeightStatus != 0 ) {
                    if( i < 12 ) {
                        if( sector[0].Ready ) {
                            // The sector's threshold can be crossed either by the current
                            // temperature or by the smoothed spectrum sum.
                            if( spectrManager.Temperature >= sector[0].Temperature || spectrManager.GetSmoothSumSpectr > sector[0].Temperature ) {
                                playerShot.Add( new PlayerShot(player.GetPos, 10f) );
                                sector[0].Push();

                                // Raising only below 205 caps a channel at 254, so the byte never
                                // overflows: 204 becomes 254, while 205 stays.
                                if( bgColor.R < 205 )
                                    bgColor.R += 50;

                                if( bgColor.G > 20 )
                                    bgColor.G -= 20;

                                if( bgColor.B > 20 )
                                    bgColor.B -= 20;

                                Game1.BoomSize = 105f;
                            }
                        }

                    }
                    else if( i > 21 && i < 42 ) {
                        if( sector[1].Ready ) {
                            if( spectrManager.Temperature >= sector[1].Temperature || spectrManager.GetSmoothSumSpectr > sector[1].Temperature ) {
                                // The second argument is (band value + temperature) / 24; for
                                // example, value 60 at temperature 180 gives 10.
                                enemys.Add( new Enemy(Color.Orange, ( spectrData[i].GetValue + spectrManager.Temperature ) / 24f, 1f) );
                                sector[1].Push();


                                if( bgColor.R < 205 )
                                    bgColor.R += 50;

                                if( bgColor.G < 205 )
                                    bgColor.G += 50;

                                if( bgColor.B > 20 )
                                    bgColor.B -= 20;
                            }
                        }
                    }
                    else if( i > 41 && i < 63 ) {
                        if( sector[2].Ready ) {
                            if( spectrManager.Temperature >= sector[2].Temperature || spectrManager.GetSmoothSumSpectr > sector[2].Temperature ) {
                                enemys.Add( new Enemy(Color.Green, ( spectrData[i].GetValue + spectrManager.Temperature ) / 22f, 1f) );
                                sector[2].Push();

                                if( bgColor.G < 205 )
                                    bgColor.G += 50;

                                if( bgColor.B > 20 )
                                    bgColor.B -= 20;

                                if( bgColor.R > 20 )
                                    bgColor.R -= 20;
                            }
                        }
                    }


                }
            }

            // Same gating as above, using sector 3 and the offset spectrum; Ready is part of the
            // condition, so at most one laser fires per frame.
            for( int i = 63; i < spectrDataOffset.Length; i++ ) {
                if( spectrDataOffset[i].WasHighJump && spectrDataOffset[i].HeightStatus != 0 && sector[3].Ready ) {
                    if( spectrManager.Temperature >= sector[3].Temperature || spectrManager.GetSmoothSumSpectr > sector[3].Temperature ) {
                        laser.Create();
                        sector[3].Push();

                        // Blue rises by 100 only below 150, topping out at 249.
                        if( bgColor.B < 150 )
                            bgColor.B += 100;

                        if( bgColor.R > 50 )
                            bgColor.R -= 50;

                        if( bgColor.G > 50 )
                            bgColor.G -= 50;
                    }
                }
            }


            // Player.Speed2X chooses the faster rate. A spectrum sum of 5000 adds 1.5 per frame
            // normally and 3.5 with it set.
            if( powerShot < 12f )
                powerShot += spectrManager.GetSumSpectr * ( Player.Speed2X ? 0.0007f : 0.0003f );

            if( PlayerReload > 0 ) {
                PlayerReload--;
            }
            else if( Input.KeyWasPressed( Microsoft.Xna.Framework.Input.Keys.Space ) && powerShot > 4f ) {
                playerShot.Add( new PlayerShot(player.GetPos, powerShot) );
                powerShot /= 2f;

                PlayerReload = 5;
            }

            // RemoveAt(i--) keeps the index on the element that moved into the freed slot. Shots
            // that report Tick leave a Boom 8 pixels left of their position.
            for( int i = 0; i < playerShot.Count; i++ ) {
                playerShot[i].Update();

                if( playerShot[i].Out ) {
                    playerShot.RemoveAt(i--);
                }
                else if( playerShot[i].Tick ) {
                    boom.Add( new Boom(new Vector2(playerShot[i].Pos.X - 8, playerShot[i].Pos.Y)) );
                }
            }

            // Game1.Invert() is called only when temperature exceeds 250 and enough bands sit at
            // HeightStatus 1; allJump takes its return value.
            bool allJump = spectrManager.Temperature > 250f && spectrData.Count( s => s.HeightStatus == 1 ) >= SpectrConf.HightSpectrsCount
                ? Game1.Invert() : false;
            if( allJump ) {
                Enemy.AllJump();
            }


            // The background gets the first entry of the live FFT stack here and the whole stack
            // in Draw.
            bg.Update( bgColor, spectrManager.GetSpectrManager.GetFFTStack[0] );
            player.Update( spectrManager.GetSumSpectr * 0.01f );
            laser.Update();

            // On a shot hit, the enemy and the shot are both removed, and the inner loop breaks.
            // The outer i-- then lands on the enemy that moved into slot i.
            for( int i = 0; i < enemys.Count; i++ ) {
                enemys[i].Update( allJump );

                if( enemys[i].Out ) {
                    enemys.RemoveAt(i--);
                }
                else {
                    // Dead enemies can still be on screen but no longer hurt the player.
                    if( !enemys[i].Dead && player.Collision( enemys[i].GetCollisionRect ) ) {
                        DamagePlayer();
                    }

                    for( int j = 0; j < playerShot.Count; j++ ) {
                        if( enemys[i].GetCollisionRect.Intersects( playerShot[j].GetRect ) ) {

                            for( int b = 0; b < 8; b++ )
                                boom.Add( new Boom(enemys[i].Pos) );

                            AddScore( 1 );


                            multiplierPos = enemys[i].Pos;
                            // Mirrors the label's Y inside the 600-pixel-high view when the screen
                            // is inverted.
                            if( Game1.IsInvert )
                                multiplierPos.Y = 600 - multiplierPos.Y;

                            boom.Add( new Boom(enemys[i].Pos, enemys[i].GetColor) );
                            enemys.RemoveAt(i--);
                            playerShot.RemoveAt(j--);
                            break;
                        }
                    }
                }
            }

            // laser
            if( laser.CollisionAny( player.GetRect ) ) {
                DamagePlayer();
            }

            for( int i = 0; i < boom.Count; i++ ) {
                boom[i].Update();

                if( boom[i].Out ) {
                    boom.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Always breaks the combo, even during GodTime. A life is lost only when GodTime is 0. The
        /// last life starts the explosion and stops the song, which halts Update and shows GAME
        /// OVER; otherwise the player gets 60 frames of grace.
        /// </summary>
        void DamagePlayer()
        {
            multiplierTime = 0;

            if( player.GodTime == 0 && player.Lives > 0 ) {
                if( --player.Lives <= 0 ) {
                    exploSize = 1f;
                    exploAlpha = 1f;

                    spectrManager.Stop();
                }
                else {
                    player.GodTime = 60;
                }
            }
        }

        /// <summary>
        /// Besides rendering, Draw owns the one-time start through waitStart and advances the
        /// explosion animation.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            if( waitStart > 0 && --waitStart == 0 ) {
                spectrManager.CreateOffsetSong( OFFSET_SEC );
                spectrManager.Play();
            }

            bg.Draw( sb, bgColor, spectrManager.GetSpectrManager.GetFFTStack );
            player.Draw(sb);

            for( int i = 0; i < enemys.Count; i++ )
                enemys[i].Draw(sb);


            boom.ForEach( b => b.Draw(sb) );
            playerShot.ForEach( ps => ps.Draw(sb) );
            laser.Draw(sb);

            if( exploAlpha > 0 ) {
                // The origin (29, 29) centres the 58×58 explosion sprite on the player position
                // plus 16.
                sb.Draw( Cm.TileSet1, new Vector2(player.GetPos.X + 16, player.GetPos.Y + 16), new Rectangle(0, 136, 58, 58),
                    Color.White * exploAlpha, 0, new Vector2(29, 29), exploSize, SpriteEffects.None, 0 );

                // Fading 0.005 per Draw clears the explosion after 200 frames. Size eases toward
                // 10 by 1/128 of the gap, so 1 becomes about 1.07.
                exploAlpha -= 0.005f;
                exploSize += ( 10 - exploSize ) / 128f;
            }

            // The pickup is drawn while it falls, from hpTimer -1 down. On the frame its X is chosen
            // it is still above the screen.
            if( hpTimer <= -1 ) {
                sb.Draw( Cm.TileSet1, newHpPos, newHpRectDraw, GMath.GetRandomPaletteColor );
            }
        }

        /// <summary>
        /// Draws the shot-power bar, lives and score along the bottom. The red fill's width comes
        /// from GMath.CalcPercentageF(powerShot, 12f, 170), truncated to int, over a 170-pixel
        /// frame.
        /// </summary>
        public void DrawHud(SpriteBatch sb)
        {
            //SHOT POWER
            sb.DrawString(Cm.FTerminator, "SHOT POWER", new Vector2(610, 580), Color.White);
            sb.Draw(Cm.TileSet1, new Vector2(560, 536), new Rectangle(342, 0, 170, 63), Color.White);

            float i = GMath.CalcPercentageF(powerShot, 12f, 170);

            sb.Draw(Cm.TileSet1, new Vector2(560, 536), new Rectangle(342, 63, (int)i, 63), Color.Red);
            // END SHOT POWER

            player.DrawHud(sb);

            // Integer division moves drawScore by a sixteenth of the gap per call, so a gap under
            // 16 leaves it unchanged: a score of 100 with drawScore 90 stays at 90.
            drawScore += (score - drawScore) / 16;

            sb.DrawString(Cm.FTerminator, "s:" + drawScore, new Vector2(5, 550), Color.White);
            sb.DrawString(Cm.FTerminator, "Lives:" + player.Lives, new Vector2(5, 570), player.GodTime > 0 ? Color.Red * GMath.RandF() : Color.Red);
        }

        /// <summary>
        /// Same HUD content as DrawHud, laid out along the top edge; it also advances drawScore.
        /// </summary>
        public void DrawVerticalHud(SpriteBatch sb)
        {
            player.DrawVerticalHud(sb);

            //SHOT POWER
            sb.DrawString(Cm.FTerminator, "SHOT POWER", new Vector2(610, 40), Color.White);
            sb.Draw(Cm.TileSet1, new Vector2(560, 0), new Rectangle(342, 0, 170, 63), Color.White);

            float i = GMath.CalcPercentageF(powerShot, 12f, 170);

            sb.Draw(Cm.TileSet1, new Vector2(560, 0), new Rectangle(342, 63, (int)i, 63), Color.Red);
            // END SHOT POWER

            drawScore += ( score - drawScore ) / 16;

            sb.DrawString(Cm.FTerminator, "s:" + drawScore, new Vector2(5, 5), Color.White);
            sb.DrawString(Cm.FTerminator, "Lives:" + player.Lives, new Vector2(5, 20), player.GodTime > 0 ? Color.Red * GMath.RandF() : Color.Red);
        }

        /// <summary>
        /// Each message is drawn twice, in black one pixel down and right, then in colour, to give
        /// a shadow. An error hides every other message.
        /// </summary>
        public void DrawGlobalHud( SpriteBatch sb )
        {
            if( error.Length > 0 ) {
                sb.DrawString( Cm.FTerminator, error, new Vector2(51, 201), Color.Black );
                sb.DrawString( Cm.FTerminator, error, new Vector2(50, 200), Color.Red );
            }
            else {
                if( player.Lives == 0 ) {
                    sb.DrawString( Cm.FTerminator, "GAME OVER\n\n[R] - Restart", new Vector2(371, 401), Color.Black );
                    sb.DrawString( Cm.FTerminator, "GAME OVER\n\n[R] - Restart", new Vector2(370, 400), Color.Red );
                }

                if( !spectrManager.IsPlay ) {
                    // At track end a living player with a nonzero score sees the final score;
                    // every other stopped state shows the load prompt.
                    if( spectrManager.TrackIsEnd && player.Lives > 0 && score > 0 ) {
                        sb.DrawString( Cm.FTerminator, "SCORE:" + score, new Vector2(471, 301), Color.Black );
                        sb.DrawString( Cm.FTerminator, "SCORE:" + score, new Vector2(470, 300), Color.Cyan );
                    }
                    else {
                        sb.DrawString( Cm.FTerminator, "[L] - Load song", new Vector2(271, 201), Color.Black );
                        sb.DrawString( Cm.FTerminator, "[L] - Load song", new Vector2(270, 200), Color.Cyan );
                    }
                }
                else {
                    if( multiplierTime <= 0 ) {
                        // After the combo ends, the label slides toward X = -128, closing 1/32 of
                        // the gap per frame.
                        multiplierPos.X += ( -128 - multiplierPos.X ) / 32f;
                    }

                    sb.DrawString(Cm.FTerminator, string.Format("{0}x", multiplier), multiplierPos, Color.Orange * (GMath.RandF() + 0.25f), 0, new Vector2(0, 11), GMath.CalcPercentageF( multiplier, 60, 1 ) + 1, SpriteEffects.None, 0);

                    if( Input.KeyIsPressed( Microsoft.Xna.Framework.Input.Keys.Q ) )
                        sb.DrawString(Cm.FTerminator, spectrManager.GetSongTime, new Vector2(340, 300), Color.White);
                }
            }
        }
    }

    /// <summary>
    /// Cooldown gate for one spectrum sector. Push refills Power, Update drains it, and Ready holds
    /// once it reaches 0 or below.
    /// </summary>
    class SectorPower
    {
        public float Temperature { get; private set; }
        public float Power { get; private set; }
        public float Speed { get; private set; }
        float pushPower;

        public bool Ready{
            get {
                return Power <= 0;
            }
        }

        public SectorPower( float t, float p, float s )
        {
            Temperature = t;
            Speed = s;

            Power = p;
            pushPower = p;
        }

        /// <summary>
        /// Power can go below 0 and then stays there until the next Push.
        /// </summary>
        public void Update( float temp )
        {
            if( Power > 0 )
                Power -= Speed + temp;
        }

        public void Push()
        {
            Power = pushPower;
        }
    }
}
