/*
 * Builds the hide_cast command: Serialize carries only cmd and the inherited ts and sig, and logs
 * ToString unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class HideCastCommand : RemoteCommand
  {
    public HideCastCommand ()
    {
            cmd = "hide_cast";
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
      return string.Format ("HideCastCommand:");
    }
  }
}
