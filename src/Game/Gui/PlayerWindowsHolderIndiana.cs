/*
 * Drives the lobby experience and wear-experience bars and the level-up windows. Init fetches the
 * managers and subscribes to the mood logic's two level-up events. OnDataLoaded runs once: it
 * creates the level-completed window and builds both bars, filling them from the player's model.
 * Each level-up event either shows its window at once or, when the window can't be shown yet,
 * hands the data and a handler to IndianaGameBindings. Bar values come from a threshold map keyed
 * 1..Count: the next level is the first entry above the current exp, and the current level is the
 * entry before it.
 */
using System;
using System.Collections.Generic;
using SolleTo;
using EvriNex;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Banking;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using CraftyMultiplayerEngine;
using Content;
using Game.GameStates;
using Game.Gui;
using RemoteData.Lua;
using Action = System.Action;

namespace Game.Gui
{
public class PlayerWindowsHolderIndiana : PermanentSingleton
{
    private CrystalsWidgetProject crystalsWidget_;
    private HudStateSwitcher hudStateSwitcher_;
    /// <summary>
    /// Set in OnDataLoaded so the window and bars are built only once, even if data loads again.
    /// </summary>
    private bool inited_;

    private LevelCompletedWindow levelCompletedWindow_;
    private PlayerMoodLogic moodLogic_;

    private NguiManager nguiManager_;
    private PrefabsManagerNGUI prefabsManager_;
    private WindowsManager windowsManager_;
    private XPWidgetHierarchy xpWidgetHierarchy_;
    private WearEXPWidgetHierarchy wearExpWidgetHierarchy_;
    
    public override bool AllowReinitialization { get { return true; } }

    public override void Init()
    {
        SingletonManager.Get(out prefabsManager_);
        SingletonManager.Get(out moodLogic_);
        SingletonManager.Get(out nguiManager_);
        SingletonManager.Get(out windowsManager_);
        SingletonManager.Get(out hudStateSwitcher_);

        moodLogic_.MoodForLevelup += HandleMoodForLevelup;
        moodLogic_.MoodForWearLevelup += HandleMoodForWearLevelup;
    }

    public override void OnDataLoaded()
    {
        if (inited_)
            return;

        inited_ = true;

        levelCompletedWindow_ = new LevelCompletedWindow();

        InitLobbyWidgets();
    }

    public void ShowLevelCompletedWindow()
    {
        windowsManager_.ToggleWindow(levelCompletedWindow_, false);
    }

    public void UpdateWearExperienceWidget(int experience, int level)
    {
        // The bars exist only after OnDataLoaded; updates that arrive before that are dropped.
        if (wearExpWidgetHierarchy_ == null)
            return;

        // The current level is found from the next one's exp, so both lookups must use the same
        // map.
        var next = GetNextWearLevelInfo(ContentMap.WearExpLevels, experience);
        var current = GetCurrentWearLevelInfo(ContentMap.WearExpLevels, next.exp);
        FillExperienceWidget(wearExpWidgetHierarchy_.xpLabel, wearExpWidgetHierarchy_.levelLabel,
            wearExpWidgetHierarchy_.slider, experience, level, current.exp, next.exp);
    }

    public void UpdateExperienceWidget(int experience, int level)
    {
        if (xpWidgetHierarchy_ == null)
            return;

        // Example with thresholds 1:0, 2:100, 3:250 and 130 exp: next is entry 3 (250) and current
        // is entry 2 (100), so the label reads 30/150 and the bar sits at 0.2.
        var next = GetNextLevelInfo(MultiplayerContentMap.ExpLevels, experience);
        var current = GetCurrentLevelInfo(MultiplayerContentMap.ExpLevels, next.exp);
        FillExperienceWidget(xpWidgetHierarchy_.xpLabel, xpWidgetHierarchy_.levelLabel,
            xpWidgetHierarchy_.slider, experience, level, current.exp, next.exp);
    }

    /// <summary>
    /// The exp within the level: thresholds 10 and 60 with 35 exp read "25/50", the bar half
    /// full; past the last threshold the bar is full.
    /// </summary>
    private static void FillExperienceWidget(UILabel xpLabel, UILabel levelLabel, UISlider slider,
        int experience, int level, int levelExperience, int nextLevelExperience)
    {
        int span = nextLevelExperience - levelExperience;
        int gained = Mathf.Min(experience, nextLevelExperience) - levelExperience;
        xpLabel.text = gained + "/" + span;
        levelLabel.text = level.ToString();
        // The span is zero when both lookups return the same entry, as in a one-entry map; the bar
        // is then shown full instead of dividing by zero.
        slider.value = span > 0 ? (float)gained / span : 1f;
    }

    private ExpLevelsEntries GetCurrentLevelInfo(
        Dictionary<int, ExpLevelsEntries> experienceLevelMap, int nextLevelExperience)
    {
        // Requires contiguous keys 1..Count; a gap throws KeyNotFoundException.
        for (int i = 1; i <= experienceLevelMap.Count; i++)
        {
            var entry = experienceLevelMap[i];
            if (entry.exp == nextLevelExperience)
            {
                // The first entry has no previous level, so a match on it lets the loop go on and
                // fall through to entry 1.
                if (i == 1)
                    continue;

                return experienceLevelMap[i - 1];
            }
        }

        // Reached when next is entry 1 or when no entry carries that exp.
        return experienceLevelMap[1];
    }

