/*
 * Creates the killer and killer-weapon panels once, in their containers under the UI root, and
 * starts them hidden. SetDead fills the panels from the attacker's stats model and the content
 * entry of that player's selected item, or hides both when there is no killer to show. Dispose
 * destroys both panels.
 */
using System;
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using Modules.KillCam;
using SolleTo.Infrastructure;
using UnityEngine;

namespace Game.GameStates
{
    /// <summary>
    /// The kill-cam panels of a dead player: who killed them and with which weapon, in the UI
    /// root's kill-cam containers.
    /// </summary>
    public class KillCamModule : IDisposable
    {
        private readonly PlayerModelsHolder playersHolder_;
        private readonly GetSetFileManager getSetFileManager_;
        private readonly YourKillerHierarchy yourKiller_;
        private readonly KillerWeaponDescriptionHierarchy killerWeapon_;

        /// <summary>
        /// The services are fetched once here and reused by every later SetDead call.
        /// </summary>
        public KillCamModule()
        {
            NguiManager nguiManager;
            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out prefabsManager);
            SingletonManager.Get(out playersHolder_);
            SingletonManager.Get(out getSetFileManager_);

            UIRootHierarchy root = nguiManager.UiRoot;
            yourKiller_ = prefabsManager.InstantiateIn<YourKillerHierarchy>(PrefabNames.UIYourKiller, root.YourKillerContainer.transform);
            killerWeapon_ = prefabsManager.InstantiateIn<KillerWeaponDescriptionHierarchy>(PrefabNames.UIKillerWeaponDescription, root.KillerWeaponDescriptionContainer.transform);
            Hide();
        }

        /// <summary>
        /// A player killed by themselves sees no killer. The last hider's death shows like any other.
        /// </summary>
        public void SetDead(string attackerId, bool isSuicide, bool isLastHider)
        {
            PlayerStatsModel killer;
            // A suicide, or an attacker id with no stats model, hides both panels and returns.
            if (isSuicide || !playersHolder_.models.TryGetValue(attackerId, out killer))
            {
                Hide();
                return;
            }

            yourKiller_.gameObject.SetActive(true);
            yourKiller_.description.text = Localisations.Get(LangMap.uiYourKiller);
            yourKiller_.nicknameLabel.text = killer.nickname;
            yourKiller_.levelLabel.text = killer.level.ToString();

            ArtikulsEntries weapon;
            // The weapon panel appears only when the killer's selected item is found in Artikuls;
            // otherwise it hides while the killer panel stays up.
            bool known = GameEngineContentMap.Artikuls.TryGetValue(killer.SelectedArtikul, out weapon);
            killerWeapon_.gameObject.SetActive(known);
            if (known)
            {
                killerWeapon_.itemTitle.text = weapon.title;
                // The large icon and its backing are set from the weapon's content id.
                getSetFileManager_.SetLargeIcon(killerWeapon_.itemIcon, weapon.id, killerWeapon_.itemBack);
            }
        }

        public void Hide()
        {
            yourKiller_.gameObject.SetActive(false);
            killerWeapon_.gameObject.SetActive(false);
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(yourKiller_.gameObject);
            UnityEngine.Object.Destroy(killerWeapon_.gameObject);
        }
    }
}
