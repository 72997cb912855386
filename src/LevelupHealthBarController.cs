/*
 * Shows the HP gain between two levels as a pair of progress bars and a "+N" label placed above
 * the player on screen. Either Init overload copies the two hp values and calls the shared Init.
 * That method shows a full bar with no label when hp is unchanged, or otherwise starts a DOTween
 * sequence that fills the bars and fades the label in. The position is set one frame later from
 * the player model's position and the player camera.
 */
using CraftyMultiplayerEngine;
using DG.Tweening;
using UnityEngine;

using SolleTo.Infrastructure;
using SolleTo.Utils;
using Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using Game.Gui;

public class LevelupHealthBarController : MonoBehaviour {
    public UIProgressBar HpValueBar;
    public UIProgressBar HpValueBarNext;
    public UILabel HpValue;
    public UILabel DiffHpValue;

    /// <summary>
    /// HP of the old and new level, set by the public Init overloads before the shared Init reads
    /// them.
    /// </summary>
    private int oldHpValue_;
    private int newHpValue_;

	/// <summary>
	/// The running sequence, or null once it completes; OnDisable kills it.
	/// </summary>
	Sequence _animationSequence;

    private const float ANIMATION_TIME = 1.5f;

    public void Init(WearExpLevelsEntries oldLevelDetails, WearExpLevelsEntries newLevelDetails) { 
        oldHpValue_ = oldLevelDetails.hp;
        newHpValue_ = newLevelDetails.hp;
        Init();
    }

    public void Init( ExpLevelsEntries oldLevelDetails, ExpLevelsEntries newLevelDetails) { 
        oldHpValue_ = oldLevelDetails.hp;
        newHpValue_ = newLevelDetails.hp;

        Init();
    }

    private void Init() {
        var diffHpValue = newHpValue_ - oldHpValue_;
        var oldValue = (float)oldHpValue_ / newHpValue_;


        HpValue.text = oldHpValue_.ToString();

        // Equal hp: the main bar is full, the second bar empty, the difference label hidden, and
        // there is no animation.
        if (diffHpValue == 0) {
            HpValueBar.value = 1f;
            HpValueBarNext.value = 0;
            DiffHpValue.gameObject.SetActive(false);
        }
        else {
            HpValueBar.value = 0;
            HpValueBarNext.value = 0;

            DiffHpValue.gameObject.SetActive(true);
            // Old 100 and new 120 give "+20"; the label starts transparent and fades in during the
            // animation.
            DiffHpValue.text = string.Format("+{0}", (diffHpValue));
            DiffHpValue.alpha = 0;
            StartAnimation();
        }

        // Deferred to the next update, so the model position and camera are read then.
        UnityEvent.OnNextUpdate(() => {
            var myPlayerManager = SingletonManager.Get<MyPlayerManager>();
            var cameraManager = SingletonManager.Get<CameraManager>();
            SetPosition(
                myPlayerManager.model.Position,
                cameraManager.PlayerCamera);
        });
    }

    void OnDisable() {
        if (_animationSequence != null) {
            // Kill(true) completes the sequence first, so the bars and label end at their final
            // values.
            _animationSequence.Kill(true);
        }
    }

    public void OnAnimationEvent() {
    }

    public void SetPosition(Vector3 modelPosition, Camera camera) {
        // Lifts the point 4.5 world units above the model before projecting it.
        modelPosition.y += 4.5f;
        var pos = camera.WorldToScreenPoint(modelPosition);
        var center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);

        // Screen pixels measured from the screen center, matching a UI origin at the center.
        var newPos = pos - center;

        var nguiManager = SingletonManager.Get<NguiManager>();
        var rootHeight = nguiManager.UiRoot.GetComponent<UIRoot>().activeHeight;
        // Converts pixels to NGUI units: with activeHeight 720 on a 1080-pixel screen the factor
        // is about 0.667, so 300 pixels above center becomes 200 units.
        var viewHeight = (float)rootHeight / Screen.height;
        newPos *= viewHeight;

        this.transform.localPosition = newPos;
    }

    /// <summary>
    /// Timeline: from 0 to 1.5 s the main bar goes from its current value (0 after Init) to 0.75.
    /// At 1 s the second bar starts at 0.75 and reaches 1 at 2.5 s, while the label fades in until
    /// 2.2 s.
    /// </summary>
    private void StartAnimation() {
        _animationSequence = DOTween.Sequence();
        _animationSequence
            .Insert(0f, DOTween.To(s => {
                            HpValueBar.value = s;
                        }, HpValueBar.value, 0.75f, ANIMATION_TIME))
            .Insert(1f, DOTween.To(a => {
                            DiffHpValue.alpha = a;

                        }, 0, 1f, 1.2f))
            .Insert(1f, DOTween.To(s => {
                            HpValueBarNext.value = s;
                        }, 0.75f, 1f, ANIMATION_TIME))
            .OnComplete(() => {
                // Cleared so OnDisable does not kill a finished sequence.
                _animationSequence = null;
            });
    }
}
