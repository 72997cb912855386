/*
 * Animates the upgrade title once the item upgrade animation signals completion. The star squeezes
 * flat, the level text switches to the value stored by SetValue, then the star springs back while
 * an optional max label slides out and fades in. When done, it raises its own static
 * OnAnimationCompleted so later steps can chain.
 */
using System;
using SolleTo.Utils;
using DG.Tweening;
using UnityEngine;

public class ShopHudUpgradeTitle : MonoBehaviour
{
    private const float STAR_ANIM_DURATION = 0.25f;

    public ObjectHorizontalPositioner positioner;
    public UISprite star;
    public UILabel maxText;
    public UILabel levelText;

    private Sequence tween;
    private int newLevel;
    private bool isMaxUpgrade;

    public static event Action OnAnimationCompleted = delegate { };

    private void Awake()
    {
        // The event is static, so the handler is removed in OnDestroy to keep a destroyed title
        // from being called.
        ShopHudItemAnimatedUpgrade.OnAnimationCompleted += StartAnimation;
    }

    private void OnDestroy()
    {
        ShopHudItemAnimatedUpgrade.OnAnimationCompleted -= StartAnimation;
    }

    public void SetValue(int newLevel, bool isMaxUpgrade)
    {
        this.newLevel = newLevel;
        this.isMaxUpgrade = isMaxUpgrade;
    }

    public void StartAnimation()
    {
        Log.Info("ShopHudUpgradeTitle::StartAnimation");
        if (positioner != null)
        {
            // Disabled while the tweens move children; CompleteAnimation sets up a timer to
            // re-enable it.
            positioner.enabled = false;
        }
        
        var starPos = star.transform.localPosition;
        // The max label starts on the star, invisible, and ends 85 units to its right.
        maxText.transform.localPosition = starPos;
        var newMaxTextPos = new Vector3(starPos.x + 85, starPos.y, starPos.z);
        maxText.alpha = 0;
        maxText.gameObject.SetActive(isMaxUpgrade);

        // Kills a running sequence; tweens already started from its callbacks are separate and
        // keep running.
        tween?.Kill();
        // Each callback starts a free tween, and the following interval of the same length waits
        // for it. The text swaps when the star has zero width, about 0.25 s in, and the sequence
        // ends about 0.5 s in.
        tween = DOTween.Sequence()
            .AppendCallback(() =>
            {
                DOTween.To(() => star.transform.localScale, s => star.transform.localScale = s, new Vector3(0f, 1.5f, 1f),
                    STAR_ANIM_DURATION).SetEase(Ease.InOutQuad);
            })
            .AppendInterval(STAR_ANIM_DURATION)
            .AppendCallback(ChangeValue)
            .AppendCallback(() =>
            {
                DOTween.To(() => star.transform.localScale, s => star.transform.localScale = s,
                    new Vector3(1f, 1f, 1f),
                    STAR_ANIM_DURATION);
                DOTween.To(() => maxText.transform.localPosition, pos => maxText.transform.localPosition = pos,
                    newMaxTextPos, STAR_ANIM_DURATION);
                DOTween.To(() => maxText.alpha, a => maxText.alpha = a, 1, STAR_ANIM_DURATION);
            })
            .AppendInterval(STAR_ANIM_DURATION)
            .OnComplete(CompleteAnimation);
    }

    private void CompleteAnimation()
    {
        Log.Info("ShopHudUpgradeTitle::CompleteAnimation");
        OnAnimationCompleted.Invoke();
        if (positioner != null)
        {
            var timer = new UnityTimer(0.5f, true, false);
            timer.Completeted += () => positioner.enabled = true;
        }
    }

    private void ChangeValue()
    {
        levelText.text = newLevel.ToString();
    }
}
