/*
 * Runs a timed aim-reduction phase for the selected item and reports each change through the
 * constructor's callback as (state, progress fraction, seconds left in the current direction).
 * UpdateSelectedItem must come first: it picks the duration and the release factor, decides
 * whether the feature is active, then resets. SetState switches between attacking and released. A
 * reversal partway through continues from the progress already made instead of restarting.
 * CheckNeedReset and IsComplete read the stored start and completion times to restart a finished
 * cycle.
 */
namespace EvriNex.Combat
{
    using System;
    using UnityEngine;

    public sealed class ReductionAimController : IDisposable
    {
        /// <summary>
        /// Invoked directly by Reset, including from the constructor, so it must not be null.
        /// </summary>
        private Action<bool, float, float> _reductionAimStateChanged;
        private bool _currentState;
        private float _timeReductionStart;
        private float _timeReductionComplete;
        private Content.ArtikulsEntries _selectedArtikulData;
        private float _duration;
        private bool _isActive;
        private float _durationCoeff;

        public ReductionAimController(Action<bool, float, float> reductionAimStateChanged)
        {
            this._reductionAimStateChanged = reductionAimStateChanged;
            this.Reset();
        }

        public void Dispose()
        {
        }

        public void UpdateSelectedItem(Content.ArtikulsEntries artikulData)
        {
            this._selectedArtikulData = artikulData;
            // A non-positive reduction_aim_cooldown selects reduction_aim_time; otherwise the
            // item's cooldown is the duration.
            this._duration = this._selectedArtikulData.reduction_aim_cooldown <= 0 ? this._selectedArtikulData.reduction_aim_time : this._selectedArtikulData.cooldown;

            if (this._selectedArtikulData.reduction_aim_cooldown_back > 0)
            {
                // Rescales the release direction: with duration 2 and reduction_aim_cooldown_back
                // 1, the coefficient is 0.5.
                this._durationCoeff = this._selectedArtikulData.reduction_aim_cooldown_back / this._duration;
            }
            else
            {
                this._durationCoeff = 1f;
            }

            // A zero duration leaves the controller inactive, so SetState and CheckNeedReset do
            // nothing and IsComplete reports true.
            this._isActive = this._duration > 0;
            this.Reset();
        }

        public void Reset()
        {
            this._currentState = false;
            this._timeReductionStart = 0f;
            this._timeReductionComplete = 0f;
            this._reductionAimStateChanged(this._currentState, 0f, 0f);
        }

        public void SetState(bool isAttacking)
        {
            if (!this._isActive || this._currentState == isAttacking)
                return;

            if(SingletonManager.TryGet<Player.CombatInteraction>(out var combatInteraction) && combatInteraction.IsSniperOnlyWithoutZooming())
                return;

            this._currentState = isAttacking;
            // Elapsed time is converted into the new direction's time base and clamped. With
            // duration 2 and coefficient 1, attacking at t=10 after Reset clamps 10 to 2, giving
            // coeffState 0 and completion at 12. Releasing at t=11 then gives elapsed 1,
            // coeffState 0.5, start 10, completion 12 and 1 second reported.
            float curDuration = !isAttacking ? this._duration * this._durationCoeff : this._duration;
            var currentTime = Time.time;
            var startTime = currentTime - this._timeReductionStart;
            if (isAttacking)
            {
                startTime = startTime / this._durationCoeff;
            }
            else
            {
                startTime = startTime * this._durationCoeff;
            }

            startTime = Mathf.Min(curDuration, startTime);

            var coeffState = 0f;
            // A fully elapsed timer means the previous phase finished, so attacking starts from 0
            // and releasing from 1.
            if (startTime == curDuration)
            {
                coeffState = !isAttacking ? 1f : 0f;
            }
            else
            {
                coeffState = startTime / curDuration;
                coeffState = isAttacking ? 1 - coeffState : coeffState;
            }

            var realStartTime = coeffState * curDuration;
            var directionDuration = curDuration - realStartTime;
            float secondPhaseDuration;
            if (isAttacking)
            {
                this._timeReductionStart = currentTime - realStartTime;
                this._timeReductionComplete = currentTime + directionDuration;
                secondPhaseDuration = directionDuration;
            }
            else
            {
                this._timeReductionStart = currentTime - directionDuration;
                this._timeReductionComplete = currentTime + realStartTime;
                secondPhaseDuration = realStartTime;
            }

            this._reductionAimStateChanged(isAttacking, coeffState, secondPhaseDuration);
        }


        public void CheckNeedReset(bool isAttackPosible)
        {
            if (!this._isActive)
                return;

            // Only items whose reduction_aim_cooldown equals 1 restart automatically.
            if (this._selectedArtikulData.reduction_aim_cooldown != 1)
                return;

            var isComplete = this.IsComplete();
            if (!isComplete)
                return;

            // Reset reports a released state first; SetState(true) then starts a fresh cycle at
            // once when an attack is possible.
            this.Reset();
            if (isAttackPosible)
            {
                this.SetState(true);
            }
        }

        public bool IsComplete()
        {
            if (!this._isActive)
                return true;

            // Only an attacking phase can complete, and a zero completion time means no phase has
            // started since Reset.
            var isComplete = this._currentState && this._timeReductionComplete > 0 && Time.time > this._timeReductionComplete;
            return isComplete;
        }
    }
}
