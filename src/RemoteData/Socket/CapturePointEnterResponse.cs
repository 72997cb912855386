/*
 * Holds the state of a capture point as sent by the server: id, side, state and completion time,
 * all integers. Deserialize fills the four fields from the AMF object by their snake_case keys. It
 * then writes ToString to the online log unless silent is true. The four-argument constructor
 * builds the same data locally without any AMF source.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;

    public class CapturePointEnterResponse : RemoteMessage
    {
        public int pointId = 0;
        public int pointSide = 0;
        public int pointState = 0;
        public int pointTimeComplete = 0;

        public CapturePointEnterResponse(int pointId, int pointSide, int pointState, int pointTimeComplete)
        {
            this.pointId = pointId;
            this.pointSide = pointSide;
            this.pointState = pointState;
            this.pointTimeComplete = pointTimeComplete;
        }

        public CapturePointEnterResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.pointId = this.GetInt(source, "point_id", false);
            this.pointSide = this.GetInt(source, "point_side", false);
            this.pointState = this.GetInt(source, "point_state", false);
            this.pointTimeComplete = this.GetInt(source, "point_time_complete", false);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // Every field appears in the log line in declaration order, each followed by a
            // semicolon.
            return string.Format("CapturePointEnterResponse: pointId: {0}; pointSide: {1}; pointState: {2}; pointTimeComplete: {3};", new object[] { this.pointId, this.pointSide, this.pointState, this.pointTimeComplete });
        }
    }
}
