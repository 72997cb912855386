using EvriNex.Content;

namespace EvriNex.Managers {

  /// <summary>
  /// Данные скина для отображения.
  /// </summary>
  public class SkinEntryView {

    //Куплен ли скин.
    public bool isBought;

    //Данные скина.
    public SkinsEntries skinData;

    /// <summary>
    /// Конструктор класса SkinEntryView.
    /// </summary>
    public SkinEntryView( bool isBought, SkinsEntries entry ) {
      // The price widget is hidden in SkinManager.SetButton when isBought is true.
      this.isBought = isBought;
      skinData = entry;
    }
  }
}
