/*
 * Maps a slider position between 0 and 1, optionally mirrored, onto minValue..maxValue and keeps a
 * value label in step. The plus and minus buttons nudge the position, and onChange refreshes the
 * label. Code reads and sets the setting through CurrentSliderValue.
 */
namespace Game.Gui
{
    /// <summary>
    /// A slider of the in-game menu: a setting (code) between min and max, shown as a number or a
    /// percentage; the plus and minus buttons move it a tenth of the way.
    /// </summary>
    public class InGameSliderItemProject
    {
        private const float Step = 0.1f;

        public readonly int code;
        public readonly UISliderHierarchy sliderHierarchy;

        private readonly float minValue_;
        private readonly float maxValue_;
        private readonly bool usePercentValue_;
        private readonly bool reversed_;

        public InGameSliderItemProject(string title, UISliderHierarchy sliderHierarchy, int code, float minValue, float maxValue,
            ButtonSetGroup group, bool usePercentValue, bool reversed)
        {
            this.code = code;
            this.sliderHierarchy = sliderHierarchy;
            minValue_ = minValue;
            maxValue_ = maxValue;
            usePercentValue_ = usePercentValue;
            reversed_ = reversed;
            sliderHierarchy.descriptionLabel.text = title;
            ButtonSet.Up(sliderHierarchy.plusButton, () => Move(Step), group);
            ButtonSet.Up(sliderHierarchy.minusButton, () => Move(-Step), group);
            EventDelegate.Add(sliderHierarchy.slider.onChange, UpdateValueLabel);
            UpdateValueLabel();
        }

        /// <summary>
        /// The setting the slider stands at.
        /// </summary>
        public float CurrentSliderValue
        {
            get
            {
                // Example: with min 40 and max 90, position 0.3 gives 40 + 50 × 0.3 = 55, or 40 +
                // 50 × 0.7 = 75 when reversed.
                float position = reversed_ ? 1f - sliderHierarchy.slider.value : sliderHierarchy.slider.value;
                return minValue_ + (maxValue_ - minValue_) * position;
            }
            set
            {
                // The setter inverts that mapping. A zero or negative range puts the position at 0
                // before mirroring instead of dividing by zero, and values outside min..max are
                // not clamped here.
                float position = maxValue_ > minValue_ ? (value - minValue_) / (maxValue_ - minValue_) : 0f;
                sliderHierarchy.slider.value = reversed_ ? 1f - position : position;
                UpdateValueLabel();
            }
        }

        private void Move(float delta)
        {
            // The position is clamped to 0..1, so a press at either end changes nothing. Move
            // itself never calls UpdateValueLabel and leaves the label to onChange.
            sliderHierarchy.slider.value = UnityEngine.Mathf.Clamp01(sliderHierarchy.slider.value + delta);
        }

        private void UpdateValueLabel()
        {
            float position = reversed_ ? 1f - sliderHierarchy.slider.value : sliderHierarchy.slider.value;
            // Percent mode shows the mirrored position, e.g. 0.37 as "37%"; otherwise it shows the
            // mapped value with up to two decimals.
            sliderHierarchy.valueLabel.text = usePercentValue_
                ? UnityEngine.Mathf.RoundToInt(position * 100f) + "%"
                : CurrentSliderValue.ToString("0.##");
        }
    }
}
