/*
 * Finds tutorial target widgets on the battle HUD. Each accessor first calls Init and returns null
 * when it fails, so callers must handle null for every id.
 */
using Game.Gui;

namespace Game.Tutorial
{
    /// <summary>
    /// Maps the fixed battle indices used by the steps onto the battle HUD's slots.
    /// </summary>
    public sealed class TutorialBattleUIElementsExtractor : TutorialUIElementsExtractor<BattleHudProject>
    {
        public const int AidKitButton = 0;
        public const int GrenadeButton = 1;
        public const int NextWeaponButton = 2;

        public BattleWeaponSlot CurrentSlot
        {
            get { return Init() ? _hud.root.weaponSlots.CurrentBattleWeaponSlot : null; }
        }

        public UIWidget GetElement(int id)
        {
            if (Init() == false) return null;
            // Ids other than the three constants fall through to null.
            switch (id)
            {
                case AidKitButton:
                    return _hud.root.actionSlots.aidSlot.GetComponent<UIWidget>();
                case GrenadeButton:
                    return _hud.root.actionSlots.grenadeSlot.GetComponent<UIWidget>();
                case NextWeaponButton:
                    return GetNextWeaponSlotWidget();
            }
            return null;
        }

        public UIWidget GetNextWeaponSlotWidget()
        {
            if (Init() == false) return null;
            // Looked up on every call rather than cached; null when the HUD reports no next weapon
            // slot.
            BattleWeaponSlot next = _hud.root.weaponSlots.GetNextWeaponSlot();
            return next == null ? null : next.GetComponent<UIWidget>();
        }
    }
}
