/*
 * Turns an NGUI scroll view with a child UIGrid into an endless loop: each frame, an item that
 * passes a world-space threshold on one side is moved one cell past the item on the other side.
 * While autoScroll is on and the user is not interacting, a repeating 1.5 s timer moves the view
 * one cell forward along a slow curve. ScrollFast spins the view many cells along a fast curve,
 * optionally landing on a given index, then reports the index to a callback. _index tracks the
 * item aligned with the anchor, and fast user drags raise OnUserSwipeDetected.
 */
using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
public class LoopScroll : MonoBehaviour {
    public enum Orientation {Vertical, Horizontal}

    public Orientation orientation = Orientation.Vertical;

    public bool autoScroll = true;
    public bool autoRand = false;
    public bool autoInit = true;

    /// <summary>
    /// Range for the spin length in cells when autoRand is off; Random.Range excludes the upper
    /// bound, so 30 to 35 gives 30 to 34.
    /// </summary>
    public Vector2 randMinMax = new Vector2(30f, 35f);

    public AnimationCurve curveSlow;
    public AnimationCurve curveFast;

    public float durationSlow = 1f;
    public float durationFast = 1f;

    public UIWidget anchor;
    /// <summary>
    /// Drag speed, in local units per second, above which a swipe is reported; 0 turns detection
    /// off.
    /// </summary>
    public float swipeSpeedDetect = 200;

    [Header("Don't touch me")]
    public float minThreshold = -1.2f;
    public float maxThreshold = 1.2f;

    /// <summary>
    /// Items in loop order; CheckLoop rotates this list as it moves items.
    /// </summary>
    List<LoopScrollItem> _items = new List<LoopScrollItem>();

    UIScrollView _scroll;
    UIGrid _grid;
    Transform _scrollTrans;

    /// <summary>
    /// Start and target of the current move; ProcessMove interpolates between them.
    /// </summary>
    Vector3 _currPosition;
    Vector3 _nextPosition;

    UnityTimer _timer;

    /// <summary>
    /// Number of cells for the current spin, computed by MoveFast.
    /// </summary>
    int _amount;
    /// <summary>
    /// Index of the item at the anchor; MoveFast sets it ahead of time to the landing index.
    /// </summary>
    int _index;

    bool _move;
    bool _moveFast;
    /// <summary>
    /// Progress of the current move; 1 means the duration has elapsed.
    /// </summary>
    float _factor;

    Action<int> _onScrollFastComplete = a => { };

    /// <summary>
    /// Set by SwitchInteractive; while true, the timer is stopped and swipe tracking runs.
    /// </summary>
    bool _isInteractive;

    /// <summary>
    /// Integer cell sizes used for the modulo snapping in MoveNext and MoveFast.
    /// </summary>
    int _cellWidthInt;
    int _cellHeightInt;

    Transform _anchorTransform;

    /// <summary>
    /// Swipe tracking accumulators; they are reset whenever interaction is off.
    /// </summary>
    float _swipeTime;
    float _swipePath;
    float _swipeStart;

    /// <summary>
    /// Set once a swipe is reported, so the event fires only once; only Init clears it.
    /// </summary>
    bool _isSwipeDetected = false;

    Action _OnUserSwipeDetected = () => { };

    public event Action OnUserSwipeDetected {
        add { this._OnUserSwipeDetected += value; }
        remove { this._OnUserSwipeDetected -= value; }
    }

    public UIGrid grid { get { return _grid; } }

    private void Awake() {
        _scroll = GetComponent<UIScrollView>();
        _grid = transform.GetComponentInChildren<UIGrid>();
        _scrollTrans = _scroll.transform;

        _cellWidthInt = (int) _grid.cellWidth;
        _cellHeightInt = (int) _grid.cellHeight;

        // Without an anchor widget, the scroll's own transform is the reference for _index.
        _anchorTransform = anchor != null ? anchor.transform : transform;
    }

    void Start() {
        if (autoInit) {
            Init();
        }
    }

