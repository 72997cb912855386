/*
 * References for a language list: a grid, one language item and a label.
 */
using UnityEngine;

public class LangSelectionHierarchy : MonoBehaviour
{
	public UIGrid Grid;
	public LangSelectionItemHierarchy LanguageItem;
	public UILabel label;
}
