/*
 * Runs the social-link buttons: outside Russian localisation the VK button is removed and the grid
 * turned on to lay out what remains. Each click opens the matching URL from client settings,
 * resets the button's default colour to white and plays the click sound.
 */
#region Usings

using System;
using SolleTo.Infrastructure;
using EvriNex.Sounds;

using UnityEngine;
using EvriNex.Content;

#endregion

public class UISettingsSocialGroup : MonoBehaviour
{
    public UIGrid grid;
    public UIButton btnVk;
    public UIButton btnFb;

    private void Awake()
    {
        if (!Localisations.lang.Equals("ru"))
        {
            Destroy(btnVk.gameObject);           
            // Unity destroys objects at the end of the frame, so the grid is enabled one update
            // later, once the removed button is gone.
            UnityEvent.OnNextUpdate(() => { grid.enabled = true; });
        }
    }

    public void OnBtnVkClick()
    {
        Application.OpenURL(GameEngineContentMap.ClientSettings.socialVkUrl);
        btnVk.defaultColor = Color.white;
        SingletonManager.Get<SoundManagerBridge>().SoundClick();
    }

    public void OnBtnFbClick()
    {
        Application.OpenURL(GameEngineContentMap.ClientSettings.socialFbUrl);
        btnFb.defaultColor = Color.white;
        SingletonManager.Get<SoundManagerBridge>().SoundClick();
    }
}
