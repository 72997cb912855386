/*
 * Records win streak progress: a ctime double and five integers for stage, points amount,
 * finished, complete and last. Each value is read from its snake_case AMF key.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class WinStreakMessage : RemoteMessage
	{
		public double ctime;
		public int stage;
		public int pointsAmount;
		public int finished;
		public int complete;
		public int last;

		/// <summary>
		/// Sets all six fields that Deserialize fills, so no field is left at its default.
		/// </summary>
		public WinStreakMessage(double ctime, int stage, int pointsAmount, int finished, int complete, int last)
		{
			this.ctime = ctime;
			this.stage = stage;
			this.pointsAmount = pointsAmount;
			this.finished = finished;
			this.complete = complete;
			this.last = last;
		}

		public WinStreakMessage()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			ctime = GetDouble(source, "ctime");
			stage = GetInt(source, "stage");
			// pointsAmount maps to points_amount. Every key here is requested without the optional
			// flag.
			pointsAmount = GetInt(source, "points_amount");
			finished = GetInt(source, "finished");
			complete = GetInt(source, "complete");
			last = GetInt(source, "last");

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"WinStreakMessage: ctime: {ctime}; stage: {stage}; pointsAmount: {pointsAmount}; finished: {finished}; complete: {complete}; last: {last};";
		}
	}
}
