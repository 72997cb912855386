/*
 * Shows the local player's health and armor in an info widget and feeds low-health events to the
 * tutorial. Resubscribe binds to the player model from the player manager, draws the initial
 * values and attaches handlers for health, max health, armor, consumable use and HUD state
 * changes; calling it again first runs Dispose to detach the previous bindings. ShowHealthChange
 * redraws the bar and also compares each change with a threshold derived from a tutorial constant.
 * It sends a tutorial event when health drops into, or rises out of, that low range.
 */
namespace Game.Gui
{
    using System;
    using EvriNex.Gui;
    using EvriNex.Managers;
    using EvriNex.Models;
    using EvriNex.Player;
    using DG.Tweening;
    using Game.Tutorial;
    using UnityEngine;
    using global::Content;

    public class PlayerStatsHudProject : HeadUpDisplay
    {
        private PlayerInfoWidgetHierarchyProject healthHierarchy_;

        private MyPlayerManager myPlayerManager_;

        private PlayerStatsModel playerModel_;

        private ConsumableController _consumableController;

        /// <summary>
        /// StartHealthBarAnimation sets this field and clears it when the animation completes.
        /// </summary>
        private Sequence _healthBarSequence;

        /// <summary>
        /// The tutorial low-health percentage, stored as a fraction; _playerHealthMin is recomputed
        /// from HealthMax each time it is used, and _playerHealth keeps the last current health
        /// passed to ShowHealthChange so OnHudSwitched can read it.
        /// </summary>
        private float _playerHealthMinCoeff;
        private int _playerHealth;
        private int _playerHealthMin;

        public event Action CounterClicked;

        public PlayerStatsHudProject()
        {
            this.healthHierarchy_ = this.prefabsManager.InstantiateNGUIIn<PlayerInfoWidgetHierarchyProject>("UIPlayerInfoWidgetProject", this.nguiManager.UiRoot.PlayerInfoContainer.gameObject);
            // The widget is tied to the PlayerStats HUD state.
            this.hudStateSwitcher.Register(GameHudState.PlayerStats, this.healthHierarchy_);
        }

        public override void Resubscribe()
        {
            // A non-null model means an earlier Resubscribe attached handlers, and Dispose
            // detaches them before this call attaches new ones.
            if (this.playerModel_ != null)
            {
                this.Dispose();
            }

            // Without a player manager, health and armor binding is skipped, but the consumable
            // and state handlers below still attach.
            if (SingletonManager.TryGet(out this.myPlayerManager_))
            {
                this.playerModel_ = this.myPlayerManager_.model;
                this.healthHierarchy_.healthSlider.value = 1f;
                this.playerModel_.HealthChanged += this.ShowHealthChange;
                this.playerModel_.OnMaxHealthChanged += this.ShowMaxHealthChange;

                this.healthHierarchy_.armorSlider.value = 1f;
                this.playerModel_.ArmorChanged += this.ShowArmorChange;
                
                // The constant is capped at 100 and turned into a fraction. For example, 30 gives
                // 0.3, so a HealthMax of 200 gives a threshold of 60; 150 is capped to 1.0, which
                // makes the threshold equal to HealthMax.
                _playerHealthMinCoeff = Mathf.Min(100, ContentMap.GameConstants.TUTORIAL_USING_AID_MIN_HEALTH) / 100f;
                
                _playerHealthMin = Mathf.RoundToInt(playerModel_.HealthMax * _playerHealthMinCoeff);
                
                if (this.playerModel_ != null)
                {
                    // Passing the same value as prev and current takes the no-change branch, which
                    // shows max health in the value label and sets the max label. Neither tutorial
                    // event fires, because both crossing checks need prev and current on opposite
                    // sides of the threshold.
                    this.ShowHealthChange(this.playerModel_.HealthCurrent, this.playerModel_.HealthCurrent, null, false); 
                }
                else
                {
                    ShowHealthChange(0,0,null,false);
                }

                // Armor is drawn as zero until the model raises its first ArmorChanged.
                this.ShowArmorChange(0, 0, null, false);
            }

            if (SingletonManager.TryGet(out _consumableController))
            {
                _consumableController.OnConsumableUsed += OnConsumableUsed;
            }

            // This handler is attached on every call and removed in Dispose.
            this.hudStateSwitcher.Changed += OnHudSwitched;
        }

