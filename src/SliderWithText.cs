/*
 * Shows the attached Slider's value in the assigned Text, reformatting it on each value change
 * once Start has subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderWithText : MonoBehaviour
{
    public Text text;
    /// <summary>
    /// P0 renders the value as a whole-number percentage, so 0.25 becomes 25%.
    /// </summary>
    public string format = "{0:P0}";
    private void Start()
    {
        Slider slider = GetComponent<Slider>();
        slider.onValueChanged.AddListener(HandleValueChanged);
    }

    private void HandleValueChanged(float value)
    {
        text.text = string.Format(format, value);
    }
}
