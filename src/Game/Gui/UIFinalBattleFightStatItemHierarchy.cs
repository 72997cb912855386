/*
 * Row references for one player in the final-battle team results table.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UIFinalBattleFightStatItemHierarchy : MonoBehaviour
	{
		public UILabel place;
		public UISprite placeMedal;
		public UILabel level;
		public UILabel nick;
		public UILabel kills;
		public UILabel assists;
		public UILabel scores;

		public UISprite Me;
	}
}
