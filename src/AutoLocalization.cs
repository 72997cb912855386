/*
 * On start, sets this object's UILabel text to the localized string for localizationKey; without a
 * label it does nothing.
 */
using UnityEngine;

public class AutoLocalization : MonoBehaviour 
{
    public string localizationKey;

    void Start () 
    {
        var label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        label.text = Localisations.Get(localizationKey);
    }
}
