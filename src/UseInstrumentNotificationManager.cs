/*
 * Tracks digging hits where the held tool's durability type differs from the dug voxel's, counting
 * down from the craft settings' messageUseThatDeltaHit. Each CompareDurability call returns early
 * unless digging is active, and a matching hit or the count reaching zero restores the start
 * value.
 */
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using CraftyVoxelEngine;
using System;

public class UseInstrumentNotificationManager : IDisposable {
  private int                    durabilityType_Axe_;
  private int                    durabilityType_Picksxe_;
  private int                    durabilityType_Shovel_;
  private int                    count_ = GameEngineContentMap.CraftSettings.messageUseThatDeltaHit;
  private InputObserver          inputObserver_;
  private MyPlayerManager        myPlayerManager_;
  private VoxelInteraction       voxelInteraction_;

  public  UseInstrumentNotificationManager() {
    SingletonManager.Get<MyPlayerManager>(out myPlayerManager_);
    SingletonManager.Get<InputObserver>(out inputObserver_);
    voxelInteraction_       = inputObserver_.VoxelInteraction;
    durabilityType_Shovel_       = GameEngineContentMap.CraftSettings.durabilityTypeShovel;
    durabilityType_Axe_          = GameEngineContentMap.CraftSettings.durabilityTypeAxe;
    durabilityType_Picksxe_      = GameEngineContentMap.CraftSettings.durabilityTypePicksxe;
  }

  public void CompareDurability() {
    if (true != voxelInteraction_.Digging) {
      return;
    }
    var voxelType =  0;
    var selectedType = 0;
    ArtikulsEntries itemInHand;
    if(GameEngineContentMap.Artikuls.TryGetValue(myPlayerManager_.model.SelectedArtikul, out itemInHand))
    {
      // Only held items of type_id 3 or 4 supply a durability type, so any other item, or an
      // artikul missing from the map, compares as 0.
      if (itemInHand.type_id == 3 || itemInHand.type_id == 4)
      {
        voxelType = itemInHand.durability_type_id;

      }
    }
    selectedType = voxelInteraction_.current.Data.DurabilityTypeID;

    if (voxelType != selectedType)
    {
      count_--;
      // With messageUseThatDeltaHit at 3, mismatched hits take the count to 2, then 1, and the
      // third reaches 0 and resets it to 3.
      if (count_ <= 0)
      {
        count_ = GameEngineContentMap.CraftSettings.messageUseThatDeltaHit;
      }
    }
    else
    {
      count_ = GameEngineContentMap.CraftSettings.messageUseThatDeltaHit;
    }
  }

  public void Dispose() {
    
  }
}
