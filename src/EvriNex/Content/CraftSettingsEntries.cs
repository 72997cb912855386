/*
 * Holds the crafting settings as one record of ints and one float, each 0 or 0f when absent.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class CraftSettingsEntries : ContentItem
    {
        public int durabilityMinimumMargin;
        public int durabilityTypeAxe;
        public int durabilityTypePicksxe;
        public int durabilityTypeShovel;
        public float interactionDistance;
        public int messageUseThatDeltaHit;
        public int slotSize;
        public int slotSizeBelt;
        public int slotSizeWorkbenchCraft;

        public override void Deserialize()
        {
            durabilityMinimumMargin = TryGetInt(GameEngineContentKeys.durabilityMinimumMargin, 0);
            // Field and key names differ here: durabilityTypeAxe reads DurabilityType_Axe, and
            // durabilityTypePicksxe and durabilityTypeShovel do likewise, so a rename must keep
            // each pairing.
            durabilityTypeAxe = TryGetInt(GameEngineContentKeys.DurabilityType_Axe, 0);
            durabilityTypePicksxe = TryGetInt(GameEngineContentKeys.DurabilityType_Picksxe, 0);
            durabilityTypeShovel = TryGetInt(GameEngineContentKeys.DurabilityType_Shovel, 0);
            // The only float here; an absent interactionDistance reads as 0f.
            interactionDistance = TryGetFloat(GameEngineContentKeys.interactionDistance, 0f);
            messageUseThatDeltaHit = TryGetInt(GameEngineContentKeys.messageUseThatDeltaHit, 0);
            // The three slot sizes are read independently, and nothing here relates them.
            slotSize = TryGetInt(GameEngineContentKeys.slotSize, 0);
            slotSizeBelt = TryGetInt(GameEngineContentKeys.slotSizeBelt, 0);
            slotSizeWorkbenchCraft = TryGetInt(GameEngineContentKeys.slotSizeWorkbenchCraft, 0);
            base.Deserialize();
        }
    }
}
