/*
 * Exposes serialized references for a nickname display: a container, camera-following and
 * camera-relative scaling components, nickname and level labels, and health and armor sliders.
 */
using UnityEngine;

public class NicknameHierarchy : MonoBehaviour
{
    public GameObject container;
    public PlayerNickFollowCamera followCamera;
    public ScaleRelativeToCamera scaleRelativeToCamera;

    public UILabel nicknameLabel;
    public UILabel levelLabel;
    public UISlider healthSlider;
    public UISlider armorSlider;
}
