/*
 * Keeps the lobby HUD's name widget positioned above the local player's model on screen. Each HUD
 * state change repositions the widget once and drops the Update subscription. Only when the lobby
 * tag is selected does it fetch the widget and subscribe again, so tracking runs only in the
 * lobby.
 */
using System;
using UnityEngine;

using EvriNex.Player;
using SolleTo.Infrastructure;

using EvriNex;
using EvriNex.Infrastructure;

using EvriNex.Managers;
using SolleTo.Utils;
using EvriNex.Gui;
using Game.Gui;

public class LobbyNameWidgetController : Singleton
{
	private MyPlayerManager _myPlayerManager;
	private HudStateSwitcher _hudStateSwitcher;

	private UIWidget _nameWidget;

	public override void Init()
	{
		SingletonManager.Get(out _myPlayerManager);
		SingletonManager.Get(out _hudStateSwitcher);

		_hudStateSwitcher.Changed += OnHudSwitched;
	}

	private void OnHudSwitched()
	{
		// This runs before the widget is fetched, so it moves the previously fetched widget, if
		// any.
		UpdateUIWidgetPosition();
		
		if (SingletonManager.TryGet(out UnityEvent _unityEvent))
		{
			_unityEvent.Unsubscribe(UnityEventType.Update, UpdateUIWidgetPosition);
		}
		
		if (_hudStateSwitcher.SelectedType.Contains(HudTag.Lobby))
		{
			_nameWidget = GuiModuleHolder.Get<LobbyHud>().NameWidget;
			// _unityEvent is null when TryGet fails, and then no per-frame tracking is set up.
			if (_unityEvent != null)
				_unityEvent.Subscribe(UnityEventType.Update, UpdateUIWidgetPosition);
		}
	}
	
	private void UpdateUIWidgetPosition()
	{
		if (_nameWidget == null)
		{
			return;
		}

		var playerPos = _myPlayerManager.entity.Controller.Model.Position;
		// The vertical offset above the model comes from the resolution helper rather than from a
		// constant.
		playerPos.y += LobbyResolutionHelper.GetPersNameWidgetShift();
		
		var cm = SingletonManager.Get<CameraManager>();
		var posOnScreen = cm.PlayerCamera.WorldToScreenPoint(playerPos);
		posOnScreen.z = 0;

		var nm = SingletonManager.Get<NguiManager>();
		var screenPos = (posOnScreen - nm.ScreenCenter);
		screenPos *= nm.AspectRatio;
		
		_nameWidget.transform.localPosition = screenPos;
	}
	
	public override void Dispose()
	{
		if (_hudStateSwitcher != null)
		{
			_hudStateSwitcher.Changed -= OnHudSwitched;
		}
	}
}
