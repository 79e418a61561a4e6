/*
 * Checks how long particle effects live. Both one-shot types survive 0.5 s of updates and run out
 * after 1.1 s. A fountain and a trail built with a last argument of 0 survive 100 s of frames
 * without being marked for destruction. The same fountain built with a last argument of 1 is
 * marked once its updates pass one second.
 */
using System;
using FarmFury;
using Microsoft.Xna.Framework;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// Lifetimes of the particle effects, which EffectManager drops once a one-shot's duration is
    /// below zero or a persistent effect is marked for destruction.
    /// </summary>
    public class EffectsTests
    {
        [Theory]
        [InlineData(OneShotEffects.FireWork)]
        [InlineData(OneShotEffects.FireWork3D)]
        public void OneShotEndsWhenItsDurationRunsOut(OneShotEffects type)
        {
            // The two updates below add up to 1.1 s, so the checks bracket the moment the duration
            // runs out between 0.5 s and 1.1 s.
            OneShotParticleEffect effect = new OneShotParticleEffect(null, 100, Color.Red, new Vector2(10, 10), 1f, 100f, 1f, null, new Random(1), 0f, MathHelper.TwoPi, type);
            effect.Update(0.5f);
            Assert.True(effect.effectDuration >= 0);
            effect.Update(0.6f);
            Assert.True(effect.effectDuration < 0);
        }

        [Fact]
        public void FountainAndTrailWithLifeZeroLastUntilDestroyed()
        {
            PersistentParticleEffect fountain = new PersistentParticleEffect(null, 200, Color.Red, Vector2.Zero, 1f, 50f, 2f, null, new Random(1), -MathHelper.PiOver2, MathHelper.PiOver4, PersistentEffects.ParticleFountain, 0f);
            GameObject gore = new GameObject();
            TrailParticleEffect trail = new TrailParticleEffect(gore, null, 8, Color.Red, Vector2.Zero, 0.4f, 30f, 1f, null, new Random(1), 0f, MathHelper.TwoPi, PersistentEffects.ParticleFountain, 0f);
            // 6000 frames at 1/60 s is 100 s of game time, and the check runs every frame, so a
            // mark set on any single frame fails the test.
            for (int i = 0; i < 6000; ++i)
            {
                // i % 300 sweeps the followed object's X from 0 to 299 and then back to 0, so the
                // trail keeps following a moving object.
                gore.Position = new Vector2(i % 300, 100);
                fountain.Update(1 / 60f);
                trail.Update(1 / 60f);
                Assert.False(fountain.toDestroy || trail.toDestroy);
            }

            // Same fountain but with a last argument of 1. After 0.5 s it is still alive, and
            // after 1.1 s in total it is marked.
            PersistentParticleEffect timed = new PersistentParticleEffect(null, 10, Color.Red, Vector2.Zero, 1f, 50f, 2f, null, new Random(1), 0f, 1f, PersistentEffects.ParticleFountain, 1f);
            timed.Update(0.5f);
            Assert.False(timed.toDestroy);
            timed.Update(0.6f);
            Assert.True(timed.toDestroy);
        }
    }
}
