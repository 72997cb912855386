/*
 * Runs the nickname picker: a request from the engine broadcaster opens the window, and the window
 * builds its prefab when it becomes visible and destroys it when hidden. The player can type a
 * name, clear the field to type their own, or pull a random one from the nickname manager. Each
 * typed character passes a filter that keeps only listed letters, digits and symbols. On confirm
 * the length is checked against server limits clamped to 3..20, and a valid name is saved, the
 * window closes, a statistics event is sent and the stored callback runs.
 */
using System;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Infrastructure;
using EvriNex.Splashes;
using EvriNex.Player;
using EvriNex.Content;
using System.Linq;

namespace Game.Gui
{
    public class NicknameWindowProject : GameWindow
    {
        #region Fields

        private DialogWindowManager screenManager_;
        private PlayerNicknameManager playerNicknameManager_;
        private NicknameWindowHierarchyProject windowHierarchy_;

        private Action callback_;

        /// <summary>
        /// Each entry is an inclusive character range, start as key and end as value. The Cyrillic
        /// ranges leave out Ё and ё, which sit outside the contiguous А..я block, so ValidSymbols
        /// lists them separately.
        /// </summary>
        static readonly Dictionary<char, char> ValidRanges = new Dictionary<char, char>
		{
			{ 'A', 'Z' },
			{ 'a', 'z' },
			{ '0', '9' },
			{ 'А', 'Я' },
			{ 'а', 'я' },
		};

        /// <summary>
        /// Accepted characters outside ValidRanges: the space, punctuation and accented Latin,
        /// Turkish and Cyrillic letters.
        /// </summary>
        public static readonly HashSet<char> ValidSymbols = new HashSet<char>
		{
			' ', 
			'!', '@','#', '$', '%', '^', '&', '*', '(',')', '_', '+', '-', '=', '<', '>', '.', ',', '?', '\'', ';', '\\', '|', '/', '`', '"', ':', '[', ']', '{', '}',
			'~', '¡', '¿', 'Á', 'Ç', 'É', 'Ñ', 'Ó', 'Ö', 'Ü', 'á', 'ç', 'é', 'ñ', 'ó', 'ö', 'ü', 'Ğ', 'ğ', 'İ', 'ı', 'Ş', 'ş', 'Ё', 'ё', 'Í', 'í', 'Ú', 'ú', 'ä', 'ß',
		};

        #endregion

        #region Constrcutor

        public NicknameWindowProject()
            : base(false , false , false)
        {
            // Both managers are cached once here and used by every later handler, so they must
            // already be registered when the window is constructed.
            SingletonManager.Get(out playerNicknameManager_);
            SingletonManager.Get(out screenManager_);
            // ViewUpdate builds the hierarchy on show and destroys it on hide, so windowHierarchy_
            // is only non-null while the window is visible.
            ViewChanged += ViewUpdate;
        }

        #endregion

        #region Overrided methods

        public override void Resubscribe()
        {
            GameEngineDataBroadcaster broadcaster = SingletonManager.Get<GameEngineDataBroadcaster>();
            // From here on, engine requests for the nickname window are routed to
            // HandleNicknameWindowRequired.
            broadcaster.NicknameWindowRequired += HandleNicknameWindowRequired;
        }

        #endregion

        #region Handlers

        void HandleNicknameWindowRequired(SelectorType windowType , Action callback)
        {
            // A request that arrives while the window is already open is ignored, so the first
            // caller's callback is kept.
            if (!Visible)
            {
                OpenWindow(windowType , callback);
            }
        }

        private void ViewUpdate(object sender , BoolEventArguments e)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);
                windowHierarchy_ = prefabsManager.InstantiateNGUIIn<NicknameWindowHierarchyProject>("UINicknameWindowProject" , nguiManager.UiRoot.gameObject);

                windowHierarchy_.titleLabel.text = Localisations.Get("UI_Select_Nickname_Title");
                windowHierarchy_.okButtonLabel.text = Localisations.Get("UI_Set");
                windowHierarchy_.chooseMineButtonLabel.text = Localisations.Get("UI_Type_Yours");

