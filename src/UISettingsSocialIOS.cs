/*
 * Shows its widget only in iOS builds, setting the social container height to 308, and hides it
 * elsewhere. On every platform it then shows either the signed-in or the failed marker from the
 * Game Center manager's auth flag.
 */
using UnityEngine;
using Game;

using EvriNex.Sounds;

public class UISettingsSocialIOS : MonoBehaviour 
{
    public UIWidget socialContainer;
    public UIWidget authed;
    public UIWidget failed;

    private GameCenterIOSManager _gameCenterManager;
    
    private void OnEnable()
    {
        var widget = GetComponent<UIWidget>();
        if (CompileConstants.IOS)
        {
            widget.gameObject.SetActive(true);
            socialContainer.height = 308;
        }
        else
        {           
            widget.gameObject.SetActive(false);
        }

        var gcAuthed = false;
        // When no Game Center manager is registered, gcAuthed stays false and the failed marker is
        // shown.
        if (SingletonManager.TryGet(out _gameCenterManager))
        {
            gcAuthed = _gameCenterManager.IsGameCenterAuth;
        }

        authed.gameObject.SetActive(gcAuthed);
        failed.gameObject.SetActive(!gcAuthed);    
    }
}
