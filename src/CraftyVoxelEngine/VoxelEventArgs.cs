using System;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// One changed cell: the value before and after, the rotation, the id of the change that
    /// VoxelActions gave it and the artikul spent on it (0 when none).
    /// </summary>
    public class VoxelEventArgs : EventArgs
    {
        public int Id { get; private set; }
        public VoxelKey GlobalKey { get; private set; }
        public ushort CurrentValue { get; private set; }
        public ushort PreviousValue { get; private set; }
        public byte Rotation { get; private set; }
        public int Artikul { get; private set; }

        public VoxelEventArgs(int id, VoxelKey globalKey, ushort currentValue, ushort previousValue, byte rotation, int artikul)
        {
            Id = id;
            GlobalKey = globalKey;
            CurrentValue = currentValue;
            PreviousValue = previousValue;
            Rotation = rotation;
            Artikul = artikul;
        }

        public VoxelEventArgs(VoxelKey globalKey, ushort currentValue, ushort previousValue, byte rotation, int artikul)
            : this(0, globalKey, currentValue, previousValue, rotation, artikul)
        {
        }
    }

    /// <summary>
    /// A click on an interactive block: its building id and cell.
    /// </summary>
    public class InteractiveVoxelArgs : EventArgs
    {
        public int BuildingID { get; private set; }
        public VoxelKey GlobalKey { get; private set; }

        public InteractiveVoxelArgs(int buildingId, VoxelKey globalKey)
        {
            BuildingID = buildingId;
            GlobalKey = globalKey;
        }
    }

    /// <summary>
    /// Raised by VoxelActions for every cell it changes.
    /// </summary>
    public class VoxelEvents
    {
        public event Action<VoxelEventArgs> VoxelChanged;

        internal void ReportChanged(VoxelEventArgs args)
        {
            VoxelChanged?.Invoke(args);
        }
    }

    /// <summary>
    /// Another player standing in the world; the cell at its position and the one above are taken.
    /// </summary>
    public interface IDynamicObstacle
    {
        bool IsMyPlayer { get; }
        bool HasPosition { get; }
        UnityEngine.Vector3 Position { get; }
    }
}
