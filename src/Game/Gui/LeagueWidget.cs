/*
 * Shows the league number in bold markup and cup progress as current over maximum, such as 7/20.
 */
namespace Game.Gui
{
  public class LeagueWidget : UnityEngine.MonoBehaviour
  {
    public UILabel leagueValue;
    public UILabel cupsValue;

    public void UpdateValues(int ligs, int cups, int maxCups)
    {
      leagueValue.text = string.Format("[b]{0}[/b]", ligs);
      cupsValue.text = string.Format("{0}/{1}", cups, maxCups);
    }
  }
}
