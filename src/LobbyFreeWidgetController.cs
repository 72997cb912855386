/*
 * Drives a lobby speech-bubble widget that follows the TYPE_NEXT shape on screen and shows
 * greeting, random or ad text. Init subscribes to shape readiness and HUD changes, and InitUI must
 * run after it to create the widget under the HUD's free container. The shape is found either when
 * its ready event arrives or lazily on the next HUD switch. While the HUD shows the lobby, the
 * widget is repositioned every Update.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Managers;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.ShapeEngine;
using System.Collections.Generic;
using Game.Gui;

public class LobbyFreeWidgetController : Singleton
{
	/// <summary>
	/// This is static, so the greeting is shown once per app session across instances, and it stays
	/// true until a nickname exists.
	/// </summary>
	private static bool _firstLoad = true;

	private UILobbyFreeWidgetHierarchy _root;
	private HudStateSwitcher _hudStateSwitcher;
	private ShapeManager _shapeManager;
	private ShapeInstance _shapeAd;
	private Vector3 _shapeAdPosition;

	private LobbyTextBubbleState _bubbleState;

	private string _bubleTextAds = "ui.lobby.ad.free";
	private string _bubleTextHello = "ui.lobby.ad.hello";
	/// <summary>
	/// Each entry is equally likely to be picked when the random-text branch wins.
	/// </summary>
	private List<string> _bubleTextsRandom = new List<string>()
	{
		"ui.lobby.ad.phrase1",
		"ui.lobby.ad.phrase2",
		"ui.lobby.ad.phrase3",
		"ui.lobby.ad.phrase4",
		"ui.lobby.ad.phrase5",
		"ui.lobby.ad.phrase6",
		"ui.lobby.ad.phrase7",
		"ui.lobby.ad.phrase8"
	};

	public override void Init()
	{
		SingletonManager.Get(out _shapeManager);
		SingletonManager.Get(out _hudStateSwitcher);

		_shapeManager.OnShapeReady += OnShapeReady;
		_hudStateSwitcher.Changed += OnHudSwitched;
	}
	
	public void InitUI(LobbyHud hud)
	{
		SingletonManager.Get(out PrefabsManagerNGUI pm);

		_root = pm.InstantiateIn<UILobbyFreeWidgetHierarchy>("UILobbyFreeWidget", hud.FreeContainer.gameObject.transform);
		
		InitBubbleText();
		
		// Clicking either the character or the bubble reports an ad click only while the ad text
		// is showing, then picks new text.
		ButtonSet.Up(_root.buttonMon, () => { if(_bubbleState == LobbyTextBubbleState.Ads) hud.ReportChestAdButtonClicked();
											  InitBubbleText(); }, ButtonSetGroup.HudButtons, true, false);

		ButtonSet.Up(_root.buttonBubble, () => { if(_bubbleState == LobbyTextBubbleState.Ads) hud.ReportChestAdButtonClicked();
												 InitBubbleText(); }, ButtonSetGroup.HudButtons, true, false);
	}

	private void InitBubbleText()
	{
		if(_firstLoad)
		{
			var nickManager = SingletonManager.Get<PlayerNicknameManager>();
			
			if(string.IsNullOrEmpty(nickManager.Nickname))
			{
				// With no nickname yet, the label is left unchanged and the greeting waits for the
				// nickname change event.
				nickManager.OnNicknameChanged += OnNickEntered;
				return;
			}
			
			_firstLoad = false;
			_root.label.text = UtilsLocalization.Localize(_bubleTextHello, nickManager.Nickname);
			_bubbleState = LobbyTextBubbleState.Hello;
		}
		else
		{
			var rndValue = UnityEngine.Random.Range(0.0f, 1.0f);
			// Example: with adRandomTextProb 0.3, a roll of 0.2 shows a random phrase and a roll
			// of 0.5 shows the ad text with the reward.
			if(rndValue < Content.ContentMap.ProjectSettings.adRandomTextProb)
			{
				// The int overload of Random.Range excludes the upper bound, so the index stays
				// within 0..Count-1.
				var txt = _bubleTextsRandom[UnityEngine.Random.Range(0, _bubleTextsRandom.Count)];
				_root.label.text = UtilsLocalization.Localize(txt);
				_bubbleState = LobbyTextBubbleState.Text;
			}
			else
			{
				_root.label.text = UtilsLocalization.Localize(_bubleTextAds, Content.ContentMap.ProjectSettings.adViewReward);
				_bubbleState = LobbyTextBubbleState.Ads;
			}
		}
	}
	
	private void OnNickEntered()
	{
		var nick = SingletonManager.Get<PlayerNicknameManager>();
		// Unsubscribing first keeps a later nickname change from rerunning this path.
		nick.OnNicknameChanged -= OnNickEntered;
		InitBubbleText();
	}
	
	private void UpdateUIWidgetPosition()
	{
		if (_root == null || _shapeAd == null)
			return;

		var pos = _shapeAd.Container.transform.position;
		// Lifts the anchor 2.4 world units above the shape so the bubble sits over it.
		pos.y += 2.4f;
		
		var cm = SingletonManager.Get<CameraManager>();
		var posOnScreen = cm.PlayerCamera.WorldToScreenPoint(pos);
		posOnScreen.z = 0;

		var nm = SingletonManager.Get<NguiManager>();
		// Converts screen pixels (origin bottom-left) to an offset from the screen centre, scaled
		// by the NGUI aspect factor; e.g. point (1060, 640) with centre (960, 540) gives (100,
		// 100) before scaling.
		var screenPos = (posOnScreen - nm.ScreenCenter);
		screenPos *= nm.AspectRatio;

		_root.transform.localPosition = screenPos;
	}
	
	private void OnHudSwitched()
	{
		// Returns early until the TYPE_NEXT shape exists.
		if (ValidateShape() == null) return;
		
		_shapeAd.Active = _hudStateSwitcher.SelectedType.Contains(HudTag.Lobby);
		if (_shapeAd.Active)
		{
			// The position is rebuilt from the recorded base position each time, so resolution
			// offsets do not accumulate.
			_shapeAd.Transform.position = _shapeAdPosition + LobbyResolutionHelper.GetMonAddPosition();
			_shapeAd.Transform.localScale = LobbyResolutionHelper.GetMonScale();
		}

		if (SingletonManager.TryGet(out UnityEvent _unityEvent))
		{
			// Removing the handler before adding it keeps repeated lobby switches from registering
			// it twice.
			_unityEvent.Unsubscribe(UnityEventType.Update, UpdateUIWidgetPosition);
			if (_shapeAd.Active)
			{
				_unityEvent.Subscribe(UnityEventType.Update, UpdateUIWidgetPosition);
			}
		}
	}

	private ShapeInstance ValidateShape()
	{
		if (_shapeAd != null)
		{
			return _shapeAd;
		}

		_shapeAd = _shapeManager.Shapes.FirstOrDefault(shapeData => shapeData.typeId == ShapeType.TYPE_NEXT);
		if (_shapeAd != null)
		{
			_shapeAd.IsForceActiveByVisible = false;
			// Records the base position that later HUD switches offset from.
			_shapeAdPosition = _shapeAd.Transform.position;
		}

		return _shapeAd;
	}

	private void OnShapeReady(object sender, ShapeEventArgs args)
	{
		if (args.Shape.typeId == ShapeType.TYPE_NEXT)
		{
			// A ready event replaces any shape found earlier and resets the base position.
			_shapeAd = args.Shape;
			_shapeAd.IsForceActiveByVisible = false;
			_shapeAdPosition = _shapeAd.Transform.position;
			UpdateUIWidgetPosition();
		}
	}
	
	public override void Dispose()
	{
		// The manager references are null if Init never ran, hence the checks.
		if (_hudStateSwitcher != null)
		{
			_hudStateSwitcher.Changed -= OnHudSwitched;
		}

		if (_shapeManager != null)
		{
			_shapeManager.OnShapeReady -= OnShapeReady;
		}
	}
}
