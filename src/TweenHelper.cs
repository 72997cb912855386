/*
 * Replays the object's UITweener from the start on each enable: it plays the tween forward when
 * enabled and resets it when disabled. DestroyGameObject destroys the object once and ignores
 * later calls.
 */
using UnityEngine;

public class TweenHelper : MonoBehaviour
{
    private UITweener _tweener;
    private bool _isDestroed = false;
    void Awake()
    {
        _tweener = GetComponent<UITweener>();
    }
	
    void OnEnable()
    {
        if (_tweener != null)
            _tweener.PlayForward();
    }
	
    void OnDisable()
    {
        if (_tweener != null)
            _tweener.ResetToBeginning();
    }

    public void DestroyGameObject()
    {
        if (_isDestroed)
            return;

        _isDestroed = true;
        Destroy(gameObject);
    }
}
