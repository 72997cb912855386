/*
 * Holds three font references set on the component; it has no logic.
 */
using UnityEngine;

public class DefaultFontHolder : MonoBehaviour
{
    public UIFont ReferenceFont;
    public UIFont DefaultFont;
    public UIFont ChineseFont;
}
