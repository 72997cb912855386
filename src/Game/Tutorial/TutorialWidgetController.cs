using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Tutorial
{
    /// <summary>
    /// The hint overlay of the tutorial steps: a frame around the widget the hint is about, an
    /// arrow pointing at it and a text beside it, all placed relative to that widget.
    /// </summary>
    public sealed class TutorialWidgetController
    {
        private UITutorialWidgetHierarchy hierarchy_;
        private UITutorialArrowHierarchy arrow_;

        public bool IsActive
        {
            get { return hierarchy_ != null && hierarchy_.gameObject.activeSelf; }
            set
            {
                if (hierarchy_ != null)
                {
                    hierarchy_.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Creates the overlay in the UI root, hidden until a step places it.
        /// </summary>
        public void Init()
        {
            NguiManager nguiManager = SingletonManager.Get<NguiManager>();
            PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI>();
            hierarchy_ = prefabsManager.InstantiateNGUIIn<UITutorialWidgetHierarchy>(PrefabNamesNGUI.TutorialWidget, nguiManager.UiRoot.gameObject);
            arrow_ = hierarchy_.arrowTop;
            IsActive = false;
        }

        /// <summary>
        /// Shows the overlay over the element; the frame, arrow and text offsets that follow are
        /// relative to it.
        /// </summary>
        public void SetPosition(UIWidget element)
        {
            hierarchy_.transform.position = element.transform.position;
            hierarchy_.labelCenter.fontSize = hierarchy_.labelSide.fontSize;
            IsActive = true;
        }

        /// <summary>
        /// Places the arrow at from, pointing along direction; it moves between from and to.
        /// </summary>
        public void SetArrowPosition(Vector2 from, Vector2 to, Vector2 direction)
        {
            arrow_.gameObject.SetActive(true);
            arrow_.transform.localPosition = new Vector3(from.x, from.y, 0);
            arrow_.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);
            TweenPosition tween = arrow_.GetComponent<TweenPosition>();
            if (tween == null)
            {
                tween = arrow_.gameObject.AddComponent<TweenPosition>();
            }
            tween.from = arrow_.transform.localPosition;
            tween.to = new Vector3(to.x, to.y, 0);
            tween.duration = 0.5f;
            tween.style = UITweener.Style.PingPong;
            tween.enabled = true;
        }

        /// <summary>
        /// Places the arrow at (x, y), turned by angle degrees; it stays still.
        /// </summary>
        public void SetArrowPosition(float x, float y, float angle)
        {
            TweenPosition tween = arrow_.GetComponent<TweenPosition>();
            if (tween != null)
            {
                tween.enabled = false;
            }
            arrow_.gameObject.SetActive(true);
            arrow_.transform.localPosition = new Vector3(x, y, 0);
            arrow_.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }

        public void SetArrowLenght(float lenght)
        {
            arrow_.transform.localScale = new Vector3(1f, lenght, 1f);
        }

        /// <summary>
        /// Frames the element with the hole sprite, sized as the element.
        /// </summary>
        public void SetFrame2(UIWidget element)
        {
            SetFrame(element.width, element.height, Vector3.zero);
        }

        /// <summary>
        /// Frames only the element's centre point: a square as wide as its height.
        /// </summary>
        public void PointFrame(UIWidget element)
        {
            SetFrame(element.height, element.height, Vector3.zero);
        }

        public void SetCustomBorder(string spriteName, Color color, UIBasicSprite.Type type, int width, int height, Vector3 shift)
        {
            hierarchy_.holeLabel.spriteName = spriteName;
            hierarchy_.holeLabel.color = color;
            hierarchy_.holeLabel.type = type;
            SetFrame(width, height, shift);
        }

        public void SetFontSize(int size)
        {
            hierarchy_.labelCenter.fontSize = size;
        }

        public void SetText(string text, Vector2 offset)
        {
            hierarchy_.labelCenter.text = text;
            hierarchy_.labelCenter.transform.localPosition = new Vector3(offset.x, offset.y, 0);
        }

        public void SetText(string text, float x, float y)
        {
            SetText(text, new Vector2(x, y));
        }

        private void SetFrame(int width, int height, Vector3 shift)
        {
            hierarchy_.holeLabel.gameObject.SetActive(true);
            hierarchy_.holeLabel.width = width;
            hierarchy_.holeLabel.height = height;
            hierarchy_.holeLabel.transform.localPosition = shift;
        }
    }
}
