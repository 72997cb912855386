/*
 * Exposes serialized references to the player info widget's health, damage and regen labels, its
 * health slider and the health widget.
 */
using UnityEngine;


public class PlayerInfoWidgetHierarchy : MonoBehaviour
{
    public UILabel healthLabel;
    public UILabel damageLabel;
    public UILabel regenLabel;
    public UISlider healthSlider;
    public UIWidget healthWidget;
}
