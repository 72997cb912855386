/*
 * Builds and owns the visual for one articul under a parent transform. The renderer is picked by
 * articul id from one selector that all instances share. Voxel renderers get the angle and scale,
 * and optionally an in-hand pose, while other renderers only get the parent and id. Dispose
 * releases the renderer.
 */
using System;
using EvriNex.Content;
using EvriNex.Player;
using UnityEngine;

namespace EvriNex
{
    public class ArtikulItemView : IDisposable
    {
        private static ArticulRendererSelector selector_ = new ArticulRendererSelector();
        

        public ArtikulItemView(Transform parent, ArtikulsEntries articul, float offsetY, float scale, bool madAngle = true, bool inHandAngle = false)
        {
            // A null articul leaves View null, so Container then returns null and Dispose only
            // clears the property.
            if (articul != null)
            {
                View = selector_.GetRenderer(articul.id);
                VoxelArticulView voxel = View as VoxelArticulView;
                if (voxel != null)
                {
                    voxel.Render(parent, articul.id, madAngle, scale);

                    if(inHandAngle)
                    {
                        // The in-hand pose is set after Render and replaces the container's local
                        // position and rotation; only the voxel path gets it.
                        View.Container.transform.localPosition = new Vector3(-0.20f, 0.25f, 0f);
                        View.Container.transform.localRotation = Quaternion.Euler(-45, 0, -90);
                    }
                }
                else
                {
                    View.Render(parent, articul.id);
                }
            }
        }


        public ArticulViewBase View { get; private set; }

        public Transform Container => View != null && View.Container != null ? View.Container.transform : null;


        public void Dispose ()
        {
            if (View != null)
            {
                View.Dispose();
            }

            View = null;
        }    
    }
}
