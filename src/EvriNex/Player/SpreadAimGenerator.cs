/*
 * Produces a spread coefficient that grows with each shot and decays linearly back to zero through
 * a DOTween tween, pushing every value to the HUD broadcaster for the player's weapon. SetArtikul
 * must be called before SpreadShoot or SpreadReload, because it stores the item data and the
 * normalising time window. Each shot backdates the series start by the current coefficient, so
 * rapid shots accumulate spread. When the decay tween completes, the series ends and the next shot
 * starts fresh.
 */
namespace EvriNex.Player
{
    using System;
    using DG.Tweening;

    internal sealed class SpreadAimGenerator : IDisposable
    {
        private Content.ArtikulsEntries _artikulData;

        /// <summary>
        /// Current spread coefficient; it is read by SpreadShoot and written by the tween setter.
        /// </summary>
        private float _scaleCoeff;

        /// <summary>
        /// Time window that normalises spread: cooldown times reload_shots, plus reload_time for
        /// single-shot reloads, or 1 when that is not positive.
        /// </summary>
        private float _fireRate;

        private bool _isPlayer;

        private float _timeSpread;

        private float _nextFireTime;

        /// <summary>
        /// A value of -1 or less means no spread series is running, so the next shot starts at the
        /// current time.
        /// </summary>
        private float _spreadStartTime = -1;

        private Tween _reductionSpreadCoeffTween;

        private GameEngineHudBroadcaster hudBroadcaster_;

        public SpreadAimGenerator()
        {
        }

        public void Dispose()
        {
            this.KillTweens();
            this._reductionSpreadCoeffTween = null;
        }

        public void SetArtikul(Content.ArtikulsEntries artikulData, bool isPlayer)
        {
            if (this.hudBroadcaster_ == null)
                SingletonManager.TryGet<GameEngineHudBroadcaster>(out this.hudBroadcaster_);

            this._isPlayer = isPlayer;
            this._artikulData = artikulData;
            this._fireRate = this._artikulData.cooldown * this._artikulData.reload_shots;
            if (this._artikulData.reload_shots == 1)
            {
                this._fireRate += this._artikulData.reload_time;
            }

            this._fireRate = this._fireRate <= 0 ? 1 : this._fireRate;
            this.FullResetSpread();
        }

        public float SpreadShoot()
        {
            var time = UnityEngine.Time.time;
            if (this._spreadStartTime <= -1)
            {
                this._spreadStartTime = time;
            }
            else
            {
                // Backdating keeps the remaining spread. With cooldown 0.5 and reload_shots 4, the
                // window is 2. The first shot at t=10 gives 0.25, decaying over 1.25 seconds. A
                // second shot at 10.5 finds 0.15, so the start becomes 10.2 and the new
                // coefficient is 0.8/2 = 0.4.
                this._spreadStartTime = time - this._scaleCoeff * this._fireRate;
            }

            var nextFireTime = time + this._artikulData.cooldown;
            if (this._artikulData.reload_shots == 1)
            {
                Log.Info($"[SpreadAimGenerator::SpreadShoot] Is reload shots");
                nextFireTime += this._artikulData.reload_time;
            }

            this._nextFireTime = nextFireTime;
            this._timeSpread = this._nextFireTime - this._spreadStartTime;
            var va = this._timeSpread / this._fireRate;
            this.SetSpreadAimCoeff(va);
            // Decay lasts 2.5 times the spread interval, so the coefficient outlives the next
            // shot's cooldown.
            this.StartReductionAimSpread(this._timeSpread * 2.5f);
            return this._scaleCoeff;
        }

        public void SpreadReload()
        {
            // A reload keeps the current coefficient and only decays it over reload_time.
            this._spreadStartTime = UnityEngine.Time.time;
            this._nextFireTime = this._spreadStartTime + this._artikulData.reload_time;
            this._timeSpread = this._artikulData.reload_time;
            this.StartReductionAimSpread(this._timeSpread);
        }

        public void FullResetSpread()
        {
            Log.Info($"[SpreadAimGenerator::FullResetSpread] Full reset spread");
            this.ResetSpread();
            this.SetSpreadAimCoeff(0);
        }

        private void ResetSpread()
        {
            Log.Info($"[SpreadAimGenerator::ResetSpread] Reset spread");
            this.KillTweens();
            this._spreadStartTime = -1;
        }

        private void SetSpreadAimCoeff(float coeff)
        {
            this._scaleCoeff = coeff;
            // Only the player's generator reaches the HUD, but the coefficient is stored for every
            // caller.
            if (this.hudBroadcaster_ != null && this._isPlayer)
                this.hudBroadcaster_.SetSpreadAimCoeff(this._scaleCoeff);
        }

        private void StartReductionAimSpread(float timeSpread)
        {
            Log.Info($"[SpreadAimGenerator::StartReductionAimSpread] Start reduction spread with time: {timeSpread}");
            this.KillTweens();
            // With no spread there is no tween, and the series start is left unchanged.
            if (this._scaleCoeff <= 0)
                return;

            this._reductionSpreadCoeffTween = DOTween.To(
                setter: v => this._scaleCoeff = v,
                startValue: this._scaleCoeff,
                endValue: 0f,
                duration: timeSpread
            )
            .SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                this.SetSpreadAimCoeff(this._scaleCoeff);
            })
            .OnComplete(this.ResetSpread);
        }

        public void KillTweens()
        {
            // Any running decay is stopped before a new one starts, so only one tween writes the
            // coefficient.
            if (this._reductionSpreadCoeffTween != null)
            {
                this._reductionSpreadCoeffTween.Kill();
            }
        }
    }
}