    public void Init() {
        // Items are collected in grid child order; the grid is re-enabled on the next frame.
        UnityEvent.OnNextUpdate(() => { _grid.enabled = true; });
        foreach (Transform item in _grid.transform) {
            _items.Add(item.GetComponent<LoopScrollItem>());
        }

        _isSwipeDetected = false;

        if (autoScroll) {
            StartNextTimer();
        }
    }

    public void ResetPosition() {
        // An even item count is offset by half a cell, so 4 items of width 200 reset to x = 100,
        // matching the offset MoveFast adds.
        float resetXPos = _items.Count % 2 != 0 ? 0 : _cellWidthInt * 0.5f;
        SpringPanel.Begin(gameObject, new Vector3(resetXPos, _scrollTrans.localPosition.y), 30f);
    }

    public void ClearGrid() {
        _items.Clear();
        List<Transform> itm = grid.GetChildList();
        foreach (var i in itm) {
            // Detached first because Destroy takes effect at frame end; otherwise the grid would
            // still list them.
            i.parent = null;
            Destroy(i.gameObject);
        }
    }

    void OnDestroy() {
        StopNextTimer();
    }

    void Update() {
        // Recycling runs before ValidateIndex, so the anchor search sees the updated layout.
        CheckLoop();
        ValidateIndex();
        CheckForUserSwipe();
        if (autoScroll) {
            ProcessMoveNext();
        }

        ProcessMoveFast();
    }

    private void CheckLoop() {
        if (_items.Count == 0) {
            return;
        }

        // In vertical mode, list order defines first and last; in horizontal mode, the scan below
        // picks the leftmost and rightmost items by world x.
        Transform itemFirst = _items[0].transform;
        Transform itemLast = _items[_items.Count - 1].transform;

        if (orientation == Orientation.Horizontal) {
            var min = float.MaxValue;
            var max = float.MinValue;

            _items.ForEach(item => {
                               var t = item.transform;
                               var p = orientation == Orientation.Vertical
                                           ? t.position.y
                                           : t.position.x;
                               if (p < min) {
                                   min = p;
                                   itemFirst = t;
                               }

                               if (p > max) {
                                   max = p;
                                   itemLast = t;
                               }
                           });
        }

        if (orientation == Orientation.Vertical) {
            // A top item above maxThreshold moves one cell below the last item and goes to the
            // back of the list; at most one item moves per frame.
            if (itemFirst.position.y > maxThreshold) {
                Vector3 tmp = itemLast.localPosition;
                tmp.y -= _grid.cellHeight;
                itemFirst.localPosition = tmp;

                _items.MoveItemAtIndexToBack(0);
            }
            else if (itemLast.position.y < minThreshold) {
                Vector3 tmp = itemFirst.localPosition;
                tmp.y += _grid.cellHeight;
                itemLast.localPosition = tmp;

                _items.MoveItemAtIndexToFront(_items.Count - 1);
            }
        }
        else if (orientation == Orientation.Horizontal) {
            // A leftmost item left of minThreshold moves one cell right of the rightmost; in the
            // opposite case, the rightmost item moves to the far left.
            if (itemFirst.position.x < minThreshold) {
                Vector3 tmp = itemLast.localPosition;
                tmp.x += _grid.cellWidth;
                itemFirst.localPosition = tmp;

                _items.MoveItemAtIndexToBack(0);
            }
            else if (itemLast.position.x > maxThreshold) {
                Vector3 tmp = itemFirst.localPosition;
                tmp.x -= _grid.cellWidth;
                itemLast.localPosition = tmp;

                _items.MoveItemAtIndexToFront(_items.Count - 1);
            }
        }
    }

    private void ValidateIndex() {
        // During a spin, _index already holds the landing index, so items passing the anchor do
        // not overwrite it.
        if (_moveFast) {
            return;
        }

        if (_anchorTransform == null) {
            return;
        }

        LoopScrollItem item = null;
        foreach (var i in _items) {
            if (orientation == Orientation.Vertical) {
                // An item within 0.2 world units of the anchor on the scroll axis counts as
                // aligned; when none is, _index keeps its value.
                if (Mathf.Abs(i.transform.position.y - _anchorTransform.position.y) < 0.2f) {
                    item = i;
                    break;
                }
            }
            else if (orientation == Orientation.Horizontal) {
                if (Mathf.Abs(i.transform.position.x - _anchorTransform.position.x) < 0.2f) {
                    item = i;
                    break;
                }
            }
        }

        if (item == null) {
            return;
        }

        if (_index != item.index) {
            _index = item.index;
        }
    }

