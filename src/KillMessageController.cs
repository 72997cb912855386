/*
 * Shows a pop-up kill, kill streak or assist message in the upper centre of the UI. Each call
 * shows the one matching sub-widget, replays the fade and scale tweens, and hides the box again
 * after 1.7 seconds.
 */
using UnityEngine;
using EvriNex.Infrastructure;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using CraftyNetworkEngine.Combat;
public class KillMessageController
{
	public UIKillMessageBox UIKillMessage;



    private NguiManager nguiManager_;
    private PrefabsManagerNGUI prefabsManager_;

	SolleTo.Utils.UnityTimer timer_;

	public KillMessageController()
	{
        SingletonManager.Get(out prefabsManager_);
        SingletonManager.Get(out nguiManager_);

        // The box is created once and stays hidden until the first message.
        UIKillMessage = prefabsManager_.InstantiateNGUIIn<UIKillMessageBox>("UIKillMessageBoxProject", nguiManager_.UiRoot.UpperCenterMessageContainer.gameObject);
        UIKillMessage.gameObject.SetActive(false);
	}

	public void SetKillMessage(string text, KillMessageType type)
	{
		if (UIKillMessage != null)
		{
			// All three sub-widgets are hidden first, so only the one for this type shows. An
			// unlisted type shows the box with none of them.
			UIKillMessage.killWidget.gameObject.SetActive(false);
			UIKillMessage.killStreakWidget.gameObject.SetActive(false);
			UIKillMessage.killAssistWidget.gameObject.SetActive(false);
			switch(type)
			{
				case KillMessageType.Kill:
					UIKillMessage.killWidget.gameObject.SetActive(true);
					UIKillMessage.killLabel.text = text;
					break;
				case KillMessageType.KillStreak:
					UIKillMessage.killStreakWidget.gameObject.SetActive(true);
					UIKillMessage.killStreakLabel.text = text;
					break;
				case KillMessageType.Assist:
					UIKillMessage.killAssistWidget.gameObject.SetActive(true);
					UIKillMessage.killAssistLabel.text = text;
					break;			
				default :
					break;
			}
					
			UIKillMessage.gameObject.SetActive(true);
            UIKillMessage.tweenAlpha.ResetToBeginning();
		    UIKillMessage.tweenAlpha.PlayForward();
            UIKillMessage.tweenScale.ResetToBeginning();
            UIKillMessage.tweenScale.PlayForward();
			// A new message within 1.7 seconds replaces the running timer, so the box stays up for
			// a full 1.7 seconds after the latest message.
			CreateTimer();
		}
	}

	public void Clear()
	{
	}

	/// <summary>
	/// DestroyTimer runs first, so the old timer's handler cannot hide the new message.
	/// </summary>
	private void CreateTimer()
	{
		DestroyTimer();

		timer_ = new UnityTimer(1.7f, false, false);
		timer_.Completeted += HandleTimer;
		timer_.Start();
	}

	private void DestroyTimer()
	{
		if (timer_ == null)
		{
			return;
		}

		timer_.Completeted -= HandleTimer;
		timer_.Stop();
		timer_ = null;
	}

	/// <summary>
	/// Hides the box and drops the timer, which leaves the next message free to start a fresh one.
	/// </summary>
	private void HandleTimer()
	{
		UIKillMessage.gameObject.SetActive(false);
		DestroyTimer();
	}
}