    private WearExpLevelsEntries GetCurrentWearLevelInfo(
        Dictionary<int, WearExpLevelsEntries> experienceLevelMap, int nextLevelExperience)
    {
        // Same lookup as GetCurrentLevelInfo, over the wear threshold map.
        for (int i = 1; i <= experienceLevelMap.Count; i++)
        {
            var entry = experienceLevelMap[i];
            if (entry.exp == nextLevelExperience)
            {
                if (i == 1)
                    continue;

                return experienceLevelMap[i - 1];
            }
        }

        return experienceLevelMap[1];
    }


    private ExpLevelsEntries GetNextLevelInfo(Dictionary<int, ExpLevelsEntries> experienceLevelMap,
                                              int currentExperience)
    {
        // Depends on the dictionary enumerating in ascending key and exp order; the first
        // threshold above the exp wins.
        foreach (var item in experienceLevelMap)
        {
            if (item.Value.exp > currentExperience)
            {
                return item.Value;
            }
        }

        // Exp at or beyond every threshold yields the last entry, key Count.
        return experienceLevelMap[experienceLevelMap.Count];
    }

    private WearExpLevelsEntries GetNextWearLevelInfo(Dictionary<int, WearExpLevelsEntries> experienceLevelMap,
                                              int currentExperience)
    {
        foreach (var item in experienceLevelMap)
        {
            if (item.Value.exp > currentExperience)
            {
                return item.Value;
            }
        }

        return experienceLevelMap[experienceLevelMap.Count];
    }

    private void HandleMoodForLevelup(int exp,int oldLevel,int newLevel, LevelupMessage message)
    {
        LeagueWindow window;
        // The league window is shown only when it is registered and no splash screen is up;
        // otherwise the level-up is queued.
        if (GuiModuleHolder.TryGet(out window) && !DataStorage.splashScreenVisible)
        {
            // HUD buttons stay disabled during the 0.1 s delay and are re-enabled inside the
            // callback, after the window has opened.
            ButtonSet.EnableGroup(ButtonSetGroup.HudButtons,false);
            UnityTimer timer = new UnityTimer(0.1f);
            timer.Completeted += delegate
                {
                    windowsManager_.ToggleWindow(window, false);
                    window.SetLevelInfo(message,oldLevel);
                    UpdateExperienceWidget(exp,newLevel);
                    ButtonSet.EnableGroup(ButtonSetGroup.HudButtons, true);
                };
        }
        else
        {
            IndianaGameBindings indianaGameBindings;
            SingletonManager.Get(out indianaGameBindings);
            // Queues the level-up with IndianaGameBindings, passing this same handler along with
            // the data.
            indianaGameBindings.AddLevelUpData(exp, oldLevel, newLevel, message, HandleMoodForLevelup);
        }
    }

    void HandleMoodForWearLevelup(int exp, int oldLevel, int newLevel, WearLevelupMessage message)
    {
        // Wear level-ups wait while the shop's upgrades page or the bank window is open.
        var isUpgradesOpened = false;

        IShopHud shopHud;
        if (GuiModuleHolder.TryGet<IShopHud>(out shopHud))
            isUpgradesOpened = shopHud.IsOpened && shopHud.IsUpgrades;

        var isBankOpened = false;

        BankWindowProject bankWindow;
        if (GuiModuleHolder.TryGet(out bankWindow))
            isBankOpened = bankWindow.Visible;

        if (!isUpgradesOpened && !isBankOpened)
        {
            HandleMoodForDeferredWearLevelup(exp, oldLevel, newLevel, message);
        }
        else
        {
            IndianaGameBindings indianaGameBindings;
            SingletonManager.Get(out indianaGameBindings);
            // The deferred path goes to HandleMoodForDeferredWearLevelup, which skips the shop and
            // bank checks.
            indianaGameBindings.AddWearLevelUpData(exp, oldLevel, newLevel, message,
                                                    HandleMoodForDeferredWearLevelup);
        }
    }

    void HandleMoodForDeferredWearLevelup(int exp, int oldLevel, int newLevel, WearLevelupMessage message)
    {
        LevelUpWindow window;
        var result = GuiModuleHolder.TryGet(out window);
        // With no LevelUpWindow registered, the data is queued again with this same handler.
        if (result)
        {
            windowsManager_.ToggleWindow(window, false);
            window.SetLevelInfo(message, oldLevel);
            UpdateWearExperienceWidget(exp, newLevel);
        }
        else
        {
            IndianaGameBindings indianaGameBindings;
            SingletonManager.Get(out indianaGameBindings);
            indianaGameBindings.AddWearLevelUpData(exp, oldLevel, newLevel, message, HandleMoodForDeferredWearLevelup);
        }
    }

    /// <summary>
    /// The exp and wear exp bars, kept under the UI root and shown in the lobby; filled from the
    /// player's model, then by the level updates.
    /// </summary>
    private void InitLobbyWidgets()
    {
        xpWidgetHierarchy_ = prefabsManager_.InstantiateNGUIIn<XPWidgetHierarchy>("UIXPWidget",
            nguiManager_.UiRoot.TopLeftContainer.gameObject);
        wearExpWidgetHierarchy_ = prefabsManager_.InstantiateNGUIIn<WearEXPWidgetHierarchy>("UIWearEXPWidget",
            nguiManager_.UiRoot.TopLeftSecondContainer.gameObject);
        // Both bars are registered for the LOBBY HUD state, so the switcher controls when they are
        // visible.
        hudStateSwitcher_.Register(HudStateBitmask.LOBBY, xpWidgetHierarchy_.gameObject,
            wearExpWidgetHierarchy_.gameObject);

        var model = SingletonManager.Get<EvriNex.Player.MyPlayerManager>().model;
        UpdateExperienceWidget(model.ExpCurrent, model.level);
        UpdateWearExperienceWidget(model.WearExpCurrent, model.wearLevel);
    }
}
}
