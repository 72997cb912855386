/*
 * Tracks win streak stages received from the server and drives a panel that shows either the
 * current stage's progress or a cooldown timer. Init subscribes to player sync and chest-open
 * responses. Each of these updates _winstreaks, recomputes _currentStage through GetAvailable and
 * refreshes the view. InitHierarchy creates the panel, binds the reward button, starts a repeating
 * timer and renders once. The reward button either requests the chest for a finished stage or
 * reports how many points remain. When no stage is current, timer ticks count down the cooldown
 * from the lowest stage's ctime, and once it elapses they rebuild a fresh stage 1.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Infrastructure;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using Game.Chests;
using RemoteData.Lua;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Контроллер страйков
/// </summary>
public class WinstreakController : Singleton
{
    /// <summary>
    ///     Делегат интернет соединения
    /// </summary>
    private IConnectionOnline _connectionOnline;

    /// <summary>
    ///     Делегат онлайн соединения
    /// </summary>
    private HttpSessionOnline _httpSessionOnline;
    
    /// <summary>
    ///      Делегат открытия сундуков
    /// </summary>
    private ChestOpenerProject _chestOpener;
    
    /// <summary>
    ///     Данные страйков
    /// </summary>
    private WinStreakMessage[] _winstreaks;
    
    /// <summary>
    ///     Иерархия прогресса страйков
    /// </summary>
    private WinstreakPanelHierarchy _hierarchy;
    
    /// <summary>
    ///     Таймер
    /// </summary>
    private UnityTimer _timer;
    
    /// <summary>
    ///     Делегат времени
    /// </summary>
    private TimeManager _timeManager;
    
    /// <summary>
    ///     Доступный прогресс
    /// </summary>
    private WinStreakMessage _currentStage;
    
    /// <summary>
    ///      Освобождение ресурсов
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        // This removes the two handlers added in Init, so a disposed controller stops reacting to
        // these network messages.
        _connectionOnline.SyncPlayerResponseRecieved -= HandleSync;
        _httpSessionOnline.OpenWinstreakChestResponseReceived -= HandleWinstreakOpenResponse;
    }
    
    /// <summary>
    ///      Обработка синхронизации
    /// </summary>
    /// <param name="obj">Сообщение</param>
    private void HandleSync(RemoteMessageEventArgs obj)
    {
        var syncMessage = obj.remoteMessage as SyncMessage;
        // A sync without win streak data keeps the previous array, but the stage is still
        // recomputed from it.
        if (syncMessage != null && syncMessage.player != null && syncMessage.player.winStreak != null)
        {
            _winstreaks  = syncMessage.player.winStreak;
        }

        _currentStage = GetAvailable();
        // The panel exists only after InitHierarchy, so syncs that arrive earlier update only the
        // data.
        if (_hierarchy != null)
        {
            InitView();
        }
    }
        
    /// <summary>
    ///     Обработка ответа на открытие сундука страйков
    /// </summary>
    /// <param name="obj">Сообщение</param>
    private void HandleWinstreakOpenResponse(RemoteMessageEventArgs obj)
    {
        var response = obj.remoteMessage as WinstreakChestOpenResponse;
        if (response == null)
        {
            return;
        }

        // The response's array replaces the local one, and the view is refreshed before the
        // rewards are handed over.
        _winstreaks  = response.winStreak;
        _currentStage = GetAvailable();
        InitView();

        List<BonusItem> bonusItems = new List<BonusItem>();
        if (response.bonusItems != null)
        {
            foreach (BonusItemMessage itemMsg in response.bonusItems)
            {
                // Each bonus message maps typeId, field, value and value2 into a BonusItem; the
                // last two constructor arguments are fixed at 0 and an empty string.
                bonusItems.Add(new BonusItem(itemMsg.typeId, itemMsg.field, itemMsg.value, itemMsg.value2, 0, string.Empty));
            }
        }
        
        // The list is passed to the chest opener even when the response carried no bonus items.
        _chestOpener.OnBonusChestRecived(bonusItems);
    }

    /// <summary>
    ///      Инициализция
    /// </summary>
    public override void Init()
    {
        base.Init();

        SingletonManager.Get(out _connectionOnline);
        SingletonManager.Get(out _httpSessionOnline);
        SingletonManager.Get(out _timeManager);
        SingletonManager.Get(out _chestOpener);
        // The subscriptions made here are removed in Dispose.
        _connectionOnline.SyncPlayerResponseRecieved += HandleSync;
        _httpSessionOnline.OpenWinstreakChestResponseReceived += HandleWinstreakOpenResponse;
    }

    /// <summary>
    ///      Загрузка данных
    /// </summary>
    public override void OnDataLoaded()
    {
        base.OnDataLoaded();
    }

    #region AvailableStackManagement

    /// <summary>
    ///     Получить доступный прогресс страйка
    /// </summary>
    /// <returns>Прогресс</returns>
    private WinStreakMessage GetAvailable()
    {
        // A finished but unclaimed stage takes priority; otherwise the highest unclaimed stage is
        // used. Example: stage 1 (complete 1), stage 2 (finished 1, complete 0) and stage 3
        // (finished 0, complete 0) give stage 2. Once stage 2 is claimed, they give stage 3. The
        // result is null when every entry has complete set.
        WinStreakMessage stage = GetFinished();
        if (stage == null)
        {
            stage = GetLast();
        }

        
        return stage;
    }
    
    /// <summary>
    ///     Получить последний активный прогресс
    /// </summary>
    /// <returns>Прогресс</returns>
    private WinStreakMessage GetLast()
    {
        WinStreakMessage last = null;
        foreach (var win in _winstreaks)
        {
            // The stage comparison runs before the complete check, so completed entries never
            // replace last; the result is the highest stage with complete 0.
            if (last == null  || win.stage > last.stage)
            {
                if (win.complete == 0)
                {
                    last = win;
                }
            }
        }

        return last;
    }

    /// <summary>
    ///     Получить первый активный прогресс
    /// </summary>
    /// <returns>Прогресс</returns>
    private WinStreakMessage GetFirst()
    {
        WinStreakMessage first = null;
        foreach (var win in _winstreaks)
        {
            // The finished and complete flags are ignored here: this returns the lowest stage
            // overall, or null for an empty array.
            if (first == null  || win.stage < first.stage)
            {
                first = win;
            }
        }

        return first;
    }

    /// <summary>
    ///     Получить активный прогресс
    /// </summary>
    /// <returns>Прогресс</returns>
    private WinStreakMessage GetFinished()
    {
        WinStreakMessage first = null;
        foreach (var win in _winstreaks)
        {
            if (first == null || win.stage < first.stage )
            {
                // Only entries with finished 1 and complete 0 qualify, and the lowest such stage
                // wins; for example, finished stages 2 and 4 give 2.
                if(win.finished == 1 && win.complete == 0)
                {
                    first = win;
                }
            }
        }

        return first;
    }

    #endregion

    #region Hierarchy

    /// <summary>
    ///     Инициализация иерархии прогресса страйков
    /// </summary>
    /// <param name="winstreakContainer">Контейнер панели страйков</param>
    public void InitHierarchy(UIWidget winstreakContainer)
    {
        PrefabsManagerNGUI prefabsManager; 
        SingletonManager.Get(out prefabsManager);
        
        // The panel prefab is instantiated under the container's transform and then deactivated
        // straight away.
        _hierarchy = prefabsManager.InstantiateIn<WinstreakPanelHierarchy>("UIWinstreakPanel", winstreakContainer.gameObject.transform);
        
        _hierarchy.gameObject.SetActive(false);
    
        // ButtonSet.Up binds the reward button to SendWinstreak in the HudButtons group.
        ButtonSet.Up(_hierarchy.getRewardButton, SendWinstreak, ButtonSetGroup.HudButtons);
            
        InitView();
        CreateTimer();
        // OnTimerTick is called once directly, so the cooldown label is filled without waiting for
        // the first timer event.
        OnTimerTick();
    }
    
    /// <summary>
    ///     Создать таймер
    /// </summary>
    private void CreateTimer()
    {
        // Any previous timer is unhooked and stopped first, so calling InitHierarchy again does
        // not leave two timers driving OnTimerTick.
        if (_timer != null)
        {
            _timer.Completeted    -= OnTimerTick;
            _timer.Stop();
            _timer = null;
        }
            
        _timer           = new UnityTimer( 1, true );
        // repeat is set so the timer keeps raising Completeted, and through it OnTimerTick.
        _timer.repeat    = true;
        _timer.Completeted    += OnTimerTick;
    }

    /// <summary>
    ///     Инилиализация представления
    /// </summary>
    private void InitView()
    {
        // With no current stage, the normal sprites are shown, the slider is hidden and the timer
        // label is shown for OnTimerTick to fill.
        if (_currentStage == null)
        {
            _hierarchy.icon.spriteName   = "winstreak_icon_norm";
            _hierarchy.border.spriteName = "border2_sliced_norm";
            _hierarchy.progressSlider.gameObject.SetActive(false);
            _hierarchy.timerLabel.gameObject.SetActive(true);
        }
        else
        {
            // The stage's points target is looked up in ContentMap.WinstreakStages by stage
            // number.
            WinstreakStagesEntries stageEntry = ContentMap.WinstreakStages[_currentStage.stage];

            // finished equal to 1 switches the icon and the border to the active sprites.
            _hierarchy.icon.spriteName   = _currentStage.finished != 1 ? "winstreak_icon_norm" : "winstreak_icon_active";
            _hierarchy.border.spriteName = _currentStage.finished != 1 ? "border2_sliced_norm" : "border2_sliced_active";
            _hierarchy.progressValue.text = $"{_currentStage.pointsAmount}/{stageEntry.points}";
            // The float cast avoids integer division; for example, 3 of 5 points gives the text
            // 3/5 and a slider value of 0.6.
            _hierarchy.progressSlider.value = (float) _currentStage.pointsAmount / stageEntry.points;
            _hierarchy.progressSlider.gameObject.SetActive(true);
            _hierarchy.timerLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    ///      Нажатие на кнопку "Получить"
    /// </summary>
    private void SendWinstreak()
    {
        if (_currentStage != null && _currentStage.finished == 1)
        {
            // A finished stage sends the open request with its stage number and opens the chest
            // window without waiting for the response. HandleWinstreakOpenResponse later passes
            // the rewards to the chest opener.
            _httpSessionOnline.SendOpenWinstreakChest(_currentStage.stage);
            OpenChestWindow(_currentStage.stage);
            
        }

        if (_currentStage != null && _currentStage.finished == 0)
        {
            WinstreakStagesEntries stageEntry = null;
            // TryGetValue leaves stageEntry null for an unknown stage, and in that case no
            // notification is shown.
            ContentMap.WinstreakStages.TryGetValue(_currentStage.stage, out stageEntry);
            
            if (stageEntry == null)
            {
                return;
            }

            // The remaining points fill the localized notification; for example, a target of 10
            // with 7 points reports 3.
            int diff = stageEntry.points - _currentStage.pointsAmount;
            
            string text = string.Format(Localisations.Get("winstreak.notif"), diff);
            MessageBroadcaster.ReportInfo(text, 230f);
        }
    }

    /// <summary>
    ///      Открытие окна с просмотром наград сундука
    /// </summary>
    /// <param name="stage">Этап страйка</param>
    private void OpenChestWindow(int stage)
    {
        Log.Info("[WinstreakController]::Open Chest Window");
        _chestOpener.OpenWindow();
    }

    /// <summary>
    ///      Таймер перерыва
    /// </summary>
    private void OnTimerTick()
    {
        // While a stage is current the tick does nothing, so the countdown runs only when
        // GetAvailable found no unclaimed stage.
        if (_currentStage != null)
        {
            return;
        }

       
        WinStreakMessage firstStrah =  GetFirst();

        // Remaining time is the lowest stage's ctime plus winStreakCooldown minus the current
        // timestamp. Example: ctime 1000, cooldown 3600 and now 4000 leave 600, which
        // TimeUtils.ToTimerCounter formats.
        int time = (int)firstStrah.ctime + ContentMap.ProjectSettings.winStreakCooldown - _timeManager.CurrentTimestamp;


        if (time > 0)
        {
            _hierarchy.timerLabel.gameObject.SetActive(true);
            _hierarchy.timerLabel.text = TimeUtils.ToTimerCounter(time);
        }
        else
        {
            // Once the cooldown has elapsed, the data is rebuilt locally, which gives a non-null
            // _currentStage and stops further countdown.
            RebuildData();
        }
    }

    /// <summary>
    ///     Перестроить данные
    /// </summary>
    private void RebuildData()
    {
        List<WinStreakMessage> streackMessages = new List<WinStreakMessage>();
        
        // The list is created empty just above, so this branch always runs. The array becomes a
        // single stage 1 entry that is unfinished, has zero points and has ctime set to now.
        if (streackMessages.Count == 0)
        {
            WinStreakMessage msg = new WinStreakMessage();
            msg.finished = 0;
            msg.ctime = _timeManager.CurrentTimestamp;
            msg.last = 0;
            msg.pointsAmount = 0;
            msg.complete = 0;
            msg.stage = 1;
            
            streackMessages.Add(msg);
        }

        _winstreaks = streackMessages.ToArray();
        
        // GetFinished finds nothing because finished is 0, so GetLast returns the new entry and
        // the view switches to stage 1 progress.
        _currentStage = GetAvailable();
        
        InitView();
    }

    #endregion
}
