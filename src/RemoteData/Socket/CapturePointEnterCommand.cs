/*
 * Sends a capture point enter event: the constructor stores the point, side and flag, and
 * Serialize writes them as point_id, player_side and is_enter next to cmd, ts and sig.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class CapturePointEnterCommand : RemoteCommand
  {
    int pointId;
    int playerSide;
    /// <summary>
    /// isEnter is an int, so it is sent as a number rather than a boolean.
    /// </summary>
    int isEnter;

    public CapturePointEnterCommand (int pointId, int playerSide, int isEnter)
    {
      this.pointId = pointId;
      this.playerSide = playerSide;
      this.isEnter = isEnter;

      cmd = "capture_point_enter";
    }

    public override AmfObject Serialize (bool silent = false) 
    {
      var sendObj = GetAmfObject ();

      sendObj.Properties ["point_id"] = pointId;
			sendObj.Properties ["player_side"] = playerSide;
			sendObj.Properties ["is_enter"] = isEnter;

      sendObj.Properties ["cmd"] = cmd;
      sendObj.Properties ["ts"] = ts;
      sendObj.Properties ["sig"] = sig;

      // Logs the line from ToString, with all three values, unless silent is true.
      if (!silent) {
        Log.Online (ToString ());
      }

      return sendObj;
    }

    public override string ToString ()
    {
      return string.Format ("CapturePointEnterCommand: pointId: {0}; playerSide: {1}; isEnter: {2};", pointId, playerSide, isEnter);
    }
  }
}
