using Extensions;
using SolleTo.Infrastructure;

namespace EvriNex.Banking
{
  /// <summary>
  /// The bank window's frame: the hierarchy is built the first time the window opens, with its
  /// back, retry and ads buttons; hiding it goes through OnClose.
  /// </summary>
  public partial class BankWindowProject
  {
    private void OnViewChanged(object sender, BoolEventArguments e)
    {
      if (!this.Visible)
      {
        this.OnClose();
        return;
      }
      if (this._hierarchy != null)
        return;
      this._hierarchy = this.prefabsManager.InstantiateNGUIIn<BankWindowHierarchyProject>(PrefabNamesNGUI.UIBankWindowProject, this.Conteiner);
      this.Init();
      ButtonSet.Up(this._hierarchy.backButton, this.OnClose, ButtonSetGroup.InWindow);
      ButtonSet.Up(this._hierarchy.retryButton, () => this.ConnectClicked.SafeInvoke(), ButtonSetGroup.InWindow);
      ButtonSet.Up(this._hierarchy.adsButton, this.OnAdsButtonClick, ButtonSetGroup.InWindow);
      this.SetContent(this._hierarchy.transform, true, true, true);
    }
  }
}
