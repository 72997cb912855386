/*
 * Lists a fixed set of languages as clones of a hidden template item laid out in a grid, and marks
 * the language in use. The language in use is the one saved in user settings, or
 * Localisations.lang when none is saved. Picking the current language only toggles the window.
 * Picking another saves it, moves the mark and opens a dialog that is given Restart, which raises
 * RestartGame.
 */
using System;
using System.Collections.Generic;
using EvriNex;
using EvriNex.Splashes;
using UnityEngine;

namespace Game.Gui
{
    /// <summary>
    /// Lists the languages that have a flag, the current one marked. Choosing another saves it in
    /// the user settings and asks to restart the game, which loads the content in it.
    /// </summary>
    public class LangSelectionWindowProject : GameWindow
    {
        private const string PrefabName = "UILangSelectionWindow";

        private static readonly string[] Languages = { "en", "ru" };

        private readonly LangSelectionHierarchy hierarchy_;
        private readonly List<LangSelectionItemHierarchy> items_ = new List<LangSelectionItemHierarchy>();
        private readonly PersistanceUserSettings userSettings_;

        public event EventHandler RestartGame;

        public LangSelectionWindowProject()
            : base(true, true)
        {
            PersistanceManager.Get(out userSettings_);
            hierarchy_ = prefabsManager.InstantiateNGUIIn<LangSelectionHierarchy>(PrefabName, Conteiner);
            // The template stays inactive; it only serves as the source of the clones made in
            // AddItem.
            hierarchy_.LanguageItem.gameObject.SetActive(false);
            foreach (string language in Languages)
            {
                AddItem(language);
            }
            // The grid is repositioned once, after all items are added.
            hierarchy_.Grid.Reposition();
            SetContent(hierarchy_.transform);
        }

        /// <summary>
        /// The flag sprite of the language in use.
        /// </summary>
        public string currentFlagIcon
        {
            get { return FlagOf(CurrentLanguage); }
        }

        private string CurrentLanguage
        {
            get { return string.IsNullOrEmpty(userSettings_.lang) ? Localisations.lang : userSettings_.lang; }
        }

        /// <summary>
        /// Only the cloned items are destroyed; the hierarchy and its template remain.
        /// </summary>
        public override void Clear()
        {
            foreach (LangSelectionItemHierarchy item in items_)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
            items_.Clear();
        }

        private static string FlagOf(string language)
        {
            // e.g. "ru" gives the sprite name "Flag_RU".
            return "Flag_" + language.ToUpperInvariant();
        }

        private void AddItem(string language)
        {
            LangSelectionItemHierarchy item = UnityEngine.Object.Instantiate(hierarchy_.LanguageItem, hierarchy_.Grid.transform);
            item.name = language;
            item.gameObject.SetActive(true);
            item.Flag.spriteName = FlagOf(language);
            item.Label.text = language.ToUpperInvariant();
            item.Mark.gameObject.SetActive(language == CurrentLanguage);
            ButtonSet.Up(item.Button, () => Select(language), ButtonSetGroup.InWindow);
            items_.Add(item);
        }

        private void Select(string language)
        {
            // Choosing the language already in use saves nothing and shows no dialog.
            if (language == CurrentLanguage)
            {
                windowsManager.ToggleWindow(this);
                return;
            }
            // The setting is saved before the dialog, so the new language stays stored even if the
            // restart is not confirmed.
            userSettings_.lang = language;
            PersistanceManager.Save(userSettings_);
            foreach (LangSelectionItemHierarchy item in items_)
            {
                // AddItem names each item after its language, and this test matches that name.
                item.Mark.gameObject.SetActive(item.name == language);
            }
            SingletonManager.Get<DialogWindowManager>().ShowDialogue(Localisations.Get("UI_InGameMenu_ApplyChangersAndRestart"),
                Restart, null, "ok", "cancel");
        }

        private void Restart()
        {
            if (RestartGame != null)
            {
                RestartGame(this, EventArgs.Empty);
            }
        }
    }
}
