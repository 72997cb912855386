/*
 * Owns the in-level hint widget. It creates the prompts widget, wires its button and the H hotkey
 * to prompt use, and keeps the remaining hint count in sync with player data. Init must run before
 * OnDataLoaded, which uses the managers fetched in Init, and Dispose removes the prompt-count
 * subscription that OnDataLoaded adds. Prompt text goes either to the root's tutorial label or to
 * the widget's description label, depending on the current level.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
	public class TutorialWindowsHolderIndiana : Singleton
	{
		private HudStateSwitcher hudStateSwitcher_;
		private LevelsManager levelsManager_;
		private NguiManager nguiManager_;
		private PlayerDataManager playerDataManager_;
		private PrefabsManagerNGUI prefabsManager_;
		private PromptsWidgetHierarchy promptsWidgetHierarchy_;

		public override void Dispose()
		{
			playerDataManager_.OnPromptsUpdated -= UpdatePromptWidget;
		}

		public override void Init()
		{
			SingletonManager.Get(out levelsManager_);
			SingletonManager.Get(out prefabsManager_);
			SingletonManager.Get(out nguiManager_);
			SingletonManager.Get(out playerDataManager_);
			SingletonManager.Get(out hudStateSwitcher_);
		}

		public override void OnDataLoaded()
		{
			// This must come before SetPromptText, which writes into the promptsWidgetHierarchy_
			// created here.
			InitLevelWidgets();

			SetPromptText(string.Empty);

			playerDataManager_.OnPromptsUpdated += UpdatePromptWidget;
			// It is called once directly so the count shows before the first OnPromptsUpdated
			// event.
			UpdatePromptWidget();
		}

		public void SetPromptText(string text)
		{
			// Both labels are cleared first so that at most one shows text; with no current level,
			// both stay empty.
			nguiManager_.UiRoot.TutorialPromptLabel.text = string.Empty;
			promptsWidgetHierarchy_.hintDescriptionLabel.text = string.Empty;

			if (levelsManager_.currentLevel != null)
			{
				if(levelsManager_.currentLevel.Id == global::Content.ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
					nguiManager_.UiRoot.TutorialPromptLabel.text = text;
				else
					promptsWidgetHierarchy_.hintDescriptionLabel.text = text;
			}
		}

		private void HandlePromptClick()
		{
			PromptsManager mngr;
			SingletonManager.Get(out mngr);

			AvaliblePrompt r = mngr.HasAnyPrmpts();
			switch (r)
			{
				case AvaliblePrompt.New:
					// A new prompt is shown only if one can be spent, and when TryUsePrompt fails
					// nothing happens.
					if (playerDataManager_.TryUsePrompt())
					{
						mngr.ShowActualPrompt();
					}
					break;

				// For Same, nothing is shown and no prompt is spent.
				case AvaliblePrompt.Same:
					break;

				case AvaliblePrompt.None:
					mngr.ShowNoPromptAvalible();
					break;
			}
		}

		private void InitLevelWidgets()
		{
			promptsWidgetHierarchy_ = prefabsManager_.InstantiateNGUIIn<PromptsWidgetHierarchy>("UIPromptsWidget",
				                                                                               nguiManager_.UiRoot.PromptsContainer.gameObject);
			ButtonSet.Up(promptsWidgetHierarchy_.button, HandlePromptClick, ButtonSetGroup.Hud);
			SetPromptText(string.Empty);

			InputManager hotkeyManager;
			SingletonManager.Get(out hotkeyManager);
			hotkeyManager.AddHotkey(KeyCode.H, HandlePromptClick);

			TutorialStorage.Register(promptsWidgetHierarchy_.button.gameObject, 11, 0, 0);

			hudStateSwitcher_.Register(256L,
				new Behaviour[] { promptsWidgetHierarchy_ });
		}

		private void UpdatePromptWidget()
		{
			promptsWidgetHierarchy_.hintsCountLabel.text = playerDataManager_.PromptsCurrent.ToString();
		}
	}
}
