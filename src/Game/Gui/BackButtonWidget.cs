/*
 * Raises OnBackButton for a UI click and for each frame's Escape key press.
 */
using System;
using SolleTo.Content;
using SolleTo.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
	public class BackButtonWidget : MonoBehaviour
	{
		public Action OnBackButton = delegate { };

		public void OnBackButtonClick()
		{
			OnBackButton();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
				OnBackButton();
		}
	}
}
