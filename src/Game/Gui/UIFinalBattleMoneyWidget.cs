/*
 * Animates the end-of-battle money counters. SetData stores the widget, each currency's final
 * amount and its bonus, then hides this object. PlayAnimation starts one DOTween sequence for each
 * currency whose bonus is nonzero. Each sequence shows the object, holds the pre-bonus amount for
 * ANIMATION_TIME, then counts up to the final amount over ANIMATION_TIME_KEY. PlayAnimation
 * returns the longer of the two durations; when neither currency has a bonus, it shows the object
 * at once and returns 0.
 */
using EvriNex.Content;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
	public sealed class UIFinalBattleMoneyWidget : MonoBehaviour
	{
		// Constants
		public float ANIMATION_TIME = 5.2f;
		/// <summary>
		/// Length of the count-up tween itself; added to ANIMATION_TIME, it gives the duration
		/// reported for each animated currency, 5.2 + 1 = 6.2 seconds with the defaults.
		/// </summary>
		public float ANIMATION_TIME_KEY = 1f;

		// Members
		private MoneyWidget _moneyWidget;

		private int _currentRealMoney;
		private BonusItem _bonusItemRealMoney;

		private int _currentGameMoney;
		private BonusItem _bonusItemGameMoney;

		public void SetData(MoneyWidget moneyWidget,
							int currentRealMoney, BonusItem bonusItemRealMoney,
							int currentGameMoney, BonusItem bonusItemGameMoney)
		{
			_moneyWidget = moneyWidget;
			_currentRealMoney = currentRealMoney;
			_bonusItemRealMoney = bonusItemRealMoney;
			_currentGameMoney = currentGameMoney;
			_bonusItemGameMoney = bonusItemGameMoney;
			// Stays hidden until PlayAnimation turns it on (at once when there is no bonus to count).
			gameObject.SetActive(false);
		}

		public float PlayAnimation()
		{
			_moneyWidget.dontUpdateOnStart = true;
			float timeReal = PlayRealMoneyAnimation();
			float timeGame = PlayGameMoneyAnimation();
			float time = (timeReal < timeGame) ? timeGame : timeReal;
			if (time == 0)
			{
				gameObject.SetActive(true);
			}
			return time;
		}

		private float PlayRealMoneyAnimation()
		{
			float time = 0;
			if (_bonusItemRealMoney == null || _bonusItemRealMoney.count == 0)
			{
				_moneyWidget.gameMoneyValue.text = _currentRealMoney.ToString();
				return time;
			}
			time = ANIMATION_TIME + ANIMATION_TIME_KEY;
			// Clamped at 0 so the count never starts below zero: a balance of 30 with a bonus of
			// 50 starts at 0, while 120 with 50 starts at 70.
			float startRealMoney = Mathf.Max(0, _currentRealMoney - _bonusItemRealMoney.count);
			_moneyWidget.gameMoneyValue.text = startRealMoney.ToString();
			Sequence gamemoneyAnimation = DOTween.Sequence().
			AppendCallback(() => gameObject.SetActive(true)).
			AppendInterval(0.05f).
			AppendCallback(() => _moneyWidget.gameMoneyValue.text = startRealMoney.ToString()).
			AppendInterval(ANIMATION_TIME).
			Append(DOTween.To(
				s => { _moneyWidget.gameMoneyValue.text = ((int)s).ToString(); },
				startRealMoney, _currentRealMoney, ANIMATION_TIME_KEY));
			return time;
		}

		/// <summary>
		/// Same steps as PlayRealMoneyAnimation for the other currency, with the same early return
		/// on a null or zero bonus and the same duration.
		/// </summary>
		private float PlayGameMoneyAnimation()
		{
			float time = 0;
			if (_bonusItemGameMoney == null || _bonusItemGameMoney.count == 0)
			{
				_moneyWidget.realMoneyValue.text = _currentGameMoney.ToString();
				return time;
			}
			time = ANIMATION_TIME + ANIMATION_TIME_KEY;
			float startGameMoney = Mathf.Max(0, _currentGameMoney - _bonusItemGameMoney.count);
			_moneyWidget.realMoneyValue.text = startGameMoney.ToString();
			Sequence gamemoneyAnimation = DOTween.Sequence().
			AppendCallback(() => gameObject.SetActive(true)).
			AppendInterval(0.05f).
			AppendCallback(() => _moneyWidget.realMoneyValue.text = startGameMoney.ToString()).
			AppendInterval(ANIMATION_TIME).
			Append(DOTween.To(
				s => { _moneyWidget.realMoneyValue.text = ((int)s).ToString(); },
				startGameMoney, _currentGameMoney, ANIMATION_TIME_KEY));
			return time;
		}
	}
}
