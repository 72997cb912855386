/*
 * Plain data holder pairing a file holder with its NGUI widget, roller, textures, image URL and
 * preload flag; it has no behaviour.
 */
using UnityEngine;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Infrastructure;
using EvriNex;

namespace EvriNex.Windows
{
    public class CatalogItem
    {
        public FileHolder       file;
        public UIWidget         widget;
        public UiRoller         roller;
        public bool             preload;
        public UITexture       image;
        public string           imageUrl;
        public UITexture       preview;
    }

}
