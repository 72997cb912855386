/*
 * Adapts generic shape building to this game's levels. PreProcessShapes selects content entries
 * for a lobby, level or common template and edits them in place, setting passability, trophy stars
 * and the model override for uncompleted or locked levels; it also starts loading the golden
 * particle bundle. After each shape is built, PostProcessShape, attached to OnShapeReady in Init,
 * opens or closes lobby doors and decorates trophies and level-finish tasks. BuildShapeAdditions
 * adds chest informers and star views over the built shapes. Init must run before the other
 * methods, and Dispose releases the star views and the event subscription.
 */
using System.Collections.Generic;
using Content;
using EvriNex.Player;
using SolleTo.Content;
using EvriNex.Chests;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex;
using EvriNex.ShapeEngine;
using EvriNex.World;
using UnityEngine;
using Extensions;
using Game.GameStates;
using CraftyMultiplayerEngine;
using Game.Gui;
using System.Security;
using System.Security.Cryptography;
using SolleTo.Utils;
using EvriNex.Content;
using Game.Tutorial;
using Game.Server;
namespace Game
{
    public class ShapeManagerIndiana : Singleton
    {
        /// <summary>
        /// Holds one view per trophy whose target level is known; BuildShapeAdditions appends them
        /// and Dispose disposes them.
        /// </summary>
        public List<StarsItemsView> starsViews = new List<StarsItemsView>();

        private EvriNex.ShapeEngine.ShapeManager shapeManager_;
        private FilesManager filesManager_;
        private LevelsManager levelsManager_;
        private ChestsManager chestsManager_;
        /// <summary>
        /// Set by GetParticles and handed to each decorated trophy in PostProcessShape; it stays
        /// null if the bundle was never found.
        /// </summary>
        private FileHolder goldenParticlesHolder_;
        public ShapeManagerIndiana()
        {
           
        }

        public void BuildShapeAdditions ()
        {
            foreach (var shape in shapeManager_.Shapes)
            {
                // The chest manager is optional, so chests get no informer when it is not
                // registered.
                if (chestsManager_ != null && shape.IslandObject != null && shape.IslandObject.id == ContentMap.GameConstants.REWARD_CHEST_ID)
                    chestsManager_.SetChestInformer(shape);
                // A level's trophy shows the stars the level has earned.
                if (shape.IslandObject != null && shape.IslandObject.type_id == ContentMap.GameConstants.TROPHY && levelsManager_.levels.ContainsKey(shape.IslandObject.target_id))
                    starsViews.Add(new StarsItemsView(shape.Transform, shape.IslandObject.starsCount));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (var res in starsViews)
            {
                res.Dispose();
            }
            shapeManager_.OnShapeReady -= PostProcessShape;
        }

        public override void Init ()
        {
            SingletonManager.Get(out shapeManager_);
            SingletonManager.Get(out filesManager_);
            SingletonManager.Get(out levelsManager_);
            SingletonManager.TryGet(out chestsManager_);
            
            shapeManager_.OnShapeReady += PostProcessShape;
        }

        /// <summary>
        /// The returned entries are the content map's own objects, so the values set below persist
        /// in those maps. Any source not listed yields an empty list.
        /// </summary>
        public List<ShapeInstanceEntries> PreProcessShapes (int templateId, ShapeSource source)
        {
            GetParticles();
            List<ShapeInstanceEntries> nodesCollection = new List<ShapeInstanceEntries>();
            switch (source)
            {
                case ShapeSource.Lobby:
                    foreach (var item in GameWorldContentMap.IslandObjects.Values)
                    if (item.template_id == templateId)
                    {
                        nodesCollection.Add(item);
                    }

                break;
                case ShapeSource.Level:
                    foreach (var item in ContentMap.LocationObjects.Values)
                    if (item.location_id == templateId)
                    {
                        nodesCollection.Add(item);
                    }

                break;
                case ShapeSource.Common:
                    foreach (var item in ContentMap.CommonIslandObjects.Values)
                    if (item.island_id == templateId)
                    {
                        nodesCollection.Add(item);
                    }
                break;
            }

            foreach (var node in nodesCollection)
            {
                // Passability comes from bit 0 of the flags after they are narrowed to a byte.
                node.isPassable = BitMath.GetBit((byte) node.flags, 0);

                if (node.type_id == ContentMap.GameConstants.TROPHY)
                {
                    Level level;

                    // A trophy pointing at a level that is not in the levels map keeps its
                    // previous values.
                    if (levelsManager_.levels.TryGetValue(node.target_id, out level))
                    {
                        node.starsCount = level.Status.stars;
                        node.bigCollider = true;
                        // The override is cleared first, set for an uncompleted level, and finally
                        // replaced for a locked one, so a level that is both locked and
                        // uncompleted shows the locked model.
                        node.override_model_id = null;

                        if (!level.Status.isCompleted)
                        {
                            node.override_model_id = ContentMap.GameConstants.UNCOMPLETED_LEVEL_MODEL;
                        }
                        
                        if(level.IsLocked)
                        {
                            node.override_model_id = ContentMap.GameConstants.LOCKED_LEVEL_MODEL;
                        }
                    }
                }
                else if (node.type_id == ContentMap.GameConstants.FINISH_LEVEL_TASK)
                {
                    node.bigCollider = true;
                }
            }

            return nodesCollection;
        }

        /// <summary>
        /// Starts the load only when the model entry under key 54 exists and names a bundle;
        /// otherwise the holder keeps whatever it held before.
        /// </summary>
        private void GetParticles()
        {
            if (GameWorldContentMap.ObjectModels.TryGetValue(54, out var bundle) &&
                !string.IsNullOrEmpty(bundle.bundle))
            {
                goldenParticlesHolder_ = filesManager_.AddLoadBundleTask(bundle.GetFullBundlePath(), null, true, true);
            }
        }

        private void PostProcessShape(object sender, ShapeEventArgs e)
        {
            var shape = e.Shape;
            
            if (shape.IslandObject == null)
                return;

            if (shape.IslandObject.type_id == ContentMap.GameConstants.DOOR_LOBBY)
            {
                // A door opens when its target group is at or below the unlocked group sorting id:
                // with 3 unlocked, a door targeting 3 opens and one targeting 4 stays closed.
                // Passability and layer follow the same choice.
                if (shape.IslandObject.target_id <= levelsManager_.UnlockedGroupSortingId)
                {
                    shape.Animate("door_open_anim");
                    shape.IslandObject.isPassable = true;
                    shape.SetLayer (true);
                }
                else
                {
                    shape.Animate("door_close_anim");
                    shape.IslandObject.isPassable = false;
                    shape.SetLayer(false);
                }
            }
            else if (shape.IslandObject.type_id == ContentMap.GameConstants.ADS_CHEST)
            {
                
            }
            else if (shape.IslandObject.type_id == ContentMap.GameConstants.TROPHY || 
                     shape.IslandObject.type_id == ContentMap.GameConstants.FINISH_LEVEL_TASK)
            {
                // Decoration is skipped when there is no current level, and also in the tutorial
                // level.
                if (levelsManager_.currentLevel != null && levelsManager_.currentLevel.Id != ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
                {
                    shape.SetLoopAnimation();
                    shape.AddObject(goldenParticlesHolder_);
                }
            }
        }
    }
}
