/*
 * Holds inspector references to the lobby panel. These cover its chest, arsenal, shop, PvP, back,
 * start, menu, home, clan, cheats and consumable buttons, the player name and level labels with a
 * nickname button, and PvP info labels. It also holds money and kits widgets, plus container
 * widgets named for roller, daily chest, winstreak, casino, recommendation, popups and others.
 */
using UnityEngine;

using UI.Hierarchy;

using Game.Gui;

public class LobbyPanelHierarchy : MonoBehaviour {
	public UIPanel lobbyPanel;

	public UIButton chestButton;

	public UIButton arsenalButton;
	public UIWidget arsenalWidget;

	public UIButton shopButton;
	public UIButton pvpButton;
	public UIButton backButton;
	public UIButton startButton;

	public UILabel chestLabel;

	public UIWidget container;

	public UILabel pvpInfoLabel;
	public UILabel pvpInfoLabelCount;

	public UIWidget pvpInfoWidget;

	public UIWidget nameWidget;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UIButton changeNicknameButton;

	public UIWidget specialOfferWidget;

	public UIButton menuButton;

	public UIWidget rollerContainer;
	public UIWidget dailyChestContainer;
	public UIWidget winstreakContainer;
	public UIWidget casinoContainer;
	public MoneyWidget moneyWidget;
	public KitsWidget KitsWidget;

	public UIWidget recommendationContainer;

	public UIButton sweetHomeButton;

	public UIButton clanButton;

	public UIButton cheatsButton;

	public UIWidget gotchaContainer;

	public UIButton addGrenadeButton;
	public UIButton addAidKitButton;


	public UIWidget popupContainer;
	public UIWidget freeContainer;
}
