/*
 * Plain data holders passed with events and commands: voxel status changes, remote messages, AMF
 * objects, projectile shots and hits, consumable use and player sync state. Only
 * RemoteMessageEventArgs has a constructor, which stores its argument; every other field is set by
 * the caller.
 */
using RemoteData;
using RemoteData.Socket;
using System;
using Interlace.Amf;
using Int16 = System.Int16;
using UInt16 = System.UInt16;
using UInt32 = System.UInt32;
using System.Xml.Serialization;

namespace CraftyNetworkEngine
{
  public class VoxelStatusEventArgs : EventArgs
  {
    /// <summary>
    /// Chunk and voxel positions are each held as one int index, not as coordinate triples.
    /// </summary>
    public int chunkIndex3D;
    public int voxelIndex3D;
    public UInt16 value;
    public byte rot;
  }

  public class RemoteMessageEventArgs : EventArgs
  {
    public RemoteMessage remoteMessage;

    public RemoteMessageEventArgs(RemoteMessage remoteMessage)
    {
      this.remoteMessage = remoteMessage;
    }
  }

  public class AmfObjectEventArgs : EventArgs
  {
    public AmfObject amfObject;
  }

  /// <summary>
  /// Unlike the classes above, the projectile, consumable and sync argument classes do not derive
  /// from EventArgs.
  /// </summary>
  public class ProjectileShotCommandArgs
  {
    public Int32 id;
    public UnityEngine.Vector3 direction;
  }

  public class ProjectileShotMessageArgs
  {
    public string persId;
    public double clock;
    public Int32 projectileId;
    public UnityEngine.Vector3 position;
    public UnityEngine.Vector3 direction;
  }

  public class ProjectileHitCommandArgs
  {
    public Int32 id;
    public UnityEngine.Vector3 point;
    /// <summary>
    /// No constructor sets these arrays, so they stay null until the caller assigns them.
    /// </summary>
    public VoxelCommand[] voxels;
    public string[] targets;
    public bool sniperMode;
  }

  public class ConsumableUseMessageArgs
  {
    public string persId;
    public Int32 artikulId;
    public Int32 health;
  }

  public class PlayerSyncStateMessageArgs
  {
    public string persId;
    public Int32 health;
  }
}
