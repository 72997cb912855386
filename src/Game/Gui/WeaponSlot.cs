/*
 * A selectable inventory slot built on an NGUI toggle. It holds the item entry and slot data and
 * counts as empty when either is null. It mirrors the toggle state in a hover background and
 * raises OnSlotSelect when a click leaves it selected with a count above zero. When the count is
 * zero, a click moves the toggle to group 2 and clears slotData, which leaves the slot empty.
 */
using EvriNex.Content;
using EvriNex.Models;
using CraftyVoxelEngine.Content;
using UnityEngine;

namespace Game.Gui
{
    public class WeaponSlot : MonoBehaviour
    {
        public ArtikulSlotType slotType;
        public UIWidget widget;
        public UITexture image;
        public UILabel value;
        public Transform cacheTransform;
        public UISprite hoverBackground;
        public UISprite bullet;
        
        public UIWidget root { get; private set; }
        public ArtikulsEntries artikulData { get; set; }
        public SlotData slotData { get; set; }

        protected UISprite _back;
        protected UIToggle _toggle;
        protected BoxCollider _boxCollider;

        public bool IsEmpty => artikulData == null || slotData == null;
        public float width => root.width;
        
        /// <summary>
        /// Both callbacks start as no-op lambdas, so they can be invoked without a null check.
        /// </summary>
        public event System.Action<WeaponSlot> OnSlotSelect = (WeaponSlot slot) => { };
        public System.Action<WeaponSlot> OnHoverOut = (WeaponSlot slot) => { };
        
        protected virtual void Awake()
        {
            root = GetComponent<UIWidget>();
            _back = GetComponent<UISprite>();
            _toggle = GetComponent<UIToggle>();
            // Overwrites any cacheTransform set in the inspector with this object's own transform.
            cacheTransform = GetComponent<Transform>();
            _boxCollider = GetComponent<BoxCollider>();
        }

        protected virtual void Start() {}
        
        public virtual void OnHoverInState()
        {
            if (hoverBackground != null)
            {
                hoverBackground.gameObject.SetActive(true);
            }
        }
        
        public virtual void OnHoverOutState()
        {
            if (hoverBackground != null)
            {
                hoverBackground.gameObject.SetActive(false);
            }
            
            OnHoverOut(this);
        }
        
        /// <summary>
        /// Empty slots ignore clicks. For the rest, the hover background follows the toggle. A zero
        /// count moves the slot out of group 1 and nulls slotData, so later clicks return early.
        /// </summary>
        public virtual void OnSlotClick()
        {
            if (IsEmpty)
            {
                return;
            }

            SetToggleState();

            if (_toggle.value && slotData != null && slotData.count > 0)
            {
                OnSlotSelect(this);
            }

            if (slotData.count == 0)
            {
                SetToogleGroup(true);
                slotData = null;
            }
        }
        
        /// <summary>
        /// The hover background follows isSet even when there is no toggle or the value is
        /// unchanged. Only a real change sets the toggle, passing notify on, and refreshes the
        /// hover state, which may raise OnHoverOut.
        /// </summary>
        public virtual void ResetToggle(bool isSet, bool notify = true)
        {
            if (hoverBackground != null)
            {
                hoverBackground.gameObject.SetActive(isSet);
            }
            
            if (_toggle == null)
            {
                return;
            }

            if (_toggle.value == isSet)
            {
                return;
            }
            
            _toggle.Set(isSet, notify);
            
            SetToggleState();
        }

        public void SetToggleState()
        {
            if (_toggle.value)
            {
                OnHoverInState();
            }
            else
            {
                OnHoverOutState();
            }
        }
        
        /// <summary>
        /// NGUI toggles in the same nonzero group switch each other off; group 2 keeps this slot
        /// apart from those in group 1.
        /// </summary>
        public void SetToogleGroup(bool isIgnore)
        {
            _toggle.group = isIgnore ? 2 : 1;
        }
        
        public void SetClickable(bool isClickable)
        {
            // With its collider off, the slot receives no NGUI clicks or hovers.
            _boxCollider.enabled = isClickable;
        }
    }
}
