using Content;
using CraftyVoxelEngine;
using EvriNex.ShapeEngine;
using EvriNex.World;
using SolleTo.Infrastructure;

namespace Game
{
    /// <summary>
    /// Loads the place of a room state: the lobby island or a solo level, its voxel map and its
    /// placed objects; Activate adds what the objects carry once everything has loaded.
    /// </summary>
    public class IndianaClientTools : Singleton
    {
        private VoxelEngine voxelEngine_;
        private ShapeManager shapeManager_;
        private ShapeManagerIndiana shapeManagerIndiana_;

        public override void Init()
        {
            SingletonManager.Get(out voxelEngine_);
            SingletonManager.Get(out shapeManager_);
            SingletonManager.Get(out shapeManagerIndiana_);
        }

        public void Load(IslandsEntries island)
        {
            voxelEngine_.LoadMap(island.GetFullClientMapPath(), true);
            shapeManager_.InitLoading(shapeManagerIndiana_.PreProcessShapes(island.template_id, ShapeSource.Lobby));
        }

        public void Load(Level level, bool cache)
        {
            voxelEngine_.LoadMap(level.MapFileURL, cache);
            shapeManager_.InitLoading(shapeManagerIndiana_.PreProcessShapes(level.Id, ShapeSource.Level));
        }

        public void Activate()
        {
            shapeManagerIndiana_.BuildShapeAdditions();
        }
    }
}
