/*
 * Builds the content maps once the content manager reports that its data is ready to deserialize.
 * Init must run before that event fires, because it resolves the manager and subscribes to
 * ReadyToDeserialize.
 */
using SolleTo;
using SolleTo.Content;
using EvriNex.Content;
using EvriNex.Sounds;
using EvriNex.World;
using CraftyVoxelEngine.Content;
using HideNSeek;

namespace EvriNex {
    public class GameEngineContentDeserializer : PermanentSingleton {
        private ContentManager contentManager;

        public GameEngineContentDeserializer() {
        }

        public override void Init() {
            SingletonManager.Get(out contentManager);
            contentManager.ReadyToDeserialize += Deserialize;
        }

        /// <summary>
        /// Maps are filled in this fixed order, each from the same associative data.
        /// </summary>
        protected virtual void Deserialize() {
            Deserialize<GameEngineContentMap>();
            Deserialize<SoundsContentMap>();
            Deserialize<GameWorldContentMap>();
            Deserialize<VoxelContentMap>();
            Deserialize<HideNseekContentMap>();
        }

        protected void Deserialize<T>() where T : ContentMapBase, new() {
            // The new map is not kept here, so its only effect is whatever SetValues does with the
            // data.
            T map = new T();
            var ad = contentManager.AssociativeElements;
            map.SetValues(ad);
        }
    }
}