        private void OnHudSwitched()
        {
            if (hudStateSwitcher.SelectedType.Contains(GameHudState.PlayerStats | GameHudState.Radar | GameHudState.GameTimer | GameHudState.PlayerStatisticsProject))
            {
                TutorialController tutorialController;
                SingletonManager.Get(out tutorialController);
                // If the tutorial's previous step was the aid-kit step, the low-health event is
                // sent again when the stored health is still above 0 and at or below the
                // threshold, even if the crossing itself happened earlier.
                if (tutorialController.PrevStep != null && tutorialController.PrevStep is TutorialStepUseAid)
                {
                    _playerHealthMin = Mathf.RoundToInt(playerModel_.HealthMax * _playerHealthMinCoeff);
                    if (_playerHealth <= _playerHealthMin && _playerHealth > 0)
                    {
                        TutorialController.ProcessEvent(TutorialEventType.BattlePlayerMinHealthAchieved);
                    }
                }
            }
        }

        private void ShowArmorChange(int prev, int current, string persId, bool isHeadshot)
        {
            if (this.healthHierarchy_ != null)
            {
                this.healthHierarchy_.armorLabel.text = current.ToString();
                // The slider shows armor as a fraction of MaxArmor; for example, 30 of 100 gives
                // 0.3.
                float value = (float)current / this.playerModel_.MaxArmor;
                this.healthHierarchy_.armorSlider.value = value;
                this.healthHierarchy_.armorValueMaxLabel.text = GetMaxValueText(this.playerModel_.MaxArmor);
                this.healthHierarchy_.armorValueLabel.text = current.ToString();
            }
        }

        private void ShowMaxHealthChange(int maxHealth)
        {
            // Only the max label changes here; the slider fraction is updated on the next health
            // change.
            this.healthHierarchy_.healtValueMaxLabel.text = GetMaxValueText(maxHealth);
        }

        private void ShowHealthChange(int prev, int current, string persId, bool isHeadshot)
        {
            if (this.healthHierarchy_ != null)
            {
                var change = current - prev;
                float value = (float)current / this.playerModel_.HealthMax;
                
                this.healthHierarchy_.healthLabel.text = current.ToString();
           
                // A real change writes current health to the value label; an unchanged value, as
                // in the initial refresh from Resubscribe, writes HealthMax to both labels
                // instead.
                if (change != 0)
                {
                    this.healthHierarchy_.healthValueLabel.text = current.ToString();
                }
                else
                {
                    int maxHealth = this.playerModel_.HealthMax;
                    this.healthHierarchy_.healthValueLabel.text = maxHealth.ToString();
                    this.healthHierarchy_.healtValueMaxLabel.text = GetMaxValueText(this.playerModel_.HealthMax);
                }

                this.healthHierarchy_.healthSlider.value = value;
            }

            // Кидаем сигнал о достижении минимального здоровья
            _playerHealth = current;
            // The threshold is recomputed so that changes to max health move it. With a threshold
            // of 60, a change from 70 to 55 fires MinHealthAchieved; 70 to 0 fires nothing because
            // current must be above 0; 55 to 65 fires HealthRestored, and so does 0 to 65.
            _playerHealthMin = Mathf.RoundToInt(playerModel_.HealthMax * _playerHealthMinCoeff);
            if (prev > _playerHealthMin && current <= _playerHealthMin && current > 0)
            {
                TutorialController.ProcessEvent(TutorialEventType.BattlePlayerMinHealthAchieved);
            }

            if (prev <= _playerHealthMin && current > _playerHealthMin)
            {
                TutorialController.ProcessEvent(TutorialEventType.BattlePlayerHealthRestored);
            }
        }

