/*
 * Inventory slot view that shows an item's title and rating, and on a button click raises
 * OnSlotButton with that item and plays a click sound.
 */
using System;
using UnityEngine;
using EvriNex.Content;
using EvriNex.Sounds;

namespace Game.Gui
{
    public class InventoryCustomSlot : MonoBehaviour
    {
        public ArtikulSlotType slotType;
        public UITexture icon;

        public UILabel description;

        public UILabel powerValue;

        private ArtikulsEntries _artikulData;
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<ArtikulsEntries> OnSlotButton = (slotType) => { };

        public ArtikulsEntries artikulData
        {
            get { return _artikulData;} 
            set
            {
                _artikulData = value;
                // Assigning null stores it but leaves slotType and the labels unchanged.
                if (_artikulData != null)
                {
                    slotType = (ArtikulSlotType)artikulData.artikul_slot_type;
                    description.text = _artikulData.title;
                    powerValue.text = artikulData.rating.ToString();
                }
            }
        } 

        public void OnSlotButtonClick()
        {
            OnSlotButton(artikulData);
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
        }
    }
}
