/*
 * Shows a time label that drops to y -350, shrinks to 0.7 scale and fades to alpha 0.1 over 0.85
 * seconds with an InQuad ease. It then restores the pose saved in Start and hides the label.
 * ShowLabelWithTime relies on Start having saved that pose.
 */
using DG.Tweening;
using UnityEngine;

public class ScoreWidgetBattleTimeEndingAnimation : MonoBehaviour
{
    public UILabel timeLabel;
    
    private Sequence tween;

    private Vector3 startPos;
    private Vector3 startScale;
    
    // Start is called before the first frame update
    void Start()
    {
        startPos = timeLabel.transform.localPosition;
        startScale = timeLabel.transform.localScale;
        
        timeLabel.gameObject.SetActive(false);
    }

    public void ShowLabelWithTime(int time)
    {
        timeLabel.text = "     " + time;
        RunAnimation();
    }

    private void RunAnimation()
    {
        // A repeated call stops and rewinds the running sequence and resets the label, so each
        // animation starts from the saved pose.
        if (tween != null)
        {
            tween.Pause();
            tween.Rewind();
            tween.Kill();
            ToInitialState();
        }

        timeLabel.gameObject.SetActive(true);
        tween = DOTween.Sequence();

        tween.Insert(0, DOTween.To(() => timeLabel.transform.localPosition, pos => timeLabel.transform.localPosition = pos, new Vector3(startPos.x, -350, startPos.z), 0.85f));
        tween.Insert(0, DOTween.To(() => timeLabel.transform.localScale, s => timeLabel.transform.localScale = s, new Vector3(0.7f, 0.7f, 1), 0.85f));
        tween.Insert(0, DOTween.To(() => timeLabel.alpha, a => timeLabel.alpha = a, 0.1f, 0.85f));
        
        // Completion resets the label, so it is hidden and ready for the next call.
        tween.SetEase(Ease.InQuad).OnComplete(() =>
        {
            ToInitialState();
        });
    }

    private void ToInitialState()
    {
        timeLabel.transform.localPosition = startPos;
        timeLabel.transform.localScale = startScale;
        timeLabel.alpha = 1f;
        
        timeLabel.gameObject.SetActive(false);
    }
}
