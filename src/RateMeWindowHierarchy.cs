/*
 * Exposes serialized references for the rate window: close-for-now and close-forever buttons with
 * labels, empty and full star sprites, reward widgets and labels, the rating group and prompt,
 * star line widgets, and an array of star buttons.
 */
using UnityEngine;

public class RateMeWindowHierarchy : MonoBehaviour
{
    public UIButton closeForNowButton;
    public UIButton closeForeverButton;
    public UILabel closeForNowLabel;
    public UILabel closeForeverLabel;

    public UISprite emptyStar;
    public UISprite fullStar;

    public UIWidget rewardWidget;
    public UILabel rewardAmontLabel;
    public UILabel rewardTitleLabel;

    public UIWidget rateGroupWidget;
    public UILabel ratePrompt;
    public UIWidget starLineWidget;
    public UIWidget starLineAnchorWidget;

    public UIButton[] starsButtons;
}
