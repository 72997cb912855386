/*
 * Sends the use of a consumable item, identified only by the artikul id given to the constructor.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class ConsumableUseCommand : RemoteCommand
  {
    int artikulId;

    public ConsumableUseCommand (int artikulId)
    {
      this.artikulId = artikulId;

      cmd = "consumable_use";
    }

    public override AmfObject Serialize (bool silent = false) 
    {
      var sendObj = GetAmfObject ();

      // Written under the snake_case key artikul_id, beside the common cmd, ts and sig keys.
      sendObj.Properties ["artikul_id"] = artikulId;

      sendObj.Properties ["cmd"] = cmd;
      sendObj.Properties ["ts"] = ts;
      sendObj.Properties ["sig"] = sig;

      // Logging happens only when silent is false.
      if (!silent) {
        Log.Online (ToString ());
      }

      return sendObj;
    }

    public override string ToString ()
    {
      return string.Format ("ConsumableUseCommand: artikulId: {0};", artikulId);
    }
  }
}
