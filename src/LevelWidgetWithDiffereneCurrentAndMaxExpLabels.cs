/*
 * Splits LevelWidget's experience text: the gained amount goes to ExpValue and "/needed" to
 * maxExpLabel.
 */
using Game.Gui;
using UnityEngine;

public class LevelWidgetWithDiffereneCurrentAndMaxExpLabels : LevelWidget
{
    public UILabel maxExpLabel;

    protected override void UpdateExpValueText(float diffCurrentExp, float diffExp)
    {
        ExpValue.text = diffCurrentExp.ToString();
        maxExpLabel.text = string.Format("/{0}", diffExp);
    }
}
