/*
 * Builds the battle_stat request, which has no payload: Serialize writes only cmd and the
 * inherited ts and sig, then logs unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class BattleStatCommand : RemoteCommand
  {
    public BattleStatCommand ()
    {
            cmd = "battle_stat";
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
      return string.Format ("BattleStatCommand:");
    }
  }
}
