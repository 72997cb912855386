/*
 * Builds a game window from the UILongMessageWindow prefab, fills in its title and message text,
 * and destroys the window container once the window is hidden.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;

public class LongMessageWindow : GameWindow {

  public LongMessageWindow( string title , string message , int exclusiveGroup) : base(true,true,false) {
    ExclusiveGroup = exclusiveGroup;

    PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI>();
    LongMessageWindowHierarchy tmp = prefabsManager.InstantiateNGUIIn<LongMessageWindowHierarchy>("UILongMessageWindow", Conteiner);
    tmp.Title.text = title;
    tmp.Message.text = message;

    SetContent(tmp.Container, true, true, true, false, false);

    // The handler runs on every view change but acts only when the window becomes invisible.
    ViewChanged += (s, a) => {
      if (!Visible) {
        UnityEngine.Object.Destroy(Conteiner);
      }
    };
  }
}
