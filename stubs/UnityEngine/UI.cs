// Stand-in for UnityEngine.UI (Slider, Text) and UnityEngine.EventSystems: values kept, nothing drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>
        /// Always false here, unlike Unity, which tests the pointer against raycast hits.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class Slider : EventSystems.UIBehaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get => Mathf.InverseLerp(minValue, maxValue, _value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }
        /// <summary>
        /// Clamps but never rounds, unlike Unity, which also rounds when wholeNumbers is set.
        /// </summary>
        public void SetValueWithoutNotify(float v) { _value = Mathf.Clamp(v, minValue, maxValue); }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        /// <summary>
        /// Gives the same figure as allocated memory here, unlike Unity, which reports reserved
        /// memory separately.
        /// </summary>
        public static long GetTotalReservedMemoryLong() => GC.GetTotalMemory(false);
    }
}
