/*
 * Sends a hit report: the constructor stores an array of TargetHitCommand entries and three int
 * settings, and Serialize writes them under snake_case keys together with cmd, ts and sig.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
  public class HitCommand : RemoteCommand
  {
    TargetHitCommand[] target;
    int type;
    int sniperMode;
    int meleeAttack;

    public HitCommand (TargetHitCommand[] target, int type, int sniperMode, int meleeAttack)
    {
      this.target = target;
      this.type = type;
      this.sniperMode = sniperMode;
      this.meleeAttack = meleeAttack;

      cmd = "hit";
    }

    public override AmfObject Serialize (bool silent = false) 
    {
      var sendObj = GetAmfObject ();

      // The target array is converted by the inherited GetAmfArray before it is stored, while the
      // three ints go in as plain numbers.
      sendObj.Properties ["target"] = GetAmfArray (target);
			sendObj.Properties ["type"] = type;
			sendObj.Properties ["sniper_mode"] = sniperMode;
			sendObj.Properties ["melee_attack"] = meleeAttack;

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
      // Puts the scalar fields first, then each target on its own line, using the newline and tab
      // separator passed to ArrayToString.
      return string.Format ("HitCommand: type: {0}; sniperMode: {1}; meleeAttack: {2}; \n target: {3}", type, sniperMode, meleeAttack, target.ArrayToString ("\n\t"));
    }
  }
}
