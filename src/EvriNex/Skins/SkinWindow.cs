using UnityEngine;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using System;
using EvriNex.Managers;
using Extensions;

namespace EvriNex.Skins {
  public class SkinWindow : GameWindow {

    //Событие нажатия кнопки принять.
    public Action OnSubmit;

    //Событие смены скина.
    public event Action<SkinEntryView> OnAvatarToggled;

    //обертка для менеджера скинов.
    protected SkinManagerView skinManagerView;

    //Список скинов.
    protected SkinEntryView[] skins;

    //Выбранный скин
    protected SkinsEntries selectedSkin;

    //Менеджер модели игрока.
    private MyPlayerManager myPlayerManager_;

    /// <summary>
    /// Конструктор - создание окна и получение необходимых менеджеров.
    /// </summary>
    public SkinWindow(SkinEntryView[] skins, bool exporterMode, bool isUsingCloseButton) : base (true,true,false) {

      // myPlayerManager_ is needed later to prefill the nickname.
      SingletonManager.Get(out myPlayerManager_);

      this.skins = skins;

      PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI>();

      // All skin windows share exclusive group 10.
      ExclusiveGroup = 10;

      // Отображаем иерархию окна.
      skinManagerView = new SkinManagerView( this, skins );
      // The content must exist before any hierarchy buttons below are wired.
      SetContent( skinManagerView.hierarchy.gameObject.transform, true, true, false, false, false );

      // Находим кнопку "принять".
      var submit = skinManagerView.hierarchy.submit.gameObject;

      // Если вкладка выгрузки скинов, дополнительно создаем копию кнопки для перехода на сайт.
      if (exporterMode)
      {

        // Exporter mode hides the help text and the nickname input row, because no nickname is
        // checked there.
        skinManagerView.hierarchy.help.gameObject.SetActive( false );
        skinManagerView.hierarchy.input.transform.parent.gameObject.SetActive( false );

        // The info button is a copy of submit under the same parent, so it keeps submit's look but
        // is bound to ShowInfo.
        var infoButton = GameObject.Instantiate( submit );
        infoButton.transform.SetParent( submit.transform.parent, false );
        var button = infoButton.GetComponent<UIButton>();
        ButtonSet.Up( button, ShowInfo );
      }
      // Submit is bound in both modes; each subclass overrides what it does.
      ButtonSet.Up( skinManagerView.hierarchy.submit, Submit );

      skinManagerView.skinManager.SkinToggled +=HandleSkinToggled;

      // The selection starts at the player's current skin, or null if that skin is not in the
      // list.
      selectedSkin = skinManagerView.skinManager.StartSkin != null ? skinManagerView.skinManager.StartSkin.skinData : null;

      // The close button is shown when requested, and always in exporter mode.
      Hierarchy.closeButton.gameObject.SetActive(isUsingCloseButton ? isUsingCloseButton : exporterMode);

      // The input is prefilled with the current nickname, so submitting without editing keeps it.
      skinManagerView.hierarchy.input.value = myPlayerManager_.model.nickname;
    }

    /// <summary>
    /// Переключение активности кнопки.
    /// </summary>
    /// <param name="skin">Данные скина.</param>
    public void ToggleSkinButton(SkinsEntries skin)
    {
      skinManagerView.ToggleSkinButton(skin.id);
      // This is where selectedSkin changes. HandleSkinToggled only forwards the event and leaves
      // the selection alone.
      selectedSkin = skin;
    }

    /// <summary>
    /// Обработчик события смены скина.
    /// </summary>
    /// <param name="skin"></param>
    private void HandleSkinToggled(SkinEntryView skin)
    {
      OnAvatarToggled.SafeInvoke(skin);
    }

    /// <summary>
    /// Действие, срабатывающее при нажатии кнопки принять.
    /// </summary>
    protected virtual void Submit()
    {
    }

    /// <summary>
    /// Действие при нажатии кнопки Перейти на сайт.
    /// </summary>
    private void ShowInfo()
    {
    }
  }
}
