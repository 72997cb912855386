using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using CraftyMathGameEngine.Elements;
using CraftyMathGameEngine.Parameters;
using CraftyMathGameEngine;
using EvriNex;
using CraftyNetworkEngine.MessageBox;
using CraftyNetworkEngine;
using Game.GameStates;
using Game.Gui.GuiElements;
using Game.Banking;
using Content;
using Game.Stocks;
using Network.MessageResolving.IncomeMessages;
using CraftyEngine.Localization.Sources.DataStore;
using CraftyEngine.Providers.Timing;

namespace Game.Gui
{
    public class BankSaleWidget : SaleTimerWidget
    {
        public UILabel Title;

        /// <summary>
        /// Rewrites both labels on each call. The remaining time is formatted without milliseconds,
        /// after a localized title ending in a colon.
        /// </summary>
        protected override void SetLabelText(SalesEntries sale, TimeSpan timeLeft)
        {
            Title.text = UtilsLocalization.Localize("UI_Popup_Sale_Timer") + ":";
            TimerValue.text = SolleTo.Utils.TimeUtils.ToStringTimeSpanWithoutMilliSecods(timeLeft);
        }
    }
}