    private void CheckForUserSwipe() {
        if (swipeSpeedDetect == 0) {
            return;
        }

        if (!_isInteractive) {
            _swipeTime = 0;
            _swipePath = 0;
            _swipeStart = 0;
            return;
        }

        if (_isSwipeDetected) {
            return;
        }

        // The start position is taken on the first interactive frame.
        if (_isInteractive && _swipeTime == 0 && _swipeStart == 0) {
            _swipeStart = orientation == Orientation.Vertical
                              ? _scrollTrans.localPosition.y
                              : _scrollTrans.localPosition.x;
        }

        _swipeTime += Time.deltaTime;
        var posValue = orientation == Orientation.Vertical
                           ? _scrollTrans.localPosition.y
                           : _scrollTrans.localPosition.x;
        _swipePath = Mathf.Abs(_swipeStart - posValue);

        // A drag of 120 units in 0.4 s is 300 per second, above the default 200, so the event
        // fires.
        if (_swipePath / _swipeTime > swipeSpeedDetect) {
            _isSwipeDetected = true;
            _OnUserSwipeDetected.Invoke();
        }
    }

    private void ProcessMoveNext() {
        if (!_move) {
            return;
        }

        if (!autoScroll) {
            return;
        }

        if (ProcessMove(false)) {
            _move = false;
        }
    }

    private void ProcessMoveFast() {
        if (!_moveFast) {
            return;
        }

        if (ProcessMove(true)) {
            // The callback receives _index, the landing index computed in MoveFast; the timer that
            // MoveFast stopped is not restarted here.
            _onScrollFastComplete(_index);
            _moveFast = false;
        }
    }

    private void StartNextTimer() {
        // Each call makes a new repeating 1.5 s timer; OnNextTimer skips the step while the user
        // interacts.
        _timer = new UnityTimer(1.5f);
        _timer.repeat = true;
        _timer.Completeted += OnNextTimer;
    }

    private void StopNextTimer() {
        if (_timer != null) {
            _timer.Stop();
            _timer.Completeted -= OnNextTimer;
        }
    }

    private void OnNextTimer() {
        if (_isInteractive) {
            return;
        }

        MoveNext();
    }

    private void MoveNext() {
        if (_move) {
            return;
        }

        _factor = 0;
        _move = true;

        _currPosition = _scrollTrans.localPosition;
        if (orientation == Orientation.Vertical) {
            // Distance to the next cell boundary in the negative direction, then snapped. With
            // cell height 100 and y = -230, -230 % 100 is -30, so the distance is 70 and the
            // target is -300; with y = 250 the distance is 50 and the target 200.
            var differenceCurAndNextPos = (int) (_cellHeightInt - Mathf.Abs((int) _currPosition.y % _cellHeightInt));
            _nextPosition = _currPosition;
            _nextPosition.y -= differenceCurAndNextPos;

            var remains = (int) _nextPosition.y % _cellHeightInt;
            _nextPosition.y -= remains;
        }
        else if (orientation == Orientation.Horizontal) {
            // The same step along x.
            var differenceCurAndNextPos = (int) (_cellWidthInt - Mathf.Abs((int) _currPosition.x % _cellWidthInt));
            _nextPosition = _currPosition;
            _nextPosition.x -= differenceCurAndNextPos;

            var remains = (int) _nextPosition.x % _cellWidthInt;
            _nextPosition.x -= remains;
        }
    }

