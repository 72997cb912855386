/*
 * Aid-kit button that spends one charge to heal while the player is alive and below full health,
 * triggered by a click or the H key. A click plays the particle effect, decrements ammo and locks
 * the slot. The lock is lifted only after the consumable controller reports an aid kit use, which
 * starts a radial sweep lasting the kit's cooldown plus 1.5 seconds, or when the player dies.
 * Health increases reported by the network players manager replay the effect with a shorter
 * duration.
 */
using DG.Tweening;
using UnityEngine;
using SolleTo.Infrastructure;
using CraftyNetworkEngine;
using EvriNex.Player;

namespace Game.Gui
{
	public class BattleConsumeAidKitSlot : BattleConsumeSlot
	{
		/// <summary>
		/// Effect lengths are in seconds; SetDuration applies one only when the effect is not
		/// already playing and the value is positive.
		/// </summary>
		public float aidEffectDuration = 3;
		private float vampireDuration = 2;

		public UISprite lockSprite;
		public ParticleSystem aidEffect;

		private InputManager _inputManager;
		private MyPlayerManager _myPlayerManager;
		private ConsumableController _consumableController;

		private bool _isLock;
		public bool IsLock { get { return _isLock; } }

		private Sequence _lockSequence;
		private NetworkPlayersManager _networkPlayersManager;

		void OnEnable()
		{
			SingletonManager.Get(out _inputManager);
			SingletonManager.Get(out _myPlayerManager);
			// These two managers are optional and null-checked before use, unlike the two fetched
			// with Get.
			SingletonManager.TryGet(out _networkPlayersManager);
			SingletonManager.TryGet(out _consumableController);

			_inputManager.ButtonPressed += OnButtonPressed;
			_myPlayerManager.model.Died += OnPlayerDied;

			if (_consumableController != null)
			{
				_consumableController.OnConsumableUsed += OnConsumableUsed;
			}

			if(_networkPlayersManager != null)
			{
				_networkPlayersManager.OnPlayerHealthIncreased += HandlePlayerHealthIncreasing;
			}

			_isLock = false;
			lockSprite.gameObject.SetActive(false);

			ActiveAnimation anim = GetComponent<ActiveAnimation>();

			if (anim != null)
			{
				anim.Reset();
			}

			SetDuration(aidEffectDuration);
		}

		private void SetDuration(float duration)
		{
			if (aidEffect.isPlaying)
			{
				return;
			}

			if (duration > 0)
			{
				ParticleSystem.MainModule main = aidEffect.main;
				main.duration = duration;
			}
		}

		private void HandlePlayerHealthIncreasing()
		{
			SetDuration(vampireDuration);
			PlayEffect(true);
		}

		public override void OnSlotClick()
		{
			if (_isLock)
			{
				return;
			}

			int currHealth = _myPlayerManager.model.HealthCurrent;

			// A dead or fully healed player cannot use the kit, so no charge is spent.
			if (currHealth <= 0 || currHealth >= _myPlayerManager.model.HealthMax)
			{
				return;
			}

			if (slotData.ammo <= 0)
			{
				return;
			}

			SetDuration(aidEffectDuration);
			PlayEffect(true);

			_isLock = true;

			// ammo is at least 1 here, so the result is simply the old value minus one.
			slotData.ammo = (int) Mathf.Max(0, --slotData.ammo);
			base.OnSlotClick();
		}

		private void OnConsumableUsed(ConsumableUseArgs args)
		{
			// Only aid kits start this slot's unlock sweep.
			if (args.artikulData.artikul_slot_type != (int)ArtikulSlotType.AID_KIT)
			{
				return;
			}

			StartUnlock();
		}

		private void OnPlayerDied()
		{
			PlayEffect(false);
			_isLock = false;
			lockSprite.gameObject.SetActive(false);
		}


		private void StartUnlock()
		{
			lockSprite.fillAmount = 1;
			lockSprite.gameObject.SetActive(true);

			_lockSequence = DOTween.Sequence();

			// fillAmount tweens from 1 to 0; e.g. a cooldown of 5 makes the sweep take 6.5
			// seconds.
			_lockSequence.Insert(0, DOTween.To(delegate(float s)
			{
				lockSprite.fillAmount = s;
			}, 1, 0, artikulData.aid_kit_cooldown + 1.5F));

			_lockSequence.OnComplete(() =>
			{
				_lockSequence = null;
				_isLock = false;
				lockSprite.gameObject.SetActive(false);
			});
		}

		private void OnDisable()
		{
			_inputManager.ButtonPressed -= OnButtonPressed;
			_myPlayerManager.model.Died -= OnPlayerDied;

			if (_consumableController != null)
			{
				_consumableController.OnConsumableUsed -= OnConsumableUsed;
			}

			if (_networkPlayersManager != null)
			{
				_networkPlayersManager.OnPlayerHealthIncreased -= HandlePlayerHealthIncreasing;
			}
		}

		private void OnButtonPressed(object sender, InputEventArgs e)
		{
			if (e.keyCode == KeyCode.H)
			{
				OnSlotClick();
			}
		}

		private void PlayEffect(bool isPlay)
		{
			if (aidEffect == null)
			{
				return;
			}

			aidEffect.Stop();

			if (!isPlay)
			{
				return;
			}

			aidEffect.Play();
		}
	}
}
