/*
 * Builds the outgoing appear command with no payload: Serialize starts from GetAmfObject, writes
 * cmd, ts and sig, and logs ToString unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class AppearCommand : RemoteCommand
  {
    public AppearCommand ()
    {
            cmd = "appear";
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
      return string.Format ("AppearCommand:");
    }
  }
}
