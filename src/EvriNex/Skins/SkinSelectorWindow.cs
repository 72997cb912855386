using UnityEngine;
using EvriNex.Infrastructure;
using SolleTo.Infrastructure;
using System;
using EvriNex.Content;
using EvriNex.Managers;

namespace EvriNex.Skins {
  public class SkinSelectorWindow : SkinWindow {

    public event Action<int, string> OnCommit;

    /// <summary>
    /// Конструктор окна выбора скина.
    /// </summary>
    /// <param name="skins">Список скинов.</param>
    /// <param name="isUsingCloseButton">Включить ли кнопку закрытия.</param>
    public SkinSelectorWindow( SkinEntryView[] skins, bool isUsingCloseButton, string buttonText ) : base( skins, false, isUsingCloseButton ) {
      // The base constructor has already built the hierarchy, so only text and visibility are
      // adjusted here.
      skinManagerView.hierarchy.submitText.text = buttonText;
      skinManagerView.hierarchy.help.gameObject.SetActive( true );
      skinManagerView.hierarchy.message.text = Localisations.Get( "Error_SkinNotSelected" );
      skinManagerView.hierarchy.help.text = Localisations.Get("UI_Enter_Nickname");
    }

    /// <summary>
    /// Действие при нажатии кнопки принять.
    /// </summary>
    protected override void Submit() {

      // The base Submit is an empty hook and runs first.
      base.Submit();

      string nickname = skinManagerView.hierarchy.input.value;

      // The nickname must be 3 to 20 characters inclusive: "ab" is rejected and 20 characters are
      // accepted. This check runs before the skin check.
      if ((nickname.Length < 3) || (nickname.Length > 20)) {
        MessageBroadcaster.ReportError(-1, Localisations.Get("UI_WrongNickName"));
      }

      // Если не выбран скин, выдаем ошибку.
      else if (selectedSkin == null) {
        MessageBroadcaster.ReportError(-1, Localisations.Get("Error_SkinNotSelected"));
      }

      // В противном случае срабатывает OnCommit.
      else {

        // selectedSkin is non-null on this branch, so the id passed is always selectedSkin.id,
        // together with the raw input text.
        OnCommit((selectedSkin != null) ? selectedSkin.id : -1, skinManagerView.hierarchy.input.value);
      }
    }
  }
}
