/*
 * Extends a UIButton so that a second sprite, taken from altTweenTarget at init, follows the
 * button's state changes, and adds press and reset callbacks. OnPress fires onPress only for an
 * enabled press that has a subscriber. It can first disable the button and hold it in the pressed
 * state. Reset re-enables the button, returns it to Normal, then fires onReset.
 */
using System;

public class UIButtonExtended : UIButton
{
	public event Action onReset;
	public event Action onPress;
	
	public bool autoDisableOnPress;
	
	public UnityEngine.GameObject	altTweenTarget;
	public UISprite					altSprite;
	public string					altNormalSprite, altHoverSprite, altPressedSprite, altDisabledSprite;

	protected override void OnInit()
	{
		base.OnInit();
		if (altTweenTarget != null)
		{
			altSprite = altTweenTarget.GetComponent<UISprite>();
		}
	}
	
	protected override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if (isEnabled && isPressed && onPress != null)
		{
			if (autoDisableOnPress)
			{
				// The button is disabled before onPress runs, so the handler already sees it
				// disabled until Reset is called.
				isEnabled = false;
				SetState(State.Pressed, true);
			}
			onPress();
		}
	}
	
	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (altSprite != null)
		{
			switch(state)
			{
			case State.Normal:
				SetSprite(altNormalSprite);
				break;
			case State.Hover:
				SetSprite(!string.IsNullOrEmpty(hoverSprite) ? altHoverSprite : altNormalSprite);
				break;
			case State.Pressed:
				SetSprite(altPressedSprite);
				break;
			case State.Disabled:
				SetSprite(altDisabledSprite);
				break;
			}
		}
	}
	
	protected void SetSprite(string sp)
	{
		// Empty names are skipped, so a state with no alt name keeps the current sprite. The
		// equality check avoids reassigning the sprite and resizing it for pixel snap again.
		if (altSprite != null && !string.IsNullOrEmpty(sp) && altSprite.spriteName != sp)
		{
			altSprite.spriteName = sp;
			if (pixelSnap)
			{
				altSprite.MakePixelPerfect();
			}
		}
	}
	
	public void Reset()
	{
		isEnabled = true;
		SetState(UIButtonColor.State.Normal, true);
		if (onReset != null)
		{
			onReset();
		}
	}
}
