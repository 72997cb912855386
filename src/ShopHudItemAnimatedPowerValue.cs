/*
 * Shows a number as a row of child digit labels and animates it to nextValue. When
 * ShopHudUpgradeTitle raises its completion event, it fades and slides the sibling PowerDiffValue
 * label, then animates the digits one at a time from the left. Each digit grows and tints, swaps
 * its text, and shrinks back to white while the next digit begins. After the last digit, a short
 * timer re-enables the parent positioner, resizes this widget to the summed width of its active
 * labels, and raises OnAimationCompleted. While enabled, the object takes slot 2 of the
 * positioner's list and restores the previous occupant on disable; RememberNextValue must set the
 * target before the animation starts.
 */
using System;
using System.Collections.Generic;
using SolleTo.Utils;
using DG.Tweening;
using UnityEngine;

public class ShopHudItemAnimatedPowerValue : MonoBehaviour
{
    public int nextValue;

    private ObjectHorizontalPositioner positioner;

    private List<UILabel> digits = new List<UILabel>();
    private UILabel diffValueLabel;
    private Color colorToTop = new Color(1, 196f / 255f, 48f / 255, 1);
    private Color colorToBottom = new Color(188f / 255f, 112f / 255, 0, 1);
    private const float ANIM_DIFF_VALUE_DURATION = 0.5f;
    private const float DIGIT_ANIM_DURATION = 0.12f;
    
    /// <summary>
    /// Index of the next digit to animate, shared across the chained digit sequences; reset in
    /// CompleteDiffValueAnimation and advanced in SetValueToDigitWithAnimation.
    /// </summary>
    private int i = 0;

    private Vector3 startDiffValueLabelPos;
    
    public event Action OnAimationCompleted = delegate {  };
    
    private Sequence tween;
    private GameObject old;

    private void Awake()
    {
        positioner = transform.parent.GetComponent<ObjectHorizontalPositioner>();
        // Children are taken in hierarchy order, and GetDigits yields the most significant digit
        // first, so the first child shows the leftmost digit.
        foreach (Transform digit in transform)
        {
            digits.Add(digit.GetComponent<UILabel>());
        }
        
        // The static event is held from Awake to OnDestroy, so a disabled instance still responds
        // to it.
        ShopHudUpgradeTitle.OnAnimationCompleted += StartAnimation;
    }

    private void Start()
    {
        diffValueLabel = transform.parent.Find("PowerDiffValue").GetComponent<UILabel>();
        startDiffValueLabelPos = diffValueLabel.transform.localPosition;
    }

    private void OnEnable()
    {
        // Remembers slot 2's occupant so OnDisable can put it back.
        old = positioner.objects[2];
        positioner.objects[2] = this.gameObject;
    }

    private void OnDisable()
    {
        positioner.objects[2] = old;
    }

    private void OnDestroy()
    {
        ShopHudUpgradeTitle.OnAnimationCompleted -= StartAnimation;
    }
    
    public void StartAnimation()
    {
        Log.Info("ShopHudItemAnimatedPowerValue::StartAnimation");
        StartDiffValueLabelAnimation();
    }

    private void StartDiffValueLabelAnimation()
    {
        // Killing a running sequence keeps its completion from starting a second digit chain.
        if (tween != null)
        {
            tween.Kill();
        }

        // Keeps the positioner from moving objects during the animation; AnimationCompleted turns
        // it back on.
        positioner.enabled = false;
        
        diffValueLabel = transform.parent.Find("PowerDiffValue").GetComponent<UILabel>();
        
        Vector3 newPos = transform.localPosition;
        // The diff label slides to 10 units left of this object's own position.
        newPos = new Vector3(newPos.x - 10, newPos.y, newPos.z);

        tween = DOTween.Sequence().AppendCallback(() =>
        {
            // The fade lasts 1 s, but the sequence waits only 0.5 s, so the digits start while the
            // fade is still running.
            DOTween.To(() => diffValueLabel.alpha, a => diffValueLabel.alpha = a, 0, 1);
            DOTween.To(() => diffValueLabel.transform.localPosition, pos => diffValueLabel.transform.localPosition = pos, newPos, ANIM_DIFF_VALUE_DURATION);
        }).AppendInterval(ANIM_DIFF_VALUE_DURATION).OnComplete(CompleteDiffValueAnimation);
    }

    private void CompleteDiffValueAnimation()
    {
        i = 0;
        SetValueToDigitWithAnimation(i, GetDigitFromInt(nextValue, i));
    }

