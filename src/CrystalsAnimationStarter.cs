/*
 * Starts endless looping tweens on a set of orbit and crystal transforms once, then removes its
 * own component. Start divides the rotation durations by TimeScale before passing them to
 * MakeRotation360, while MakeVerticalYoYo applies the same coef itself. For that reason coef must
 * be set before any helper runs. With the default TimeScale of 50, coef is 0.02, so MainOrbit
 * makes one turn every 300 * 0.02 = 6 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CrystalsAnimationStarter : MonoBehaviour
{
	public Transform	MainOrbit, MainCrystalls,
						CrystallOrbit1, Crystall1,
						CrystallOrbit2, Crystall2,
						CrystallOrbit3, Crystall3,
						CrystallOrbit4, Crystall4;

	public float	TimeScale = 50f;

	private float	coef = 1f;
	private Sequence crystallSequence;

	void Start()
	{
		coef = 1f / TimeScale;

		MakeRotation360(MainOrbit, 300f * coef);
		MakeRotation360(MainCrystalls, 310f * coef, -1);
		MakeVerticalYoYo(MainCrystalls, 80f, -0.1f, 0.1f);
		
		MakeRotation360(CrystallOrbit1, 90f * coef, -1);
		MakeVerticalYoYo(Crystall1, 70f, -0.1f, 0.2f);
		MakeRotation360(Crystall1, 65f * coef);
		
		MakeRotation360(CrystallOrbit2, 65f * coef);
		MakeVerticalYoYo(Crystall2, 50f, 1.25f, 1.6f);
		MakeRotation360(Crystall2, 50f * coef, -1);
		
		MakeRotation360(CrystallOrbit3, 50f * coef);
		MakeVerticalYoYo(Crystall3, 40f, -1.7f, -1.4f);
		
		MakeRotation360(CrystallOrbit4, 40f * coef);
		MakeVerticalYoYo(Crystall4, 65f, -0.5f, 1.8f);
		MakeRotation360(Crystall4, 25f * coef, -1);

		// Only this component is destroyed; the tweens were created through DOTween and keep
		// running.
		Destroy(this);
	}

	private	void MakeRotation360(Transform transform, float time, int direction = 1)
	{
		// Resetting to identity gives every loop the same starting orientation.
		transform.localRotation = Quaternion.identity;
		Sequence seq = DOTween.Sequence();
		// Two linear halves of time * 0.5 each turn the object to 180 and then to 360 degrees
		// about Y, one full turn per time seconds; direction -1 mirrors both targets.
		seq.Insert(0, DOTween.To(() => transform.localRotation, p => transform.localRotation = p, new Vector3(0, 180 * direction, 0), time * 0.5f).SetEase(Ease.Linear));
		seq.Insert(time * 0.5f, DOTween.To(() => transform.localRotation, p => transform.localRotation = p, new Vector3(0, 360 * direction, 0), time * 0.5f).SetEase(Ease.Linear));
		seq.SetLoops(-1);
	}

	private void MakeVerticalYoYo(Transform transform, float time, float minY, float maxY)
	{
		// Only Y changes and X and Z keep their local values. The object snaps to minY, then eases
		// to maxY and back, so Crystall1 takes 70 * 0.02 = 1.4 seconds each way.
		Vector3 maxVector = transform.localPosition, minVector = transform.localPosition;
		maxVector.y = maxY;
		minVector.y = minY;
		transform.localPosition = minVector;

		DOTween.To(() => transform.localPosition, p => transform.localPosition = p, maxVector, time * coef).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}
}
