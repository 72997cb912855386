/*
 * Extends the engine head-up display. Its constructor instantiates a popup message box prefab into
 * the center message container, and SetDescription writes to the top-center label.
 */
using System;
using UnityEngine;
using EvriNex;

namespace Game.Gui{
	public class BasicHudProject : EvriNex.Gui.HeadUpDisplay {

		public BasicHudProject() : base(){
			nguiManager.uiPopUp  = this.prefabsManager.InstantiateNGUIIn< UIPopupMessageBox >("UIPopUpMessageBoxProject", this.nguiManager.UiRoot.CenterMessageContainer.gameObject);
		}

		public void SetDescription( String text ){
			nguiManager.UiRoot.TopCenterLabel.text = text;
		}

		public override void Dispose(){
		}
	}
}
