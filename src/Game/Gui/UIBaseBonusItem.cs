/*
 * Abstract base for bonus widgets. SetData checks the incoming bonusItemType against this
 * component's type field, stores the data in _bonusItem, runs the subclass's UpdateData, and
 * activates the game object only when UpdateData returns true.
 */
namespace Game.Gui
{
    using UnityEngine;

    using EvriNex.Content;

    using Game.Gui;

    public abstract class UIBaseBonusItem : MonoBehaviour
    {
        public enum ProcessType
        {
            Animations,
        }

        public BonusItemType type;
        
        protected BonusItem _bonusItem;

        public abstract bool UpdateData();

        public virtual bool SetData(BonusItem data)
        {
            // Null data or a type mismatch is logged and rejected before _bonusItem is assigned,
            // so the earlier data stays in place.
            if(data == null || data.bonusItemType != type)
            {
                Log.Error("[UIBaseBonusItem::SetData] Input bonus item data not valid! ui bonus item type:{0}, input bonus data: {1}",
                          type, data != null? data.bonusItemType.ToString(): "null");
                return false;
            }

            _bonusItem = data;
            if(UpdateData() == false)
            {
                return false;
            }

            gameObject.SetActive(true);

            return true;
        }
        
        /// <summary>
        /// Processing - Calculates some actions, for example start animation, and returned delay before other calculating.
        /// </summary>
        /// <returns>Float processing time to action</returns>
        public virtual float Processing(ProcessType process)
        {
            return 0;
        }
    }
}
