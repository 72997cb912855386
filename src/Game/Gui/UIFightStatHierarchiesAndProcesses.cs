/*
 * Holds the widget references of the fight stats window's prefabs and the processes that build and
 * fill one layout of that window. The hierarchy classes only carry NGUI references: a player row,
 * a death-match layout, and a team-fight layout split into a blue and a red half, each with a
 * crown, title, total, column headers and grid. A process gets its managers through public fields,
 * is then given its window in Init, and exposes the instantiated prefab root as Hierarchy. The
 * death-match process builds its layout in Init and shows both of its blocks.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Player;
using EvriNex.Content;
using SolleTo.Content;
using DG.Tweening;
using UnityEngine;
using SolleTo.Utils.Unity;
using SolleTo.Utils;

namespace Game.Gui
{
    public class UIFightStatItemHierarchy : MonoBehaviour
    {
        public UISprite best;
        public UILabel nick;
        public UILabel kills;
        public UILabel assists;
        public UILabel scores;
        public UISprite me;
        public UISprite back;
        public Color[] colors;
    }

    public class UIFightStatWindowHierarchyDeathMatch : MonoBehaviour
    {
        public UIWidget commonBlock;
        public UIWidget contentBlock;
    }

    public class UIFightStatWindowHierarchyTeamFight : MonoBehaviour
    {
        public UIFightStatItemHierarchy templateItem;
        public UIButton closeButton;

        public UIWidget blueBlock;

        public UISprite blueCrown;

        public UILabel blueTitle;
        public UILabel blueTotalLabel;
        public UILabel blueTotalValue;
        public UILabel blueHeaderName;
        public UILabel blueHeaderKills;
        public UILabel blueHeaderAssists;
        public UILabel blueHeaderScores;

        public UIGrid blueGrid;
        
        
        public UIWidget redBlock;

        public UISprite redCrown;

        public UILabel redTitle;
        public UILabel redTotalLabel;
        public UILabel redTotalValue;
        public UILabel redHeaderName;
        public UILabel redHeaderKills;
        public UILabel redHeaderAssists;
        public UILabel redHeaderScores;

        public UIGrid redGrid;
    }

    /// <summary>
    /// The derived Init reads nguiManager and prefabsManager, so callers must assign them before
    /// calling Init. Hierarchy stays null until Init has run.
    /// </summary>
    public abstract class IUIFightStatProcess
    {
        public NguiManager nguiManager;
        public PrefabsManagerNGUI prefabsManager;
        public PlayerModelsHolder playersHolder;
        public MyPlayerManager myPlayerManager;
        
        protected UIFightStatWindow _window;
        
        public Transform Hierarchy { get; protected set; }

        public abstract void UpdateTable();

        /// <summary>
        /// By default team stats are ignored; a process that shows teams overrides this.
        /// </summary>
        public virtual void SetTeamStats(TeamStats[] teamStats)
        {
        }

        public virtual void Init(UIFightStatWindow window)
        {
            _window = window;
        }
    }

    public sealed class UIFightStatDeathMatchProcess : IUIFightStatProcess
    {
        private UIFightStatWindowHierarchyDeathMatch _hierarchy;
        
        public override void Init(UIFightStatWindow window)
        {
            base.Init(window);
            
            // The prefab is found by this literal name and parented under the NGUI UI root.
            _hierarchy = prefabsManager.InstantiateNGUIIn<UIFightStatWindowHierarchyDeathMatch>("UIFightStatWindow",
                nguiManager.UiRoot.gameObject);
            Hierarchy = _hierarchy.transform;

            _hierarchy.commonBlock.gameObject.SetActive(true);
            _hierarchy.contentBlock.gameObject.SetActive(true);
        }

        public override void UpdateTable()
        {
        }
    }
}
