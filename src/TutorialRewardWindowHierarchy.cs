/*
 * Holds a rewards container and raises OnCloseTrigger through SafeInvoke whenever
 * OnCloseTriggerClick runs.
 */
using System;

using UnityEngine;



using UI.Hierarchy;

using Game.Gui;
using EvriNex;
using Extensions;

public class TutorialRewardWindowHierarchy : MonoBehaviour {
	public BonusUnpackController RewardsContainer;

	public event Action OnCloseTrigger;

	public void OnCloseTriggerClick() {
		this.OnCloseTrigger.SafeInvoke();
	}

}