        private void OnConsumableUsed(ConsumableUseArgs args)
        {
            // Only consumables whose slot type is the aid kit send the tutorial event.
            if (args.artikulData.artikul_slot_type == (int) ArtikulSlotType.AID_KIT)
            {
                // Кидаем тутор-сигнал о взаимодействии с аптечкой
                TutorialController.ProcessEvent(TutorialEventType.BattlePlayerUseAidConsumable);
            }
        }

        private void StartHealthBarAnimation(float fromHealth, float toHealth, float duration)
        {
            if (healthHierarchy_ == null)
            {
                return;
            }

            // Health values become slider fractions; for example, 80 to 40 with a HealthMax of 100
            // runs the slider from 0.8 to 0.4.
            float startHealth = fromHealth / this.playerModel_.HealthMax;
            float endHealth = toHealth / this.playerModel_.HealthMax;
            this._healthBarSequence = DOTween.Sequence();

            _healthBarSequence.Insert(0f, DOTween.To(
                                                     s => { healthHierarchy_.healthSlider.value = s; },
                                                     startHealth, endHealth, duration));
            // The label tween casts each value to int, so 79.6 shows as 79. OnComplete is attached
            // to the sequence, and it clears the field once both tweens finish.
            _healthBarSequence.Insert(0f, DOTween.To(
                                                     s => { healthHierarchy_.healthValueLabel.text = ((int) s).ToString(); },
                                                     fromHealth, toHealth, duration))
                              .OnComplete(() => { _healthBarSequence = null; });
        }


        /// <summary>
        /// Returns a blink sequence with auto-kill off, so it stays alive after finishing until the
        /// caller kills it.
        /// </summary>
        private Sequence SetBlinkSequence(UILabel label, Vector3 sizeVector, float minAlpha = 0f)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetAutoKill(false);

            // The label jumps to minAlpha and unit scale at once, before any tween runs.
            label.alpha = minAlpha;
            label.transform.localScale = Vector3.one;

            // Alpha rises to 1 over 0 to 0.6 s and falls back to minAlpha over 0.6 to 1.2 s, while
            // the scale grows to sizeVector and returns to one on the same schedule, giving a 1.2
            // s blink.
            sequence.Insert(
                            0f, DOTween.To(
                                           () => label.alpha, s => label.alpha = s, 1f, 0.6f).
                                        SetEase(Ease.OutBack));

            sequence.Insert(
                            0.6f, DOTween.To(
                                             () => label.alpha, s => label.alpha = s, minAlpha, 0.6f).
                                          SetEase(Ease.OutCubic));

            sequence.Insert(
                            0f, DOTween.To(
                                           () => label.transform.localScale, s => label.transform.localScale = s, sizeVector, 0.6f).
                                        SetEase(Ease.InOutQuad));

            sequence.Insert(
                            0.6f, DOTween.To(
                                             () => label.transform.localScale, s => label.transform.localScale = s, Vector3.one, 0.6f).
                                          SetEase(Ease.InOutQuad));
            return sequence;
        }

        public override void Dispose()
        {
            // Resubscribe calls this only when a model is bound, so playerModel_ is set at that
            // point.
            this.playerModel_.HealthChanged -= this.ShowHealthChange;
            this.playerModel_.ArmorChanged -= this.ShowArmorChange;
            this.playerModel_.OnMaxHealthChanged -= this.ShowMaxHealthChange;

            this.hudStateSwitcher.Changed -= OnHudSwitched;
            if (_consumableController != null)
            {
                _consumableController.OnConsumableUsed -= OnConsumableUsed;
            }
        }

        private static string GetMaxValueText(int maxValue)
        {
            // Formats the max label with a leading slash; for example, 150 becomes "/150".
            return string.Format("/{0}", maxValue);
        }
    }
}