    private void MoveFast(int toIndex) {
        if (_moveFast) {
            return;
        }

        _factor = 0;
        _move = false;

        int randAmount = 0;
        if (autoRand) {
            // Random.Range with ints excludes the upper bound, so 5 items give 5 to 9 cells.
            randAmount = UnityEngine.Random.Range(_items.Count, _items.Count * 2);
        }
        else {
            randAmount = UnityEngine.Random.Range((int)randMinMax.x, (int)randMinMax.y);
        }

        if (toIndex == -1) {
            _amount = randAmount;
        }
        else {
            // Adjusts the count so the final index equals toIndex. With 5 items, _index 2,
            // randAmount 31 and toIndex 1: rand is 33 % 5 = 3, _amount is 31 + (1 - 3) = 29, and
            // (2 + 29) % 5 is 1.
            var rand = ((_index + randAmount) % _items.Count);
            _amount = randAmount + (toIndex - rand);
        }

        // Auto stepping stops for the spin and resumes only through SwitchInteractive(false).
        StopNextTimer();

        _moveFast = true;
        _currPosition = _scrollTrans.localPosition;

        if (orientation == Orientation.Vertical) {
            _nextPosition = _currPosition;
            _nextPosition.y -= _grid.cellHeight * _amount;

            _index = (_index + _amount) % _items.Count;

            // Snaps the target to a whole cell, then steps one more cell when the dropped
            // remainder is at least half a cell: with cell 100, -3025 becomes -3000, while -3075
            // becomes -3100.
            var remains = (int) _nextPosition.y % _cellHeightInt;
            _nextPosition.y -= remains;
            if (Mathf.Abs(remains) >= _cellHeightInt / 2) {
                _nextPosition.y -= _cellHeightInt;
            }
        }
        else if (orientation == Orientation.Horizontal) {
            _nextPosition = _currPosition;
            _nextPosition.x -= _grid.cellWidth * _amount;

            _index = (_index + _amount) % _items.Count;

            var remains = (int) _nextPosition.x % _cellWidthInt;
            _nextPosition.x -= remains;

            // Even item counts get a half-cell offset, so the target matches ResetPosition.
            var xOffsetForMoveItemToMid = _items.Count % 2 != 0 ? 0 : _cellWidthInt / 2;
            _nextPosition.x += xOffsetForMoveItemToMid;

            if (Mathf.Abs(remains) >= _cellWidthInt / 2) {
                _nextPosition.x -= _cellWidthInt;
            }
        }
    }

    private bool ProcessMove(bool isFast) {
        var t = isFast ? durationFast : durationSlow;
        var c = isFast ? curveFast : curveSlow;

        // A duration of 1 s at 60 frames per second takes about 61 frames to pass 1.
        _factor += Time.deltaTime / t;

        var f = c.Evaluate(_factor);
        // LerpUnclamped lets a curve that goes above 1 overshoot the target.
        var pos = Vector3.LerpUnclamped(_currPosition, _nextPosition, f);

        // Applied as a delta through MoveRelative, which moves the scroll view itself to the curve
        // point.
        _scroll.MoveRelative(pos - _scrollTrans.localPosition);

        // Finishes on the first frame the factor passes 1; that frame's position is the curve
        // value at that factor.
        if (_factor > 1) {
            _factor = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a spin that ends on toIndex, or on a random index when toIndex is -1; onComplete
    /// receives the landing index. The spin request is ignored while a spin is running.
    /// </summary>
    public void ScrollFast(Action<int> onComplete, int toIndex = -1) {
        _onScrollFastComplete = onComplete;
        MoveFast(toIndex);
    }

    public void SetCanInteractive(bool canInteractive) {
        foreach (var item in _items) {
            // Turns item colliders and drag forwarding on or off, so the items can or cannot be
            // touched or dragged.
            item.boxCollider.enabled = canInteractive;
            item.dragView.enabled = canInteractive;
        }
    }

    public void SwitchInteractive(bool isInteractive) {
        // Turning interaction on cancels the slow step and stops the timer; turning it off
        // restarts the timer when autoScroll is set.
        _isInteractive = isInteractive;
        if (_isInteractive) {
            _move = false;
            StopNextTimer();
        }
        else {
            if (autoScroll) {
                StartNextTimer();
            }
        }
    }
}
