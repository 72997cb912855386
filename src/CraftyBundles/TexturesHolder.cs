/*
 * MonoBehaviour component that only exposes a public array of textures.
 */
using UnityEngine;

namespace CraftyBundles
{
    public class TexturesHolder : MonoBehaviour
    {
        public Texture[] textures;
    }
}
