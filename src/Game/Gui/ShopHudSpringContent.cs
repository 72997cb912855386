/*
 * Moves a scroll view with SpringPanel so the content lands on grid cells. Setup sets the left
 * limit at 0 and the right limit one cell width per item past the first, then centers an index.
 * With checkOnDrag set, finishing a drag or coming to rest springs the content back inside those
 * limits, shifted by the offsets.
 */
namespace Game.Gui  {
	using UnityEngine;

	[RequireComponent(typeof(UIScrollView))]
	public class ShopHudSpringContent : MonoBehaviour {
		public float leftOffset;
		public float rightOffset;
		public bool checkOnDrag;

		private UIScrollView _scroll;
		private Transform _scrollTransform;
		private UIGrid _grid;

		private float leftX;
		private float rightX;

		private void Awake()
		{
			_scroll = GetComponent<UIScrollView>();
			_scrollTransform = _scroll.transform;
			_grid = _scroll.GetComponentInChildren<UIGrid>();

			_scroll.onDragFinished += OnDragFinished;
			_scroll.onStoppedMoving += OnDragFinished;
		}

		public void Setup(int count, int centerOnIndex = -1)
		{
			leftX = 0f;
			// Content moves to negative x to reveal later items; e.g. cellWidth 300 and count 4
			// give a right limit of -900.
			rightX = -_grid.cellWidth * (count - 1);
			CenterOn(centerOnIndex, 30f);
		}

		public void CenterOn(int index, float strength)
		{
			// The default index of -1, and any other negative index, becomes 0.
			index = Mathf.Max(0, index);
			var targetX = -_grid.cellWidth * index;
			SpringTo(targetX, strength);
		}

		public void Next()
		{
			float x = _scrollTransform.localPosition.x;
			x -= _grid.cellWidth;

			// Example with cellWidth 300: from -300 the target is -600; from -450, -750/300 = -2.5
			// rounds up to -2, which also gives -600.
			var index = Mathf.CeilToInt(x / _grid.cellWidth);
			SpringTo(index * _grid.cellWidth, 4f);
		}

		private void OnDragFinished()
		{
			if (checkOnDrag)
            	CheckLimitSpring();
		}
		private void CheckLimitSpring()
		{
			float x = _scrollTransform.localPosition.x;

			if (x > leftX)
			{
				SpringTo(leftX + leftOffset, 8f);
			}
			else if (x < rightX)
			{
				SpringTo(rightX - rightOffset, 8f);
			}
		}

		public void SpringTo(float x, float strength = 8f)
		{
			SpringPanel.Begin(_scroll.gameObject, new Vector3(x, _scrollTransform.localPosition.y, 0f), strength);
		}
	}
}
