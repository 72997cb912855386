/*
 * Builds the player_sync_state command with no payload, writing only cmd, ts and sig.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class PlayerSyncStateCommand : RemoteCommand
  {
    public PlayerSyncStateCommand ()
    {
            cmd = "player_sync_state";
    }

    /// <summary>
    /// Unlike the other commands here, this Serialize never logs, so silent has no effect.
    /// </summary>
    public override AmfObject Serialize (bool silent = false) 
    {
      var sendObj = GetAmfObject ();      

      sendObj.Properties ["cmd"] = cmd;
      sendObj.Properties ["ts"] = ts;
      sendObj.Properties ["sig"] = sig;

      return sendObj;
    }

    public override string ToString ()
    {
      return string.Format ("PlayerSyncStateCommand:");
    }
  }
}
