using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Managers;
using UnityEngine;

namespace EvriNex.Skins {
  public class SkinExporterWindow : SkinWindow {

    /// <summary>
    /// Конструктор окна выгрузки. Окно не настраивается и не влияет на данные.
    /// </summary>
    /// <param name="skins">Скины, для отображения (<seealso cref="SkinEntryView"/>).</param>
    public SkinExporterWindow( SkinEntryView[] skins )
      : base( skins, true, false ) {

    }

    /// <summary>
    /// Выгрузка выбранного скина клиенту.
    /// </summary>
    protected override void Submit() {
      // Exporting stops here when no skin is chosen.
      if (selectedSkin == null) {
        MessageBroadcaster.ReportError(-1, Localisations.Get("Error_SkinNotSelected"));
        return;
      }

      string uri = @"http://www.minecraft.net/profile/skin/remote?url=";

      // The skin address is the default hosting plus the picture path, appended to the query
      // without escaping.
      string skinURI = SingletonManager.Get<FilesManager>().defaultHosting + selectedSkin.picture;

      // The page opens in the external browser; the game itself sends nothing.
      Application.OpenURL(uri + skinURI);
    }
  }
}
