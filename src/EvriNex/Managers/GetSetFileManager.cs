/*
 * Resolves game content ids into UI icons and asset bundle holders. The icon methods look up an
 * artikul in GameEngineContentMap, set its large icon on a sprite or texture, and set a rarity
 * background. The Get methods turn fx, animation and model ids into FileHolder load tasks through
 * filesManager and can add a callback to queueManager. Ids missing from the content maps leave the
 * FileHolder null, and callers must handle that.
 */
using System;
using CraftyBundles;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Content;
using EvriNex.Logic;
using Extensions;
using UnityEngine;

namespace EvriNex.Managers
{
    /// <summary>
    /// Manager, that works with all game assets.
    /// </summary>
    public class GetSetFileManager : NguiFileManager
    {
        /// <summary>
        /// An unknown artikul id leaves both sprites untouched; an empty large_icon skips only the
        /// icon, and the background is still set.
        /// </summary>
        public void SetLargeIcon(UI2DSprite sprite, int artikulId, UISprite backSprite = null)
        {
            if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out ArtikulsEntries artikul))
            {
                if (artikul.large_icon != string.Empty)
                {
                    SetUI2DSprite(sprite, artikul.GetFullLargeIconPath());
                }

                if (backSprite != null)
                {
                    SetBackgroundSprite(backSprite, artikul);
                }
            }
        }

        /// <summary>
        /// Follows the same rules as the UI2DSprite overload but draws the icon into a UITexture.
        /// </summary>
        public void SetLargeIcon(UITexture texture, int artikulId, UISprite backSprite = null)
        {
            if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out ArtikulsEntries artikul))
            {
                if (artikul.large_icon != string.Empty)
                {
                    SetUiTexture(texture, artikul.GetFullLargeIconPath());
                }

                if (backSprite != null)
                {
                    SetBackgroundSprite(backSprite, artikul);
                }
            }
        }

        public void SetBackgroundSprite(UISprite backSprite, ArtikulsEntries artikul)
        {
            if (backSprite != null)
            {
                // SlotLogic maps the artikul's rarity_id to the background sprite name.
                backSprite.spriteName = SlotLogic.GetRaritySpriteById(artikul.rarity_id);
            }
        }

        #region Effects

        /// <summary>
        /// Loads FX from file and returns prefab as FileHolder.
        /// </summary>
        public void GetFx(out FileHolder fileHolder, int fxId, Action callback = null)
        {
            // Starts as null, so callers get null when the fx map is missing or lacks the id.
            fileHolder = null;

            if (GameEngineContentMap.Fx != null && GameEngineContentMap.Fx.TryGetValue(fxId, out FxEntries fx))
            {
                // The holder is returned right away, and its bundle is loaded through a task, so
                // it may not be loaded yet when GetFx returns.
                fileHolder = filesManager.AddLoadBundleTask(fx.GetFullBundlePath(), null, true, true);
            }

            // The callback is queued even when no holder was created.
            if (callback != null)
            {
                queueManager.AddTask(callback);
            }
        }

        #endregion Effects

        #region Animations

        public void GetAnimation(out FileHolder fileHolder, int animationId, Action callback = null)
        {
            fileHolder = null;

            // A null Animations map is handled the same way as a missing id.
            if (GameEngineContentMap.Animations != null &&
                GameEngineContentMap.Animations.TryGetValue(animationId, out AnimationsEntries animation))
            {
                fileHolder = filesManager.AddLoadBundleTask(animation.GetFullBundlePath(), null, true, true);
            }

            if (callback != null)
            {
                queueManager.AddTask(callback);
            }
        }

        #endregion Animations


        public void GetModel(out FileHolder fileHolder, int modelId, Action callback = null)
        {
            fileHolder = null;

            if (GameEngineContentMap.ArtikulModels.TryGetValue(modelId, out ArtikulModelsEntries model))
            {
                fileHolder = filesManager.AddLoadBundleTask(model.GetFullBundlePath(), null, true, true);
            }


            if (callback != null)
            {
                // If the bundle is already loaded, the callback runs synchronously before GetModel
                // returns; otherwise it is queued, as GetFx and GetAnimation always do.
                if (fileHolder != null && fileHolder.fileGetter.State == LoadState.Loaded)
                {
                    callback();
                }
                else
                {
                    queueManager.AddTask(callback);
                }
            }
        }
    }
}
