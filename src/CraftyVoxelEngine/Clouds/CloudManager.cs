using UnityEngine;

namespace CraftyVoxelEngine.Clouds
{
    /// <summary>
    /// The cloud layer at a height, drawn around the player over a radius. Clouds are the
    /// renderer's side: nothing is drawn, UpdateClouds has nothing to move.
    /// </summary>
    public class CloudManager
    {
        public GameObject Player;

        private readonly float height_;
        private readonly float radius_;

        public CloudManager(float height, float radius)
        {
            height_ = height;
            radius_ = radius;
        }

        public void UpdateClouds()
        {
        }
    }
}
