/*
 * Switches the HUD state while windows are open and shows or hides the cursor around the Alt key.
 * When a window opens, it remembers the HUD type in use and switches to a type chosen by the front
 * window's type. HUD changes made elsewhere while windows are open update the remembered type.
 * When the last window closes, the remembered type is restored and reset to -1. Alt shows the
 * cursor, and the Update loop hides it again once Alt is released and no window is open. Init
 * subscribes the handlers and must run before OnLogicLoaded.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Gui;
using EvriNex.Player;

using UnityEngine;

namespace EvriNex.Managers
{
    public class ControlModeManager : Singleton
    {
        private CursorManager cursorManager_;
        private HudStateSwitcher hudStateSwitcher_;
        private InputManager inputManager_;
        private MyPlayerManager myPlayerManager_;
        private UnityEvent unityEvent_;
        private WindowsManager windowsManager_;

        /// <summary>
        /// HUD type to restore after windows close; zero or below means none is remembered.
        /// </summary>
        private long currentType_;
        /// <summary>
        /// Set while HandleWindowsCountChanged switches the HUD, so the Changed events its own
        /// Switch calls raise do not overwrite the remembered type.
        /// </summary>
        private bool lock_;
        /// <summary>
        /// Set when the cursor was shown or windows changed; UnityUpdate clears it once Alt is up.
        /// </summary>
        private bool checkCursorLock_ = true;

        public override void Dispose()
        {
            windowsManager_.WindowsCountChanged -= HandleWindowsCountChanged;
            inputManager_.ButtonPressed -= HandleButtonPressed;
            hudStateSwitcher_.Changed -= HandleHudStateSwitcherChanged;
        }

        public override void Init()
        {
            SingletonManager.Get(out inputManager_);
            SingletonManager.Get(out unityEvent_);
            SingletonManager.Get(out cursorManager_);
            SingletonManager.Get(out windowsManager_);
            SingletonManager.Get(out hudStateSwitcher_);
            SingletonManager.TryGet(out myPlayerManager_);

            windowsManager_.WindowsCountChanged += HandleWindowsCountChanged;
            inputManager_.ButtonPressed += HandleButtonPressed;
            
            ButtonSet.EnableGroup(ButtonSetGroup.HudButtons, true);
            cursorManager_.SetVisiblePlease(this, false);
            UpdateState();
        }

        private void HandleHudStateSwitcherChanged()
        {
            // Only nonzero types from outside this class are remembered, and then the window
            // mapping is applied again on top.
            if (!lock_ && hudStateSwitcher_.SelectedType != 0)
            {
                currentType_ = hudStateSwitcher_.SelectedType;
                HandleWindowsCountChanged();
            }
        }

        public override void OnLogicLoaded()
        {
            unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
            // Applies the current window state once when logic is loaded.
            HandleWindowsCountChanged();
        }
        
        public void UpdateState()
        {
            if (myPlayerManager_ != null && myPlayerManager_.model != null)
            {
                
            }
        }

        private void HandleButtonPressed(object sender, InputEventArgs e)
        {
            if (e.keyCode == KeyCode.LeftAlt || e.keyCode == KeyCode.RightAlt)
            {
                cursorManager_.SetVisiblePlease(this, true);
                checkCursorLock_ = true;
                UpdateState();
            }
        }

        private void HandleWindowsCountChanged()
        {
            lock_ = true;
            checkCursorLock_ = true;
            UpdateState();

            if (windowsManager_.AnyWindowIsOpen)
            {
                // Keeps an earlier remembered type when another window opens on top of an open
                // one.
                if (currentType_ <= 0)
                {
                    currentType_ = hudStateSwitcher_.SelectedType;
                }

                // Removing before adding keeps the handler attached at most once across repeated
                // calls.
                hudStateSwitcher_.Changed -= HandleHudStateSwitcherChanged;
                hudStateSwitcher_.Changed += HandleHudStateSwitcherChanged;

                switch (windowsManager_.FrontWindowType)
                {
                    case WindowType.Inventory:
                        hudStateSwitcher_.Switch(40962);
                        break;
                    case WindowType.HiderInventory:
                        hudStateSwitcher_.Switch(59023365);
                        break;
                    case (WindowType.Shop):
                    case (WindowType.GameMode):
                        hudStateSwitcher_.Switch(160);
                        break;
                    case (WindowType.Default):
                    case (WindowType.BattleStatsTableResult):
                        hudStateSwitcher_.Switch(0);
                        break;
                    case (WindowType.BattleStatsTableInitial):
                        // Switches only when EnumUtils.Contains finds that the selected type does
                        // not already hold this value.
                        if (!EnumUtils.Contains(hudStateSwitcher_.SelectedType, 4235776))
                        {
                            hudStateSwitcher_.Switch(4235776);
                        }

                        break;
                }
            }
            else
            {
                // Detached before restoring, so the restore is not recorded as a new remembered
                // type.
                hudStateSwitcher_.Changed -= HandleHudStateSwitcherChanged;

                // Restores only once; -1 marks that nothing is left to restore.
                if (currentType_ > 0)
                {
                    hudStateSwitcher_.Switch(currentType_);
                    currentType_ = -1;
                }
            }

            lock_ = false;
        }

        private void UnityUpdate()
        {
            if (checkCursorLock_)
            {
                // Waits for Alt to be released before deciding; the cursor stays visible while a
                // window is open.
                if (!inputManager_.Alt)
                {
                    checkCursorLock_ = false;

                    if (!windowsManager_.AnyWindowIsOpen)
                    {
                        cursorManager_.SetVisiblePlease(this, false);
                        UpdateState();
                    }
                }
            }
        }
    }
}
