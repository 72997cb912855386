/*
 * Highlights or dims one bank section tab and forwards clicks. The owner assigns onClick and type,
 * and OnClick reports this tab's type through onClick.
 */
using System;
using SolleTo.Sounds;
using UnityEngine;

public class BankWindowTab : MonoBehaviour
{
  public BankInappType type;
  public Action<BankInappType> onClick = a => { };
  public UISprite icon;
  private bool _active;

  public bool IsActive => this._active;

  /// <summary>
  /// Marks the tab active, sets a new icon gradient, enlarges the icon to 1.2 and plays a sound.
  /// Inactive restores scale 1 and plays nothing.
  /// </summary>
  public void Active()
  {
    this._active = true;
    this.icon.gradientTop = NGUIMath.HexToColor(4294912255U);
    this.icon.gradientBottom = NGUIMath.HexToColor(4292149759U);
    this.icon.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    SoundProvider.PlaySingleSound2D(183);
  }

  public void Inactive()
  {
    this._active = false;
    this.icon.gradientTop = NGUIMath.HexToColor(4060081151U);
    this.icon.gradientBottom = NGUIMath.HexToColor(3133652735U);
    this.icon.transform.localScale = new Vector3(1f, 1f, 1f);
  }

  public void OnClick() => this.onClick(this.type);
}
