/*
 * Fills one matchmaking island entry from island data. Init names the game object after the island
 * and sets both titles. It picks a mode icon from the texture cache by game mode and build flag,
 * and queues the large icon through a catalog loader. CloneFrom copies the textures, title and
 * island id from another entry. SwitchToSelected hides the normal container and shows the selected
 * one.
 */
using Content;
using EvriNex.Windows;
using Game.Gui;
using System;
using UnityEngine;

public class MatchmakingItemHierarchy : MonoBehaviour {
	private const float ItemWidth = 480f;

	public UITexture IconTexture;
	public UITexture IconMode;

	public GameObject NormalContainer;
	public GameObject SelectedContainer;
	public UILabel NormalTitleLabel;
	public UILabel SelectedTitleLabel;

	public int Index;

	public int IslandId;

	public bool Selected;

	public void Init(CommonIslandsEntries island, CatalogLoader<MatchmakingItem> catalogLoader) {
		this.IslandId = island.id;
		// For example, island id 7 titled Alpha gives the object name [7]Alpha.
		this.gameObject.name = $"[{island.id}]{island.title}";
		NormalTitleLabel.text = SelectedTitleLabel.text = island.title;
		this.NormalContainer.SetActive(true);
		TextureCacheHolder texHolder;
		SingletonManager.Get<TextureCacheHolder>(out texHolder);
		// For modes other than the two handled below, the icon name requested here is empty.
		this.IconMode.mainTexture = texHolder.GetTexture(this.GetModeIconName(island), null, true);
		catalogLoader.Add(this.GetComponent<UIWidget>(), this.IconTexture, catalogLoader.Check(island.large_icon, new Func<string>(island.GetFullLargeIconPath)), null, null, true);
	}

	private string GetModeIconName(CommonIslandsEntries island) {
		var iconName = string.Empty;
		// The IsBuildAllowed bit of island.flags picks between the with-build and without-build
		// icon of each mode.
		var isBuildAllowed = BitMath.GetBit(island.flags, IslandsFlags.IsBuildAllowed);
		switch (island.mode_id) {
			case CraftyNetworkEngine.GameModeTypes.TEAM_DEATHMATCH: {
					iconName = isBuildAllowed ? "mode_icon_team_w_build" : "mode_icon_team_wo_build";
					break;
				}

			case CraftyNetworkEngine.GameModeTypes.CAPTURE_POINTS: {
					iconName = isBuildAllowed 
						? "mode_icon_capture_points_w_build"
						: "mode_icon_capture_points_wo_build";
					break;
				}
		}

		return iconName;
	}

	public void CloneFrom(MatchmakingItemHierarchy item) {
        IconTexture.mainTexture = item.IconTexture.mainTexture;
        IconMode.mainTexture = item.IconMode.mainTexture;
        NormalTitleLabel.text = SelectedTitleLabel.text = item.NormalTitleLabel.text;
        IslandId = item.IslandId;
    }

    public void SwitchToSelected() {
        this.NormalContainer.SetActive(false);
        this.SelectedContainer.SetActive(true);
    }
}
