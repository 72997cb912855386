/*
 * Keeps an NGUI scroll view's content within horizontal limits by springing it back when it
 * overshoots. The limits come from the first child UIGrid: content may sit between 0 and minus
 * cellWidth times the cells beyond visibleAmount, widened by the two offsets. Checks run when
 * dragging finishes, when motion stops and every 0.3 seconds, each only while checkOnDrag is set.
 * MoveTo springs to a cell's position and checks the limits at once.
 */
using UnityEngine;
using System.Collections;

namespace Game.Gui
{
    [RequireComponent(typeof(UIScrollView))]
    public class UIScrollSpringContent : MonoBehaviour
    {
        #region Publics

        public float leftOffset;
        public float rightOffset;
        public int visibleAmount;
        public bool checkOnDrag;

        #endregion

        #region Privates

        UIScrollView _scroll;
        Transform _scrollTransform;

        UIGrid _grid;

        float leftX;
        float rightX;

        #endregion

        #region Methods

        void Awake()
        {
            _scroll = GetComponent<UIScrollView>();
            _scrollTransform = _scroll.transform;

            _grid = _scroll.GetComponentInChildren<UIGrid>();
        }

        void Start()
        {
            StartCoroutine(CheckLimitSpringCoroutine());
        }

        void OnEnable()
        {
            // Subscribed in OnEnable and removed in OnDisable, so a disabled component does not
            // react to the scroll view's events.
            _scroll.onDragFinished += OnDragFinished;
            _scroll.onStoppedMoving += OnDragFinished;
        }

        void OnDisable()
        {
            _scroll.onDragFinished -= OnDragFinished;
            _scroll.onStoppedMoving -= OnDragFinished;
        }

        public void MoveTo(int index)
        {
            SpringTo(-_grid.cellWidth * index);
            CheckLimitSpring();
        }

        void OnDragFinished()
        {
            if (checkOnDrag)
                CheckLimitSpring();
        }

        IEnumerator CheckLimitSpringCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.3f);

                if (checkOnDrag)
                    CheckLimitSpring();
            }
        }

        void CheckLimitSpring()
        {
            leftX = 0;
            // Example: 10 children, visibleAmount 4, cellWidth 100 gives rightX = -600. With fewer
            // children than visibleAmount, rightX is held at leftX.
            rightX = Mathf.Min(leftX, -_grid.cellWidth * (_grid.transform.childCount - visibleAmount));

            float x = _scrollTransform.localPosition.x;

            // With leftOffset 20, content pulled right to x 35 springs back to 20; with rightX
            // -600 and rightOffset 50, content at x -700 springs to -650.
            if (x > leftX + leftOffset)
            {
                SpringTo(leftX + leftOffset);
            }
            else if (x < rightX - rightOffset)
            {
                SpringTo(rightX - rightOffset);
            }
        }

        public void SpringTo(float x, float strength = 8f)
        {
            // Only x changes; the spring target keeps the current y.
            SpringPanel.Begin(_scroll.gameObject, new Vector3(x, _scrollTransform.localPosition.y), strength);
        }
        
        public void Reposition()
        {
            // Returns to the start with strength 20, faster than the default of 8.
            SpringTo(0, 20);
        }
        #endregion
    }
}
