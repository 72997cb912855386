/*
 * Marker component for a tutorial arrow; it holds no fields or logic.
 */
using UnityEngine;

public class UITutorialArrowHierarchy : MonoBehaviour 
{
}
