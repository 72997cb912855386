/*
 * Shows the title and remaining time of the current sale, driven by the sale controller's tick
 * event. The widget starts hidden, appears on the first tick that carries a sale, and hides again
 * on any tick without one. OnDestroy detaches the handler, and subclasses can override the label
 * format.
 */
using System;
using UnityEngine;
using SolleTo.Utils;
using EvriNex;
using Game.Stocks;

namespace Game.Gui
{
  public class SaleTimerWidget : MonoBehaviour
  {
    public UILabel TimerValue;

    private SaleController _saleController;

    protected void Start()
    {
      SingletonManager.Get(out _saleController);
      _saleController.OnTimerTick += OnTimerTick;
      gameObject.SetActive(false);
    }

    private void OnTimerTick(global::Content.SalesEntries sale, TimeSpan saleTimeLeft)
    {
      if (sale == null)
      {
        gameObject.SetActive(false);
        return;
      }

      if (!gameObject.activeSelf)
      {
        gameObject.SetActive(true);
      }

      SetLabelText(sale, saleTimeLeft);
    }

    private void OnDestroy()
    {
      if (_saleController != null)
      {
        _saleController.OnTimerTick -= OnTimerTick;
      }
    }

    protected virtual void SetLabelText(global::Content.SalesEntries sale, TimeSpan timeLeft)
    {
      TimerValue.text = string.Format("{0}: {1}", sale.title, timeLeft.ToStringTimeSpanWithoutMilliSecods());
    }
  }
}
