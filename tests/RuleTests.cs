/*
 * Tests the game rules in isolation: a SectorPower's cooldown and reload, the thresholds and
 * cooldown of Game1.Invert, when a Laser beam hits, and how Enemy.AllJump switches enemy movement.
 * The tests set static fields of Game1 and Enemy by reflection, so each sets the state it needs
 * first, since an earlier test may have left those fields changed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StormsSoundMind.Code;
using StormsSoundMind.Code.Actors;
using Xunit;
using static StormsSoundMind.Tests.Helpers;

namespace StormsSoundMind.Tests
{
    /// <summary>The rules that play rests on.</summary>
    public class RuleTests
    {
        [Fact]
        public void SectorPower_StartsInCooldown_IsReadyOncePowerIsDrained_PushReloadsIt()
        {
            var sector = new SectorPower(300f, 40f, 2.5f);
            for (int i = 0; i < 9; i++)
            {
                // Not ready after any of the first nine updates of 1.5.
                Assert.False(sector.Ready);
                sector.Update(1.5f);
            }
            Assert.False(sector.Ready);
            sector.Update(1.5f);
            // The tenth update makes it ready.
            Assert.True(sector.Ready);

            sector.Push();
            // Push puts it back into cooldown.
            Assert.False(sector.Ready);
        }

        [Fact]
        public void Invert_FlipsOnlyPastTheThresholdsAndAfterTheCooldown()
        {
            Game1.Reset();
            Set(typeof(Game1), "waveJumpY", 601f);
            // Straight after Reset, 601 doesn't flip: the cooldown hasn't run out.
            Assert.False(Game1.Invert());

            Set(typeof(Game1), "waveWait", 0f);
            Set(typeof(Game1), "waveJumpY", 600f);
            // 600 is not past the upper threshold; 601 is.
            Assert.False(Game1.Invert());
            Set(typeof(Game1), "waveJumpY", 601f);
            Assert.True(Game1.Invert());
            Assert.True(Game1.IsInvert);
            // A flip restarts the cooldown, so an immediate second call does nothing.
            Assert.False(Game1.Invert());

            Set(typeof(Game1), "waveWait", 0f);
            Set(typeof(Game1), "waveJumpY", -16f);
            // The way back needs -17; -16 is not enough.
            Assert.False(Game1.Invert());
            Set(typeof(Game1), "waveJumpY", -17f);
            Assert.True(Game1.Invert());
            Assert.False(Game1.IsInvert);
        }

        [Fact]
        public void Laser_HitsWithinItsDrawnBeamOnlyWhileTheBeamIsActive()
        {
            var laser = new Laser();
            laser.Create();
            LaserData beam = Get<List<LaserData>>(laser, "laserData")[0];
            // Inside the right half of the drawn beam, and just right of it.
            var inside = new Rectangle((int)beam.X + 2, 300, 19, 19);
            var beside = new Rectangle((int)beam.X + 16, 300, 19, 19);

            var hits = new List<bool>();
            for (int frame = 0; frame < 100; frame++)
            {
                hits.Add(laser.CollisionAny(inside));
                // The rectangle beside the beam must never hit in any of the 100 frames.
                Assert.False(laser.CollisionAny(beside));
                laser.Update();
            }

            // 60 frames of warning, then about 20 at power 2 down to 1, then the beam narrows around
            // its X until it no longer reaches the player.
            Assert.DoesNotContain(true, hits.GetRange(0, 60));
            Assert.DoesNotContain(false, hits.GetRange(60, 36));
            Assert.DoesNotContain(true, hits.GetRange(96, 4));
        }

        [Fact]
        public void AllJump_TogglesBetweenSidewaysOnlyAndFallingMovement()
        {
            Game1.BoomSize = 100;
            // AllJump toggles a static flag, so it is first brought back to false in case an
            // earlier test left it true.
            if (Enemy.InvertMove)
                Enemy.AllJump();
            var enemy = new Enemy(Color.Green, 9f);

            Enemy.AllJump();
            float y = enemy.Pos.Y;
            enemy.Update(true);
            // After one AllJump the enemy moves only sideways: Y stays put.
            Assert.Equal(y, enemy.Pos.Y);

            Enemy.AllJump();
            enemy.Update(true);
            // A second AllJump restores falling, here by 2 pixels in one update.
            Assert.Equal(y + 2f, enemy.Pos.Y);
        }
    }
}