                ButtonSet.Up(windowHierarchy_.okButton , SetNickname);
                ButtonSet.Up(windowHierarchy_.chooseMineButton , InputNickname);
                ButtonSet.Up(windowHierarchy_.rerollButton , RandomizeNickname);
                SetContent(windowHierarchy_.gameObject.transform , true , true , false , false , false);
                var maxLimit = GameEngineDataStorage.nickLengthMax;
                // A max of 0 falls back to 20, and any larger max is capped at 20: 12 stays 12, 30
                // becomes 20.
                maxLimit = (maxLimit != 0) ? Math.Min(maxLimit , 20) : 20;
                windowHierarchy_.input.characterLimit = maxLimit;
            }
            else
            {
                Destroy(windowHierarchy_.gameObject);
                windowHierarchy_ = null;
            }
        }

        #endregion

        #region Control methods

        private void SetNickname()
        {
            var value = windowHierarchy_.input.value;

            // Empty input returns silently, with no error message shown.
            if (string.IsNullOrEmpty(value))
                return;

            var minLimit = GameEngineDataStorage.nickLengthMin;
            // Minimum never drops below 3: a server value of 0 becomes 3, and 5 stays 5.
            minLimit = Math.Max(minLimit , 3);
            var maxLimit = GameEngineDataStorage.nickLengthMax;
            maxLimit = (maxLimit != 0) ? Math.Min(maxLimit , 20) : 20;

            // The Trim check rejects names made only of spaces, such as "   ", which would pass
            // the length test.
            if (value.Length < minLimit || value.Length > maxLimit || value.Trim().Length == 0)
            {
                screenManager_.ShowMessage(Localisations.Get("UI_WrongNickName") , null , "ok");
            }
            else
            {
                // The input is read before ToggleWindow, because closing the window destroys the
                // hierarchy and sets windowHierarchy_ to null.
                playerNicknameManager_.SetNickname(windowHierarchy_.input.value);
                ToggleWindow();
                StatisticsManager.SendEvent("af_nick_input" , new object[] { value });
                // The callback runs after the window has closed and the nickname has been stored.
                if (callback_ != null)
                    callback_.Invoke();
            }
        }

        void RandomizeNickname()
        {
            windowHierarchy_.input.value = playerNicknameManager_.GetRandomNickname();
        }

        void InputNickname()
        {
            windowHierarchy_.input.value = string.Empty;
            windowHierarchy_.input.isSelected = true;
        }

        public void OpenWindow(SelectorType windowType , Action callback)
        {
            callback_ = callback;
            // Toggling first makes the window visible, which runs ViewUpdate and creates
            // windowHierarchy_; the lines after it depend on that hierarchy existing.
            ToggleWindow();
            // For login requests the window cannot be dismissed by clicking the back panel.
            DontCloseOnBackPanelClick = windowType == SelectorType.Login;
            windowHierarchy_.input.value = playerNicknameManager_.Nickname;
            windowHierarchy_.input.onValidate += OnInputValidate;
        }

        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this);
        }

        #endregion

        #region Validate

        /// <summary>
        /// Input validator: for each typed character it returns the same character if it falls in a
        /// listed range or symbol set, otherwise '\0', which NGUI's UIInput treats as rejecting the
        /// character.
        /// </summary>
        private char OnInputValidate(string text , int charIndex , char addedChar)
        {
            foreach (var range in ValidRanges)
            {
                if (addedChar >= range.Key && addedChar <= range.Value)
                    return addedChar;
            }

            if (ValidSymbols.Contains(addedChar))
                return addedChar;

            return '\0';
        }

        /// <summary>
        /// Same test as OnInputValidate but returned as a flag: true unless the symbol is in a
        /// range or in ValidSymbols.
        /// </summary>
        private bool IsInvalidSymbol(char symbol)
        {
            var isInvalid = true;

            foreach (var range in ValidRanges)
            {
                if (symbol >= range.Key && symbol <= range.Value)
                {
                    isInvalid = false;
                    break;
                }
            }

            if (isInvalid && ValidSymbols.Contains(symbol))
            {
                isInvalid = false;
            }

            return isInvalid;
        } 
        #endregion
    }
}
