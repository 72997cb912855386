/*
 * Shows three star billboards above a parent and turns them to face the camera every frame. The
 * constructor looks up the filled and empty star artikuls, builds the stars under a new
 * StarRotator object and subscribes UpdateRotation to the Update event. Dispose unsubscribes and
 * disposes the renderers. If either artikul is missing, nothing is built, GameObject stays null
 * and no subscription is made.
 */
using UnityEngine;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using EvriNex.Player;
using EvriNex.Infrastructure;
using EvriNex.Content;
using System;

namespace Game
{
    public class StarsItemsView : IDisposable
    {
        /// <summary>
        /// The number of stars is fixed, and the first activeStarsCount of them are filled; 2 gives
        /// filled, filled, empty, and any count of 3 or more fills all three.
        /// </summary>
        private int starsCount = 3;
        private List<BillboardArticulView> renderers_;
        private UnityEvent unityEvent_;
        private Transform playerCamera_;

        public StarsItemsView(Transform parent, int activeStarsCount)
        {
            renderers_ = new List<BillboardArticulView>();

            ArtikulsEntries starArtikul;
            ArtikulsEntries starNull;

            if (GameEngineContentMap.Artikuls.TryGetValue(global::Content.ContentMap.GameConstants.STAR_ARTIKUL_ID, out starArtikul)
              && GameEngineContentMap.Artikuls.TryGetValue(global::Content.ContentMap.GameConstants.STAR_NULL_ARTIKUL_ID, out starNull))
            {

                GameObject = new GameObject("StarRotator");
                GameObject.transform.SetParent(parent, false);

                for (int i = 0; i < starsCount; i++)
                {
                    BillboardArticulView render = new BillboardArticulView();
                    render.Render(GameObject.transform, i < activeStarsCount ? starArtikul.id : starNull.id);
                    float xPosition = 0;
                    // Star 0 sits at x 0.35, star 1 at the centre and star 2 at -0.35, all raised
                    // 1 unit and scaled to 0.3 of their size.
                    if (i == 0) xPosition = 0.35f;
                    else if (i == 2) xPosition = -0.35f; 
                    float yPosition = 1f;
                    render.Container.transform.localPosition += new Vector3(xPosition, yPosition, 0f);
                    render.Container.transform.localScale *= 0.3f;
                    renderers_.Add(render);
                }

                CameraManager cameraManager;
                SingletonManager.Get(out cameraManager);

                SingletonManager.Get(out unityEvent_);

                playerCamera_ = cameraManager.Transform;

                unityEvent_.Subscribe(UnityEventType.Update, UpdateRotation);
            }
        }

        public GameObject GameObject { get; private set; }

        private void UpdateRotation()
        {
            if (playerCamera_ != null && GameObject != null)
            {
                // LookAt turns the whole rotator, so the three stars stay in a row facing the
                // camera.
                GameObject.transform.LookAt(playerCamera_.position);
            }
        }

        public void Dispose()
        {
            // playerCamera_ is assigned only on the branch that subscribed, so it marks whether
            // there is a subscription to undo.
            if (playerCamera_ != null)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, UpdateRotation);
            }

            foreach (var item in renderers_)
            {
                if (item != null)
                {
                    item.Dispose();
                }
            }
            renderers_.Clear();
            renderers_ = null;
        }
    }
}