    private void SetValueToDigitWithAnimation(int index, int digit)
    {
        i++;
        UILabel digitLabel = digits[index];
        // The text that is shown is recomputed here from nextValue and index.
        int newDigit = GetDigitFromInt(nextValue, index);
        // The grow-and-tint tweens start at once; after the 0.12 s interval the text swaps and the
        // next digit starts, and the trailing callback starts the shrink back to white at that
        // same end point.
        DOTween.Sequence().AppendCallback(()=>
        {
            DOTween.To(() => digitLabel.transform.localScale, s => digitLabel.transform.localScale = s,
                new Vector3(1.15f, 1.15f, 1.0f), DIGIT_ANIM_DURATION).SetEase(Ease.InOutQuad);
            DOTween.To(() => digitLabel.gradientTop, c => digitLabel.gradientTop = c, colorToTop, DIGIT_ANIM_DURATION);
            DOTween.To(() => digitLabel.gradientBottom, c => digitLabel.gradientBottom = c, colorToBottom, DIGIT_ANIM_DURATION);
        }).AppendInterval(DIGIT_ANIM_DURATION).OnStepComplete(() =>
        {
            SetDigitValue(digitLabel, newDigit);
            CheckNextDigitAnimation();
            
        }).AppendCallback(() =>
        {
            DOTween.To(() => digitLabel.transform.localScale, s => digitLabel.transform.localScale = s,
                new Vector3(1, 1, 1), DIGIT_ANIM_DURATION).SetEase(Ease.InOutQuad);
            DOTween.To(() => digitLabel.gradientTop, c => digitLabel.gradientTop = c, Color.white, DIGIT_ANIM_DURATION);
            DOTween.To(() => digitLabel.gradientBottom, c => digitLabel.gradientBottom = c, Color.white, DIGIT_ANIM_DURATION);
        });
    }

    private void CheckNextDigitAnimation()
    {
        // Example: for nextValue 205 there are three digits, so i runs 1, 2, 3 and the third step
        // ends the chain.
        if (i < GetDigitsCount(nextValue))
        {
            SetValueToDigitWithAnimation(i, GetDigitFromInt(nextValue, i));
        }
        else
        {
            AnimationCompleted();
        }
    }

    private void AnimationCompleted()
    {
        Log.Info("ShopHudItemAnimatedPowerValue::AnimationCompleted");

        // Waits three digit durations, 0.36 s, which leaves the last digit's 0.12 s shrink time to
        // finish before resizing.
        var timer = new UnityTimer(DIGIT_ANIM_DURATION * 3f, true, false);
        timer.Completeted += () =>
        {
            if (positioner != null)
            {
                positioner.enabled = true;
            }

            ResizeContainer();
            OnAimationCompleted();
        };
    }

    private void SetDigitValue(UILabel digitLabel, int newDigit)
    {
        digitLabel.gameObject.SetActive(true);
        digitLabel.text = newDigit.ToString();
    }

    /// <summary>
    /// Example: index 1 of 205 gives 0; an index past the last digit also gives 0.
    /// </summary>
    private int GetDigitFromInt(int value, int index)
    {
        var i = 0;
        foreach (var digit in GetDigits(value))
        {
            if (i == index)
            {
                return digit;
            }

            i++;
        }
        return 0;
    }

    public void RememberNextValue(int nextValue)
    {
        this.nextValue = nextValue;
    }

    public void SetValueTextInstantly(int value)
    {
        int i = 0;
        foreach (int digit in GetDigits(value))
        {
            // Digits beyond the number of labels are dropped, and the loop below hides unused
            // labels; e.g. 42 with four labels shows two and hides two.
            if (i >= digits.Count)
            {
                break;
            }
            
            digits[i].gameObject.SetActive(true);
            digits[i].text = digit.ToString();
            i++;
        }
        
        for (int j = i; j < digits.Count; j++)
        {
            digits[j].gameObject.SetActive(false);
        }
        ResizeContainer();
    }

    private void ResizeContainer()
    {
        int sum = 0;
        if (transform == null)
            return;
        
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                UILabel label = child.GetComponent<UILabel>();
                if (label != null)
                {
                    sum += child.GetComponent<UILabel>().width;
                }
            }
        }

        // The widget's width becomes the sum of its active label widths, so the positioner can lay
        // out the row correctly.
        GetComponent<UIWidget>().width = sum;
    }

    public static int GetDigitsCount(int value)
    {
        var i = 0;
        foreach (var digit in GetDigits(value))
        {
            i++;
        }
        return i;
    }
    
    /// <summary>
    /// https://stackoverflow.com/questions/21283047/get-individual-digits-from-number
    /// </summary>
    public static IEnumerable<int> GetDigits (int source)
    {
        int individualFactor = 0;
	    // Starts at 10 to the number of characters and peels off one digit per pass; for 205 the
	    // factor goes 1000, 100, 10, 1 and the method yields 2, 0, 5, while 0 yields a single 0.
	    int tennerFactor = System.Convert.ToInt32(System.Math.Pow(10, source.ToString().Length));
	    do
	    {
	        source -= tennerFactor * individualFactor;
	        tennerFactor /= 10;
	        individualFactor = source / tennerFactor;
	        yield return individualFactor;
	    }
	    while (tennerFactor > 1);
    }
}
