/*
 * Carries a daily bonus chest state: a finalTime read with GetDouble from final_time and a count
 * from count. Deserialize fills both from an AMF object and logs unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class DailyBonusChestMessage : RemoteMessage
	{
		public double finalTime;
		public int count;
		
		public DailyBonusChestMessage(
			double finalTime, 
			int count)
		{
			this.finalTime = finalTime;
			this.count = count;
		}

		/// <summary>
		/// Empty constructor so Deserialize can fill the fields afterwards.
		/// </summary>
		public DailyBonusChestMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			finalTime = GetDouble(source, "final_time", false);
			count = GetInt(source, "count", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			return string.Format("DailyBonusChestMessage: finalTime: {0}; count: {1};", finalTime, count);
		}
	}
}
