/*
 * Checks that damage lowers health, that health at or below zero is death, and that Reset brings
 * the player back. HealthChanged reports every health step with the attacker and the headshot
 * flag, while Died and Ressurected count the transitions.
 */
using System.Collections.Generic;
using EvriNex.Models;
using EvriNex.Player;
using Xunit;

namespace Game.Tests
{
    public class PlayerStatsTests
    {
        [Fact]
        public void DamageLowersHealthAndZeroHealthIsDeath()
        {
            var model = new MyPlayerStatsModel();
            model.HealthMax = 100;
            model.MaxArmor = 50;
            // Reset fills health and armor to their maxima, so health starts at 100, as the first
            // recorded change "100>40" shows.
            model.Reset();

            var changes = new List<string>();
            int deaths = 0, resurrections = 0;
            model.HealthChanged += (prev, current, attacker, headshot) => changes.Add(prev + ">" + current + " " + attacker + " " + headshot);
            model.Died += () => deaths++;
            model.Ressurected += () => resurrections++;

            // An armor change raises no HealthChanged, which is why the list holds only the two
            // health steps.
            model.SetArmor(10, "enemy", false);
            model.SetHealth(40, "enemy", true);
            Assert.Equal(40, model.HealthCurrent);
            Assert.False(model.IsDead);

            // A negative value is clamped: -5 becomes 0, which sets IsDead, raises Died once and
            // keeps the last attacker in AttackerId.
            model.SetHealth(-5, "enemy", false);
            Assert.Equal(0, model.HealthCurrent);
            Assert.True(model.IsDead);
            Assert.Equal("enemy", model.AttackerId);
            Assert.Equal(new[] { "100>40 enemy True", "40>0 enemy False" }, changes);
            Assert.Equal(1, deaths);

            // Reset after death restores health to 100 and armor to 50, and raises Ressurected
            // once.
            model.Reset();
            Assert.False(model.IsDead);
            Assert.Equal(100, model.HealthCurrent);
            Assert.Equal(50, model.ArmorCurrent);
            Assert.Equal(1, resurrections);
        }
    }
}
