/*
 * Holds references for a looping scroll widget with a fight button, plus tuning values. On Awake
 * it runs a coroutine that disables the glow animator and waits one frame. It then switches every
 * UITexture under the animator on for one frame and off again. Only after that is the animator
 * re-enabled, so each frame texture has been active once before the animation drives it.
 */
using System.Collections;
using UnityEngine;

public class CasinoWidgetHierarchy : MonoBehaviour
{
  public LoopScroll loopScroll;
  public UIButton fightButton;
  public UILabel fightButtonTitle;
  public UILabel fightButtonCopyTitle;
  public UISprite glowEnd;
  public Animator glowScrollAnimator;
  public bool showFairAnimation = true;
  public float timeCoeffFairAnimation = 0.4f;
  public float delayGoToFight = 2f;
  [Header("-= For Jane =-")]
  public bool invokeCallback = true;

  private void Awake()
  {
    StartCoroutine(CacheTextureProcess());
  }

  IEnumerator CacheTextureProcess()
  {
    glowScrollAnimator.enabled = false;

    yield return null;

    // The true argument includes inactive children, which is needed because the frames are
    // expected to start hidden.
    UITexture[] frames = glowScrollAnimator.GetComponentsInChildren<UITexture>(true);

    // With no textures found the coroutine ends here and the animator stays disabled.
    if (frames == null || frames.Length == 0)
    {
      yield break;
    }

    for (int i = 0; i < frames.Length; i++)
    {
      frames[i].gameObject.SetActive(true);
    }
    yield return null;
    for (int i = 0; i < frames.Length; i++)
    {
      frames[i].gameObject.SetActive(false);
    }

    glowScrollAnimator.enabled = true;
  }
}
