/*
 * Draws the inventory power meter: league range labels, the player's current power, a pointer
 * placed along a progress bar, and a colour for the power backdrop. UpdateLeague must run before
 * UpdateCurrentPower, because the second call clamps and scales power by the stored min and max
 * rates. A shop prompt appears when power sits in the lowest quarter of the range and a persisted
 * setting allows it. Clicks go to the OnShopButton delegate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EvriNex;
using EvriNex.Content;

namespace Game.Gui
{
  public class PowermeterWidget : UnityEngine.MonoBehaviour
  {
    public UILabel averagePowerText;
    public UILabel minRateValue;
    public UILabel maxRateValue;
    public UILabel currentPowerValue;
    public UISprite currentPowerBack;

    public UIWidget progress;
    public UIWidget pointer;
    public UIWidget shopBack;

    public Action OnShopButton = (() => { });

    private int _minRate;
    private int _maxRate;
    private int _currentPower;
    private readonly List<KeyValuePair<float, uint>> _colors = new List<KeyValuePair<float, uint>>
    {
      new KeyValuePair<float, uint>(1f/12f, 0xD54604FF),
      new KeyValuePair<float, uint>(1f/6f, 0xDE5206FF),
      new KeyValuePair<float, uint>(4f/15f, 0xE86008FF),
      new KeyValuePair<float, uint>(1f/3f, 0xE5A900FF),
      new KeyValuePair<float, uint>(5f/12f, 0xE2BE00FF),
      new KeyValuePair<float, uint>(1f/2f, 0xBFBE00FF),
      new KeyValuePair<float, uint>(7f/12f, 0x8EAF00FF),
      new KeyValuePair<float, uint>(2f/3f, 0x5FA900FF),
      new KeyValuePair<float, uint>(3f/4f, 0x369D00FF),
      new KeyValuePair<float, uint>(5f/6f, 0x2B9A00FF),
      new KeyValuePair<float, uint>(11f/12f, 0x009A00FF),
      new KeyValuePair<float, uint>(1f, 0x008D11FF),
    };
    
    public void OnShopButtonClick()
    {
      OnShopButton();
    }

    public void UpdateLeague(int league, int minRate, int maxRate)
    {
      _minRate = minRate;
      _maxRate = maxRate;

      averagePowerText.text = string.Format(Localisations.Get("inventory.power.average_power"), league);
      minRateValue.text = minRate.ToString();
      maxRateValue.text = maxRate.ToString();
    }

    public void UpdateCurrentPower(int power, int currentExp)
    {
      // The label shows the raw power, while the pointer and the colour use the power clamped to
      // the range.
      _currentPower = Mathf.Clamp(power, _minRate, _maxRate);
      currentPowerValue.text = power.ToString();

      var newPos = progress.transform.localPosition;
      newPos.y -= progress.height * 0.5f + 8f;
      var pw = progress.width - 10f;
      newPos.x -= pw * 0.5f;
      // Example: with a range of 100 to 300 and power 150 the coefficient is 0.25, which places
      // the pointer a quarter of the way along the bar width minus 10 units.
      var currentCoef = (float)(_currentPower - _minRate) / (_maxRate - _minRate);
      newPos.x += Mathf.Lerp(0f, pw, currentCoef);
      pointer.transform.localPosition = newPos;
      shopBack.gameObject.SetActive(currentCoef < 0.25f && IsActive(currentExp));

      currentPowerBack.color = GetColorForCurrentPower(currentCoef);
    }

    /// <summary>
    /// Walks the thresholds in ascending order and keeps the last colour whose threshold is at most
    /// coef, so 0.4 takes the 1/3 entry. Values below 1/12 fall back to the first colour.
    /// </summary>
    private Color GetColorForCurrentPower(float coef)
    {
      var colorCode = _colors[0].Value;
      foreach (var kvp in _colors)
      {
        if (kvp.Key > coef)
        {
          break;
        }
        colorCode = kvp.Value;
      }

      return NGUIMath.HexToColor(colorCode);
    }

    private bool IsActive(int currentExp)
    {
      PersistanceUserSettings settings;
      PersistanceManager.Get(out settings);

      // Once currentExp exceeds the content limit, the flag is saved as true, so the prompt stays
      // allowed on later calls.
      if (!settings.isRecommendedInventoryPowerWidget && currentExp > global::Content.ContentMap.GameConstants.INV_RECOMMENDED_POWERMETER_CUPS_LIMIT)
      {
        settings.isRecommendedInventoryPowerWidget = true;
        PersistanceManager.Save(settings);
      }

      return settings.isRecommendedInventoryPowerWidget;
    }
  }
}
