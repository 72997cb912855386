/*
 * Holds inspector references for a league change window split into up and down parts. Each part
 * has two step containers, new and old league labels, and a medal label. The up part adds a
 * rewards container and available item textures. The down part adds upgrade, buy and bank entries.
 * OnCloseTriggerClick raises OnCloseTrigger through SafeInvoke.
 */
using System;

using UnityEngine;
using System.Collections.Generic;


using UI.Hierarchy;
using Game.Gui;
using Extensions;

public class UILeagueWindowHierarchy : MonoBehaviour
{
	public event Action OnCloseTrigger;

	public void OnCloseTriggerClick()
	{
		this.OnCloseTrigger.SafeInvoke();
	}

// [ UI-UP ]
	public GameObject UpContainer;

	/// <summary>
	/// The two step containers of each part correspond to UpStep1/UpStep2 and DownStep1/DownStep2.
	/// </summary>
	public GameObject UpStep1Container;
	public GameObject UpStep2Container;

	public UILabel UpNewLeagueLabel;
	public UILabel UpOldLeagueLabel;

	public UILabel UpSmallMedalLabel;

	public BonusUnpackController UpRewardsContainer;

	public GameObject UpAvailableContainer;
	public UIGrid AvailableGrid;
	public List<UITexture> AvailableItems;


// [ UI-DOWN ]
	public GameObject DownContainer;

	public GameObject DownStep1Container;
	public GameObject DownStep2Container;

	public UILabel DownNewLeagueLabel;
	public UILabel DownOldLeagueLabel;

	public UILabel DownSmallMedalLabel;


	public LeagueDownItemHierarchy UpgradeItem;
	public LeagueDownItemHierarchy BuyItem;
	public LeagueDownItemHierarchy BankItem;


	public LevelupHealthBarController HealthBarController;

	public UITexture back;
}
