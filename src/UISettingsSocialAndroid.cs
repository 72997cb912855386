/*
 * Shows its widget only in Android or editor builds, where it also sets the social container
 * height to 308, and hides it on every other platform.
 */
using UnityEngine;

public class UISettingsSocialAndroid : MonoBehaviour
{
    public UIWidget socialContainer;

    private void OnEnable()
    {
        var widget = GetComponent<UIWidget>();

        if (CompileConstants.ANDROID || CompileConstants.EDITOR)
        {
            widget.gameObject.SetActive(true);
            socialContainer.height = 308;
        }
        else
        {
            widget.gameObject.SetActive(false);
        }
    }
}
