/*
 * Checks UnityTimer against frames of the player loop. A one-shot timer fires once after its
 * delay. A repeating timer tied to the registered UnityEvent ticks until SingletonManager.Reset
 * stops it.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityStandIn;
using Xunit;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class UnityTimerTests : IDisposable
    {
        public UnityTimerTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void TimerFiresOnceAfterItsDelay()
        {
            int fired = 0;
            // The single-argument timer needs no Start call; it first fires on the 31st frame and
            // never again.
            new UnityTimer(0.5f).Completeted += () => fired++;
            PlayerLoop.Frames(30);
            Assert.Equal(0, fired);
            PlayerLoop.Frame();
            Assert.Equal(1, fired);
            PlayerLoop.Frames(60);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void SharedRepeatingTimerTicksUntilTheStateIsReset()
        {
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            int fired = 0;
            // repeat restarts the timer after every tick; it only runs once the UnityEvent alias
            // is registered and Init has run.
            var timer = new UnityTimer(0.25f, false, true) { repeat = true };
            timer.Completeted += () => fired++;
            timer.Start();
            PlayerLoop.Frames(61);
            // 61 frames give four ticks of a quarter second, twice the rate of the half-second
            // timer that needed 31 frames.
            Assert.Equal(4, fired);

            // Reset stops the timer, so sixty more frames add no ticks.
            SingletonManager.Reset();
            PlayerLoop.Frames(60);
            Assert.Equal(4, fired);
        }
    }
}
