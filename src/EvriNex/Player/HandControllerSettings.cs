/*
 * Serializable data shapes for hand animation settings: a default pair of to and back durations,
 * plus per-type containers, each with its own durations and a list of transforms whose start and
 * target position, rotation and scale are kept as strings.
 */
using System;

namespace EvriNex.Player
{
    [Serializable]
    public class HandControllerSettings
    {
        public PlayerHandAnimDuration duration;
        public PlayerHandHierarchy[] containers;
    }

    [Serializable]
    public class PlayerHandHierarchy
    {
        public string type;
        public PlayerHandAnimDuration duration;
        public PlayerHandContainer[] hierarchy;
    }

    [Serializable]
    public class PlayerHandAnimDuration
    {
        public float to;
        public float back;
    }

    [Serializable]
    public class PlayerHandContainer
    {
        public string position;
        public string positionTo;
        public string rotation;
        public string rotationTo;
        public string scale;
        public string scaleTo;
    }
}
