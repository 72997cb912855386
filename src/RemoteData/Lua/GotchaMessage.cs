/*
 * Holds one gotcha entry: its id, a finalTime read as a double, a count and a bonus id.
 * Deserialize reads these from an AMF object and logs ToString unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class GotchaMessage : RemoteMessage
	{
		public int gotchaId;
		public double finalTime;
		public int count;
		public int bonusId;
		
		public GotchaMessage(
			int gotchaId, 
			double finalTime,
			int count, 
			int bonusId)
		{
			this.gotchaId = gotchaId;
			this.finalTime = finalTime;
			this.count = count;
			this.bonusId = bonusId;
		}

		public GotchaMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			// Wire keys are snake_case (gotcha_id, final_time, bonus_id), so renaming a field does
			// not change the key it reads.
			gotchaId = GetInt(source, "gotcha_id", false);
			finalTime = GetDouble(source, "final_time", false);
			count = GetInt(source, "count", false);
			bonusId = GetInt(source, "bonus_id", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			return string.Format("GotchaMessage: gotchaId: {0}; finalTime: {1}; count: {2}; bonusId: {3};", gotchaId, finalTime, count, bonusId);
		}
	}
}
