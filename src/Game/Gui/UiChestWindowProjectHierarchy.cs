/*
 * Holds the chest window's scene references, set in the inspector, plus an OnCloseTrigger event
 * that UIChestWindowProject subscribes to once its animations end.
 */
using EvriNex.Infrastructure;
using Extensions;
using UnityEngine;

namespace Game.Gui
{
	public sealed class UIChestWindowProjectHierarchy : MonoBehaviour
	{
		[Header("Common parameters")]
		public Collider closeTrigger;
		
		[Space(10f), Header("Money widget parameters")]
		public MoneyWidget moneyWidget;
		public UIFinalBattleMoneyWidget customMoneyWidget;
		
		[Space(10f), Header("Chest reward parameters")]
		public BonusUnpackController bonusUnpacker;
		
		[Space(10f), Header("Bottom message")]
		public UILabel messageExit;

		public event System.Action OnCloseTrigger;

		/// <summary>
		/// Raises OnCloseTrigger through SafeInvoke for whichever handler the window attached.
		/// </summary>
		public void OnCloseTriggerClick()
		{
			OnCloseTrigger.SafeInvoke();
		}
	}
}
