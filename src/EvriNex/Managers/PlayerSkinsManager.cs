using System;
using System.Collections.Generic;
using System.Linq;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Skins;

namespace EvriNex.Managers
{
    /// <summary>
    /// The skins the player can wear and which of them are owned. Shop skins are the valid
    /// entries of the skins table; the rest come only from gotcha boxes. A purchase is asked of
    /// the server (BuySkinRequested) and counts once the server confirms it (SkinBought).
    /// </summary>
    public class PlayerSkinsManager : PermanentSingleton
    {
        public event Action OnSkinBought;
        public event Action OnSkinUpdate;
        // skin id to buy; the online part sends it to the server
        public event Action<int> BuySkinRequested;

        public List<SkinEntryView> Skins { get; private set; }
        public List<SkinEntryView> GotchaSkins { get; private set; }

        private HashSet<int> ownedSkinIds_ = new HashSet<int>();

        public PlayerSkinsManager()
        {
            Skins = new List<SkinEntryView>();
            GotchaSkins = new List<SkinEntryView>();
        }

        public override void OnDataLoaded()
        {
            FillSkinIds(ownedSkinIds_.ToArray());
        }

        /// <summary>
        /// Rebuilds both lists from the skins table with the given skins owned.
        /// </summary>
        public void FillSkinIds(int[] ownedSkinIds)
        {
            ownedSkinIds_ = new HashSet<int>(ownedSkinIds);
            Skins.Clear();
            GotchaSkins.Clear();
            if (GameEngineContentMap.Skins == null)
                return;

            foreach (SkinsEntries entry in GameEngineContentMap.Skins.Values.OrderBy(entry => entry.sort_val))
            {
                var view = new SkinEntryView(ownedSkinIds_.Contains(entry.id), entry);
                if (entry.IsValid)
                    Skins.Add(view);
                else
                    GotchaSkins.Add(view);
            }
        }

        /// <summary>
        /// Marks the given skins owned (skins never stop being owned).
        /// </summary>
        public void SetAvailableSkins(int[] skinIds)
        {
            foreach (int skinId in skinIds)
                SetOwned(skinId);
            if (OnSkinUpdate != null)
                OnSkinUpdate();
        }

        public SkinEntryView GetSkinEntry(int skinId)
        {
            return Skins.FirstOrDefault(skin => skin.skinData.id == skinId);
        }

        public SkinEntryView GetGotchaSkinEntry(int skinId)
        {
            return GotchaSkins.FirstOrDefault(skin => skin.skinData.id == skinId);
        }

        /// <summary>
        /// Asks the server for a shop skin the player does not own yet; the server takes the
        /// price or refuses. False when the skin is unknown or owned already.
        /// </summary>
        public bool TryBuySkin(int skinId)
        {
            SkinEntryView skin = GetSkinEntry(skinId);
            if (skin == null || skin.isBought)
                return false;

            if (BuySkinRequested != null)
                BuySkinRequested(skinId);
            return true;
        }

        /// <summary>
        /// The server confirmed the purchase of the skin.
        /// </summary>
        public void SkinBought(int skinId)
        {
            SetOwned(skinId);
            if (OnSkinBought != null)
                OnSkinBought();
        }

        private void SetOwned(int skinId)
        {
            ownedSkinIds_.Add(skinId);
            foreach (SkinEntryView skin in Skins.Concat(GotchaSkins))
            {
                if (skin.skinData.id == skinId)
                    skin.isBought = true;
            }
        }

        public override void Dispose()
        {
            OnSkinBought = null;
            OnSkinUpdate = null;
            BuySkinRequested = null;
        }

        /// <summary>
        /// Opens the shop skins in the exporter window, in front of every other window.
        /// </summary>
        public void OpenSkinExporter()
        {
            SingletonManager.Get<WindowsManager>().ToggleWindow(new SkinExporterWindow(Skins.ToArray()), true);
        }
    }
}
