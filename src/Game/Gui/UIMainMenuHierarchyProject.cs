using UnityEngine;

using UI.Hierarchy;

namespace Game.Gui{
	/// <summary>
	/// Settings menu references. The toggles store their own state, so this class keeps no setting
	/// values.
	/// </summary>
	public class UIMainMenuHierarchyProject : MonoBehaviour
	{
        // centered grid in which save and load buttons are grouped
        public UIGrid BaseGrid;


		#region separators have to be here to calculate proper box size
        // centered grid to group small horizontal lines between blocks
        public UIGrid LineGrid;

        /// <summary>
        /// Space only adds gaps in the inspector and has no runtime effect.
        /// </summary>
        [Space(10)]
        public GameObject BottomGroup;
        #endregion

        // music mute toggle to save it's own state
        [Space(10)]
        public UIToggle toggleMusic;
		// sound mute toggle to save it's own state
		public UIToggle toggleSound;
		// button to iterate over languages
		public UIButton buttonLanguage;

        // flag with fixed dimensions which adapts to current language
        [Space(10)]
        public UISprite languageFlag;

        // autoaim toggle to save it's own state
        [Space(10)]
        public UIToggle toggleAutoAim;
		// autofire toggle to save it's own state
		public UIToggle toggleAutoFire;
	}
}
