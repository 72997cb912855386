/*
 * Scales the render resolution for graphics quality on non-desktop devices. The first Init records
 * the screen size as a static base. Each applied quality multiplies that base by a per-quality
 * factor, passes it to Screen.SetResolution and gives the same size to NguiManager. The quality is
 * kept in persisted user settings, and when none is stored, Init saves High without changing the
 * resolution.
 */
using UnityEngine;
using EvriNex.Gui;
using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine.SceneManagement;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Player;

public class ScreenResolutionManager : PermanentSingleton
{

    public enum Quality { None, Low, Middle, High }

    private Dictionary<Quality, float> qualityCoeffs;

    /// <summary>
    /// These are static and are set only while both are zero, so the first measured size survives
    /// later Init calls, even after the resolution has been scaled down.
    /// </summary>
    private static float _baseWidth;
    private static float _baseHeight;

    private PersistanceUserSettings _settings;

    public const float MAX_ASPECT_RATIO = 2.00f;
    public const float TO_ASPECT_RATIO = 1.97f;

    public ScreenResolutionManager()
    {
        qualityCoeffs = new Dictionary<Quality, float>
        {
            { Quality.Low, 0.7f },
            { Quality.Middle, 0.85f },
            { Quality.High, 1.0f }
        };

    }

    public override void Init()
    {
        if (Math.Abs(_baseWidth) < Single.Epsilon && Math.Abs(_baseHeight) < Single.Epsilon) {
            _baseWidth = Screen.width;
            _baseHeight = Screen.height;
        }

        _settings = PersistanceManager.Get<PersistanceUserSettings>();
        // 0 is Quality.None, meaning no quality has been saved yet.
        if (_settings.graphicQuality == 0)
        {
            DefinitionGraphicsQuality();
        }
    }


    public Quality GetQuality()
    {
        // _settings is assigned in Init, so this needs Init to have run. It returns None until a
        // quality is saved.
        return (Quality)_settings.graphicQuality;
    }

    public void SetGraphicsQuality(Quality quality, bool isNeedSet, bool isNeedSave)
    {
        if (engine.system.ISystemInfo.Get.DeviceType == engine.system.DeviceType.Desktop)
            return;
        // None means reuse the saved quality. If that is also None, there is nothing to apply.
        if (quality == Quality.None)
            quality = (Quality)_settings.graphicQuality;
        if (quality == Quality.None)
        {
            Log.Error("ScreenResolutionManager::SetGraphicsQuality > quality is none");
            return;
        }
        if (isNeedSet)
        {
            SetGraphicsQuality(quality);
        }
        if (isNeedSave)
        {
            _settings.graphicQuality = (int)quality;
            PersistanceManager.Save(_settings);
        }
        // Applying already logs the result, so only the save-only path logs here.
        if (!isNeedSet)
        {
            Log.Info("ScreenResolutionManager::SetGraphicsQuality > quality: {0}", quality);
        }
    }

    private void SetGraphicsQuality(Quality quality)
    {
        // For example, a base of 1920x1080 at Middle gives 1632x918, and the int cast drops any
        // fraction. None has no factor, but the public overload returns before it could reach
        // here.
        float width = _baseWidth;
        float height = _baseHeight;
        // set quality
        width *= qualityCoeffs[quality];
        height *= qualityCoeffs[quality];
        Screen.SetResolution((int)width, (int)height, Screen.fullScreen);
        SingletonManager.Get<NguiManager>().ReinitParams(width, height);
        Log.Info("ScreenResolutionManager::SetGraphicsQuality > quality: {0}, screen: {1}x{2}", quality, width, height);
    }



    private void DefinitionGraphicsQuality()
    {
        Quality graphicsQuality = Quality.High;

        SetGraphicsQuality(graphicsQuality, false, true);
    }


    public float ScreenAspectRatio
    {
        get { return ((float)Screen.width) / Screen.height; }
    }

    public bool IsIphoneXResolution
    {
        get
        {
            return false;
        }
    }
}
