/*
 * Builds the ping command with no payload: Serialize writes cmd, ts and sig, and logs ToString
 * unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class PingCommand : RemoteCommand
  {
    public PingCommand ()
    {
            cmd = "ping";
    }

    public override AmfObject Serialize (bool silent = false) 
    {
      var sendObj = GetAmfObject ();

      sendObj.Properties ["cmd"] = cmd;
      sendObj.Properties ["ts"] = ts;
      sendObj.Properties ["sig"] = sig;

      if (!silent) {
        Log.Online (ToString ());
      }

      return sendObj;
    }

    public override string ToString ()
    {
      return string.Format ("PingCommand:");
    }
  }
}
