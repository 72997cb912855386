namespace Game.Gui
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds a fixed list of slots; a slot counts as free only while it has no children.
    /// </summary>
    public sealed class UIBonusItemContainer : MonoBehaviour
    {
        public List<Transform> placeholders;

        /// <summary>
        /// Add to container bonus item.
        /// </summary>
        /// <param name="bonusItemTemplate">Bonus item prefab for adding to to container.</param>
        /// <returns>Pre added object.</returns>
        public UIBaseBonusItem AddBonusItem(GameObject bonusItemTemplate)
        {
            if(bonusItemTemplate == null)
            {
                Log.Error("[UIBonusItemContainer::AddBonusItem] >>> 1 Template bonus item is null");
                return null;
            }

            // Returns null when every slot already holds a child, so callers must check before
            // using the result.
            var placeholder = this.GetPlacdholder();
            if(placeholder == null)
            {
                Log.Error("[UIBonusItemContainer::AddBonusItem] >>> 2 Bonus container is full");
                return null;
            }

            // NGUITools.AddChild instantiates the prefab under the slot; the result is null if the
            // prefab lacks a UIBaseBonusItem.
            var bonusItem = NGUITools.AddChild(placeholder.gameObject, bonusItemTemplate);
            var bonusItemComponent = bonusItem.GetComponent<UIBaseBonusItem>();
            return bonusItemComponent;
        }

        /// <summary>
        /// Add to container bonus item.
        /// </summary>
        /// <param name="bonusItem">Bonus item prefab for adding to to container.</param>
        /// <returns>Item succesffull added.</returns>
        public bool AddBonusItem(UIBaseBonusItem bonusItem)
        {
            if(bonusItem == null)
            {
                Log.Error("[UIBonusItemContainer::AddBonusItem] >>> 3 Template bonus item is null");
                return false;
            }

            var placeholder = this.GetPlacdholder();
            if(placeholder == null)
            {
                Log.Error("[UIBonusItemContainer::AddBonusItem] >>> 4 Bonus container is full");
                return false;
            }

            var bonusItemTransform = bonusItem.transform;
            // Reparents an existing item and resets its local transform and layer so it renders
            // like an instantiated one.
            bonusItemTransform.parent        = placeholder;
            bonusItemTransform.localPosition = Vector3.zero;
            bonusItemTransform.localRotation = Quaternion.identity;
            bonusItemTransform.localScale    = Vector3.one;
            bonusItemTransform.gameObject.layer = placeholder.gameObject.layer;
            return true;
        }

        /// <summary>
        /// Clear bonus container, hide all items and free all placdeholders.
        /// </summary>
        public void Clear()
        {
            Transform placeholder = null;
            for(int i = 0; i < placeholders.Count; i++)
            {
                placeholder = placeholders[i];
                // Destroy is deferred to the end of the frame, so each child is detached first
                // to free the slot at once.
                for(int j = placeholder.childCount - 1; j >= 0; j--)
                {
                    var bonusItem = placeholder.GetChild(j);
                    bonusItem.SetParent(null, false);
                    Destroy(bonusItem.gameObject);
                }
            }
        }

        /// <summary>
        /// Returns the first empty slot in list order, or null when all are taken.
        /// </summary>
        private Transform GetPlacdholder()
        {
            Transform placeholder = null;
            // ищем первый свободный слот
            for(int i = 0; i < this.placeholders.Count; i++)
            {
                placeholder = this.placeholders[i];
                if(placeholder.childCount == 0)
                {
                    break;
                }

                placeholder = null;
            }

            return placeholder;
        }
    }
}
