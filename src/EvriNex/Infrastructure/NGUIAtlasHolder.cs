/*
 * Serializable group that holds an NGUI atlas prefab with its texture and material.
 */
using System;
using UnityEngine;

namespace EvriNex.Infrastructure
{
    [Serializable]
    public class NGUIAtlasHolder
    {
        public UIAtlas Prefab;
        public Texture2D Tex;
        public Material Mat;
    }
}
