/*
 * Builds the maintenance_check command, which has no payload: Serialize writes cmd, ts and sig
 * from the base object and logs unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class MaintenanceCheckCommand : RemoteCommand
  {
    public MaintenanceCheckCommand ()
    {
            cmd = "maintenance_check";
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
      return string.Format ("MaintenanceCheckCommand:");
    }
  }
}
