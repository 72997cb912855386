/*
 * Shows the player's crystal and game money amounts in two labels. It looks up the player manager
 * singleton lazily and redraws on the model's amount-changed events unless isManualUpdate is set.
 * UpdateUIForGotcha lets a caller subtract a spent amount from the values currently shown instead
 * of reading the model.
 */
using System;
using UnityEngine;
using EvriNex.Player;
using EvriNex.Infrastructure;
using EvriNex.Logic;

namespace Game.Gui {
    public class MoneyWidget : MonoBehaviour {
        public UILabel realMoneyValue;
        public UILabel gameMoneyValue;

        public UIButton moneyButton;
        public UIButton BankButton;
        public UIButton ChestButton;

        /// <summary>
        /// When set, Start skips the first draw, and the labels keep their editor text until
        /// UpdateWidget or an amount event runs.
        /// </summary>
        public bool dontUpdateOnStart;
        /// <summary>
        /// When set, amount events are ignored and the labels change only through UpdateWidget or
        /// UpdateUIForGotcha.
        /// </summary>
        public bool isManualUpdate = false;

        private MyPlayerManager _myPlayerManager;

        private void Awake() {
            GetPlayerManager();
            // Subscribed in Awake and removed in OnDestroy, so the handlers stay active while the
            // object is disabled.
            _myPlayerManager.model.CrystalsAmountUpdated += OnCrystalsAmountUpdated;
            _myPlayerManager.model.GameMoneyAmountUpdated += OnGameMoneyAmountUpdated;
        }

        private void Start() {
            if (dontUpdateOnStart) {
                return;
            }

            UpdateWidget();
        }

        private void OnDestroy() {
            GetPlayerManager();
            _myPlayerManager.model.CrystalsAmountUpdated -= OnCrystalsAmountUpdated;
            _myPlayerManager.model.GameMoneyAmountUpdated -= OnGameMoneyAmountUpdated;
        }

        public void UpdateWidget() {
            GetPlayerManager();
            UpdateMoneyData(_myPlayerManager.model.CrystalsAmount, _myPlayerManager.model.GameMoneyAmount);
        }

        /// <summary>
        /// -1 means leave that label unchanged, so an amount of exactly -1 is never shown.
        /// </summary>
        private void UpdateMoneyData(int realMoney = -1, int gameMoney = -1) {
            if (realMoney != -1) {
                gameMoneyValue.text = realMoney.ToString();
            }
            if (gameMoney != -1) {
                realMoneyValue.text = gameMoney.ToString();
            }
        }

        private void GetPlayerManager() {
            // Looked up once and then cached.
            if (_myPlayerManager == null) {
                SingletonManager.Get(out _myPlayerManager);
            }
        }

        private void OnCrystalsAmountUpdated() {
            if (isManualUpdate)
                return;

            UpdateWidget();
        }

        private void OnGameMoneyAmountUpdated() {
            if (isManualUpdate)
                return;

            UpdateWidget();
        }

       /// <summary>
       /// Reads both labels back as integers and subtracts _gotchaMoney from the one chosen by
       /// _gotchaMoneyType: 1 for the gameMoneyValue label, 2 for the realMoneyValue label; other
       /// types change nothing. Type 1 with a label of 500 and an amount of 120 shows 380.
       /// Convert.ToInt32 throws FormatException if a label holds non-numeric text.
       /// </summary>
       public void UpdateUIForGotcha(int _gotchaMoneyType ,int _gotchaMoney)
       {
           Int32 gameCurrency = Convert.ToInt32(gameMoneyValue.text);
           Int32 realCurrency = Convert.ToInt32(realMoneyValue.text);

           switch(_gotchaMoneyType)
           {
                case 1:
                    UpdateMoneyData( gameCurrency - _gotchaMoney, realCurrency);
                    break;
                case 2:
                    UpdateMoneyData(gameCurrency, realCurrency - _gotchaMoney);
                    break;
                default:
                    break;
           }
       }
    }
}
