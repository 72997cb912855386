/*
 * Shows a sale countdown: a localized sale-timer caption followed by a colon, and the remaining
 * time formatted without milliseconds.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using CraftyNetworkEngine;
using Game.GameStates;
using Game.Banking;
using Content;
using Game.Stocks;

namespace Game.Gui
{
    public class BankSaleWidget : SaleTimerWidget
    {
        public UILabel Title;

        protected override void SetLabelText(SalesEntries sale, TimeSpan timeLeft)
        {
            // The title is rewritten on every update together with the timer value.
            Title.text = UtilsLocalization.Localize("UI_Popup_Sale_Timer") + ":";
            TimerValue.text = SolleTo.Utils.TimeUtils.ToStringTimeSpanWithoutMilliSecods(timeLeft);
        }
    }
}
