/*
 * Reads a skill entry from an AMF object: Deserialize fills the four public fields through the
 * inherited Get helpers and logs ToString unless silent is true.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData
{
  public class SkillMessage : RemoteMessage
  {
		public int skillId;
		public double numberValMul;
		public double numberValSum;
		public string stringVal;				

    public SkillMessage (int skillId, double numberValMul, double numberValSum, string stringVal)
    {
			this.skillId = skillId;
			this.numberValMul = numberValMul;
			this.numberValSum = numberValSum;
			this.stringVal = stringVal;		
    }
    
    /// <summary>
    /// The empty constructor exists for Deserialize to fill the object later.
    /// </summary>
    public SkillMessage ()
    {
			
    }

    public override void Deserialize (AmfObject source, bool silent)
    {
			skillId = GetInt (source, "skill_id");
			// Both multiplier and sum are read as doubles through GetDouble, while skill_id goes
			// through GetInt, so each key's helper must match its field's type.
			numberValMul = GetDouble (source, "number_val_mul");
			numberValSum = GetDouble (source, "number_val_sum");
			stringVal = GetString (source, "string_val");			

      if (!silent)
      {
        Log.Online (ToString ());
      }
    }

    public override string ToString ()
    {
			return string.Format ("SkillMessage: skillId: {0}; numberValMul: {1}; numberValSum: {2}; stringVal: {3};",skillId, numberValMul, numberValSum, stringVal);
    }
  }
}
