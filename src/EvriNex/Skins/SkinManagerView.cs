using UnityEngine;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;

namespace EvriNex.Skins {
  /// <summary>
  /// Класс для обертывания отображения скинов.
  /// </summary>
  public class SkinManagerView {

    //UI элементы окна.
    public CreateCharacterWindowHierarchy hierarchy;

    //Менеджер скинов.
    public SkinManager skinManager;

    /// <summary>
    /// Конструктор Класса SkinManagerView.
    /// </summary>
    public SkinManagerView( GameWindow gameWindow, SkinEntryView[] skins )
    {
      // Если иерархии еще нет.
      if (hierarchy == null)
      {
        // Создаем инсоответствующее окно NGUI.
        PrefabsManagerNGUI prefabs = SingletonManager.Get<PrefabsManagerNGUI>();
        // hierarchy is an instance field that starts as null, so this branch runs on every
        // construction.
        hierarchy = prefabs.InstantiateNGUIIn<CreateCharacterWindowHierarchy>("UISkinSelector", gameWindow.Conteiner);
        skinManager = new SkinManager();

        // Последовательно заполняем окно скинами.
        foreach (var skin in skins)
        {
          // Invalid skins get no button and are never registered in AvatarButtons.
          if (skin.skinData.IsValid)
          {
            // Every skin uses the same skinCell. The first valid skin takes over the cell and the
            // rest are cloned from it.
            skinManager.AddSkin(skin, hierarchy.skinCell);
          }
        }

        gameWindow.ViewChanged += CreateCharacterWindow_ViewChanged;

        // Each loaded icon triggers a layout refresh through UpdatePanel.
        skinManager.PreviewUpdated += UpdatePanel;
      }

      // The padding is fixed and applied every time a view is built for this window.
      gameWindow.Hierarchy.envelopContent.padLeft = -120;
      gameWindow.Hierarchy.envelopContent.padRight = 120;
      gameWindow.Hierarchy.envelopContent.padTop = 120;
    }

    /// <summary>
    /// Обновление положения.
    /// </summary>
    private void UpdatePanel()
    {
      // UpdatePanel can be called from the PreviewUpdated event, so it checks hierarchy first.
      if (hierarchy != null)
      {
        // The panel is refreshed and the grid repositioned before the scroll view is reset, so the
        // reset sees the final grid extents.
        hierarchy.panel.Refresh();
        hierarchy.grid.Reposition();
        hierarchy.scrollView.ResetPosition();
      }
    }

    /// <summary>
    /// Переключение кнопки скина.
    /// </summary>
    public void ToggleSkinButton(int id)
    {
      skinManager.ToggleButton(id);
    }

    /// <summary>
    /// Обработчик изменения окна.
    /// </summary>
    private void CreateCharacterWindow_ViewChanged(object sender, BoolEventArguments e)
    {
      // Layout is redone only when the window becomes visible.
      if (e.Value)
      {
        UpdatePanel();
      }
    }
  }
}
