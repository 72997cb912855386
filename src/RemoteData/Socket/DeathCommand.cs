/*
 * Builds the death command, which has no payload: Serialize writes cmd, ts and sig and logs unless
 * silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class DeathCommand : RemoteCommand
  {
    public DeathCommand ()
    {
            cmd = "death";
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
      return string.Format ("DeathCommand:");
    }
  }
}
