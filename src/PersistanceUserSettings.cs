using System;

/// <summary>
/// The player's settings: language (empty until chosen: the system language is taken then),
/// sound, controls, graphics, what was already shown, and the level last synced.
/// </summary>
[Serializable]
public class PersistanceUserSettings
{
    public string lang = string.Empty;

    public bool musicOn = true;
    public bool soundOn = true;
    public int musicVolume = 100;
    public int soundVolume = 100;

    public float touchSensitivity = 0.5f;
    public float touchAcceleration = 0.5f;
    public float fieldOfView = 60f;
    public bool isUseAutoAim = true;
    public bool isUseAutoFire = true;
    public bool isUserAutoChangeWeapon = true;

    /// <summary>
    /// A ScreenResolutionManager.Quality; 0 means none chosen yet.
    /// </summary>
    public int graphicQuality;

    public bool isRecommendedInventoryLeftWidget;
    public bool isRecommendedInventoryRightWidget;
    public bool isRecommendedInventoryPowerWidget;

    public string newsVersion = string.Empty;
    public int newsShows;

    public int playerLevel;
    public int playerXp;
}
