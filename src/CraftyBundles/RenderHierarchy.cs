/*
 * Serializable description of a render hierarchy. Nodes carry an integer parent and an array of
 * material ids, and materials carry a shader name and a list of shader properties whose values are
 * strings. The textures, material, transform and renderer fields are marked NonSerialized, so the
 * serializer skips them and they stay unset after deserialization until code assigns them.
 * ShaderPropertyType holds integer constants for kinds of shader property.
 */
using System;
using UnityEngine;

namespace CraftyBundles
{
    [Serializable]
    public class RenderHierarchy
    {
        public RenderHierarchyNode[] hierarchy;
        public RenderHierarchyMaterial[] materials;
        [NonSerialized]
        public Texture[] textures;
    }

    [Serializable]
    public class RenderHierarchyMaterial
    {
        public int id;
        public string name;
        public string shaderName;
        public bool fx;
        public ShaderProperty[] shaderProperties;
        [NonSerialized]
        public Material material;
    }

    [Serializable]
    public class RenderHierarchyNode
    {
        public int id;
        public int childId;
        public string name;
        public int parent;
        public int[] materialId;
        [NonSerialized]
        public Transform transform;
        [NonSerialized]
        public Renderer renderer;
    }

    [Serializable]
    public class ShaderProperty
    {
        public int type;
        public string name;
        /// <summary>
        /// The value is stored as a string whatever the property kind, so readers have to parse it
        /// themselves.
        /// </summary>
        public string value;
    }

    public class ShaderPropertyType
    {
        public const int COLOR = 0;
        public const int FLOAT = 1;
        public const int RANGE = 2;
        public const int TEX_ENV = 3;
        public const int VECTOR = 4;
    }
}
