/*
 * Displays one equipment slot of a given slot type, switching between an icon view and an empty
 * preview, and forwards clicks as that slot type unless the slot is locked. A locked slot hides
 * its icon, description and power value, and any ResetActiveSlot call then returns early.
 * SetRecommendedButtonState swaps the button's normal sprite and shows the power backdrop when it
 * is given a non-empty sprite name.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
  public class InventorySlot : MonoBehaviour
  {
    public ArtikulSlotType slotType;

    public UITexture icon;
    public UITexture preview;
    public UILabel description;
    public UIWidget powerContainer;
    public UIWidget powerBack;
    public UILabel powerValue;
    public bool isLock;

    /// <summary>
    /// Starts with an empty handler, so raising it never needs a null check.
    /// </summary>
    public event Action<ArtikulSlotType> OnSlotButton = new Action<ArtikulSlotType>(slotType => { });

    private UIButton _button;

    private void Awake()
    {
      _button = GetComponent<UIButton>();
      // Starts the slot in its empty state. This runs after _button is cached, so the
      // recommended-state reset inside the call can reach the button.
      ResetActiveSlot(true);
    }

    public void OnSlotButtonClick()
    {
      if (isLock)
      {
        return;
      }

      OnSlotButton(slotType);
      SingletonManager.Get<EvriNex.Sounds.SoundManagerBridge>().SoundClick();
    }

    public void ResetActiveSlot(bool isEmpty)
    {
      if (CheckLock())
      {
        return;
      }

      icon.gameObject.SetActive(!isEmpty);
      preview.gameObject.SetActive(isEmpty);

      if (description != null)
      {
        description.gameObject.SetActive(!isEmpty);
      }

      if (powerContainer != null)
      {
        powerContainer.gameObject.SetActive(!isEmpty);
      }

      if (powerBack != null)
      {
        powerBack.gameObject.SetActive(false);
      }

      if (powerValue != null)
      {
        powerValue.gameObject.SetActive(!isEmpty);
      }

      SetRecommendedButtonState(string.Empty);
    }

    public void SetRecommendedButtonState(string buttonName)
    {
      if (_button == null)
      {
        return;
      }

      var active = !string.IsNullOrEmpty(buttonName);

      _button.normalSprite = active ? buttonName : "bkg_blue_2";

      if (powerBack != null)
      {
        powerBack.gameObject.SetActive(active);
      }
    }

    private bool CheckLock()
    {
      if (isLock)
      {
        icon.gameObject.SetActive(false);

        if (description != null)
        {
          description.gameObject.SetActive(false);
        }

        if (powerValue != null)
        {
          powerValue.gameObject.SetActive(false);
        }

        return true;
      }

      return false;
    }
  }
}
