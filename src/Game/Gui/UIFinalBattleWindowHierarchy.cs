/*
 * Holds the references for the final-battle window, grouped under inspector headers: close
 * trigger, money widgets, result and place messages, reward unpacking, buttons, the PvP splash and
 * the two team result tables. Its only behaviour is passing a close-trigger click on to the
 * OnCloseTrigger subscribers.
 */
using Extensions;
using UnityEngine;

namespace Game.Gui
{
	public sealed class UIFinalBattleWindowHierarchy : MonoBehaviour
	{
		/// <summary>
		/// Raised by OnCloseTriggerClick; code that drives the window subscribes here to react to
		/// the close trigger.
		/// </summary>
		public event System.Action OnCloseTrigger;
		public UITexture background;

		[Header("Common parameters")]
		public Collider closeTrigger;

		[Space(10)]
		[Header("Money widget parameters")]
		public MoneyWidget moneyWidget;
		public UIFinalBattleMoneyWidget customMoneyWidget;

		[Space(10)]
		[Header("Result message parameters")]
		public UILabel messageResult;
		public UISprite crownIcon;

		[Space(10)]
		[Header("Fight statistics parameters")]
		public UIWidget placeInfoContainer;
		public UIWidget placeContainer1;
		public UILabel messagePlace1;
		public UILabel messagePlace2;
		public UISprite medal;

		[Space(10)]
		[Header("Fight reward parameters")]
		public UIWidget rewardInfoContainer;
		public UISprite messageBack;
		public UILabel messageReward;
		public BonusUnpackController bonusUnpacker;

		[Space(10)]
		[Header("Bottom message")]
		public UILabel messageExit;

		[Header("Buttons")]
		public UILinearLayout buttonsLayout;
		public UIButton homeButton;
		public UIButton nextButton;
		public UIButton continueButton;
		public UIButton getRewardButton;
		public UIButton nextTabButton;

		[Header("Splash")]
		public UIWidget splashContainer;
		public UITexture splashPvp;
		public UILabel titlePvp;
		public UILabel titlePvpMode;
		public UILabel descrPvpMode;
		public UITexture modePvpTexture;

		[Header("Fight Result")]
		public UIWidget battleStatsContainer;
		/// <summary>
		/// Row template for the team tables; each clone exposes place, medal, level, nick, kills,
		/// assists and scores references through this type.
		/// </summary>
		public UIFinalBattleFightStatItemHierarchy templateItem;
		public UISprite blueDash;
		public UISprite blueCrown;
		public UILabel blueTitle;
		public UILabel blueTitleName;
		public UILabel blueTotalValue;
		public UIGrid blueGrid;
		public UIWidget blueFrames;
		public UISprite redDash;
		public UISprite redCrown;
		public UILabel redTitle;
		public UILabel redTitleName;
		public UILabel redTotalValue;
		public UIGrid redGrid;
		public UIWidget redFrames;

		public void OnCloseTriggerClick()
		{
			OnCloseTrigger.SafeInvoke();
		}
	}
}
