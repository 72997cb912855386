/*
 * Carries the state of one capture point: Deserialize reads the integer keys point_id, point_side,
 * point_state and point_time_complete from an AMF object into the public fields, then logs
 * ToString unless silent is true. CapturePointsChangeMessage decodes arrays of this type from its
 * points_update key.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class CapturePointChangeMessage : RemoteMessage
    {
        public int pointId;
        public int pointSide;
        public int pointState;
        public int pointTimeComplete;

        public CapturePointChangeMessage(int pointId, int pointSide, int pointState, int pointTimeComplete)
        {
            this.pointId = pointId;
            this.pointSide = pointSide;
            this.pointState = pointState;
            this.pointTimeComplete = pointTimeComplete;
        }

        /// <summary>
        /// The parameterless constructor leaves every field at zero, so the object holds real
        /// values only after Deserialize has run.
        /// </summary>
        public CapturePointChangeMessage()
        {

        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            pointId = GetInt(source, "point_id");
            pointSide = GetInt(source, "point_side");
            pointState = GetInt(source, "point_state");
            pointTimeComplete = GetInt(source, "point_time_complete");
            if (!silent)
                Log.Online(ToString());
        }

        public override string ToString()
        {
            return string.Format("CapturePointChangeMessage: pointId: {0}; pointSide: {1}; pointState: {2}; pointTimeComplete: {3};",
                pointId, pointSide, pointState, pointTimeComplete);
        }
    }
}
