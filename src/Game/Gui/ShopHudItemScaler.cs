/*
 * Each frame, while the item's world x lies inside validZone, measures its screen distance from
 * the center in units of the widget's width. From that ratio it scales the icon, moves and shrinks
 * the title, slides the icon down, and reports the item to the centered callback. Awake caches the
 * camera, screen center and transforms. Setup must run before Update, because it stores the item,
 * the callback and the title's start pose, and reads the icon's start position one update later.
 * Clicking the item centers it through the shared UICenterOnChild.
 */
namespace Game.Gui  {
	using System;
	using UnityEngine;
	using SolleTo.Infrastructure;

	[RequireComponent(typeof(UIWidget))]
	public class ShopHudItemScaler : MonoBehaviour {
		public float minScale;
		public float maxScale;
		public float scaleCoeff;
    	public float alphaCoeff;
		public float centeredCoeff;

		public Vector2 validZone;

		public float minTitleScale = 0.8f;
		public UIWidget targetTitle;
		public UILabel titleLabel;
		public UITexture targetIcon;

	    private Camera _camera;
		private UIWidget _widget;
		private Transform _transform;
		private Transform _iconTransform;
		private Vector2 _center;
		private Vector3 _scale;
    	private ShopItemData _shopItem;
    	private Action<ShopItemData> _onCentered;
		private UICenterOnChild _centerer;

		private Vector2 startTitlePos;
		private Vector3 startTitleScale;
		private Vector3 startIconPos;

		private void Awake()
		{
		    _camera = UICamera.currentCamera;
			_widget = GetComponent<UIWidget>();
			_transform = _widget.transform;
			_iconTransform = targetIcon.transform;
			// The screen center is taken once at Awake.
			_center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			_scale = _transform.localScale;
		}

		public void Setup(ShopItemData shopItem, Action<ShopItemData> onCentered, UICenterOnChild centerer)
		{
			_shopItem = shopItem;
            _onCentered = onCentered;
			_centerer = centerer;
			startTitlePos = targetTitle.transform.localPosition;
			startTitleScale = targetTitle.transform.localScale;

            // The icon's start position is read one update later rather than immediately.
            UnityEvent.OnNextUpdate( () => {
                if (targetIcon != null) {
					startIconPos = targetIcon.transform.localPosition;
                }
            });
		}

		public void Retarget(UITexture target, float centeredCoeff)
		{
			targetIcon = target;
			_iconTransform = targetIcon.transform;
			this.centeredCoeff = centeredCoeff;
		}

		private void Update()
		{
			if (!CheckValidZone()) 
				return;
			
			ScaleProcessing();
		}

		private bool CheckValidZone()
		{
			var x = _transform.position.x;
			if (x > validZone.x && x < validZone.y)
				return true;

			return false;
		}

		private void ScaleProcessing()
		{
            Vector2 current = _camera.WorldToScreenPoint(_transform.position);
			var offsetX = Mathf.Abs(_center.x - current.x);
			// Example: with a widget 200 wide, an item 100 screen pixels from the center gives
			// 0.5.
			var offsetCoeff = offsetX / _widget.width;
			var scale = 1f;
			var alpha = 0f;

			if (offsetCoeff < scaleCoeff)
			{
				// Example: with scaleCoeff 1, minScale 0.8 and maxScale 1.2, an offsetCoeff of 0.5
				// gives a lerp at 0.5, which is 1.0; at or beyond scaleCoeff the scale stays at 1.
				scale = Mathf.Lerp(minScale, maxScale, 1f - (offsetCoeff / scaleCoeff));
			}
			if (offsetCoeff < alphaCoeff)
			{
				alpha = Mathf.Lerp(0f, 1f, 1f - (offsetCoeff / alphaCoeff));
			}

			// Fires on every frame the item stays inside the centered band, not once.
			if (offsetCoeff < centeredCoeff) {
                _onCentered(_shopItem);
			}

			_scale.x = scale;
			_scale.y = scale;
			_scale.z = scale;
			_iconTransform.localScale = _scale;

			var titlePos = new Vector2(startTitlePos.x, startTitlePos.y + 35);
			var titleScale = new Vector3(minTitleScale, minTitleScale, 1f);
			var titleIconPos = new Vector2(startTitlePos.x, startTitlePos.y - TitleIconPosOffset);
			// Lerp clamps its factor, so the title sits 35 units above its start when centered and
			// TitleIconPosOffset below it at an offsetCoeff of 1 or more.
			targetTitle.transform.localPosition = Vector2.Lerp(titleIconPos, titlePos, 1f - offsetCoeff);
			
			// The title is rescaled only while its current x scale is at least minTitleScale.
			if (targetTitle.transform.localScale.x >= minTitleScale)
			{
				targetTitle.transform.localScale = Vector3.Lerp(startTitleScale, titleScale, offsetCoeff);
			}

			// Icon sliding

			var iconEnding = new Vector3(startIconPos.x, startIconPos.y - TitleIconPosOffset, startIconPos.z);
			targetIcon.transform.localPosition = Vector3.Lerp(startIconPos, iconEnding, offsetCoeff);
		}

		private float TitleIconPosOffset
		{
			// The offset scales with screen height; e.g. 1080 pixels gives 30.
			get { return 0.027777778f * Screen.height; }
		}

		private void OnClick()
		{
			_centerer.CenterOn(_transform);
		}
	}
}
