/*
 * Decodes one batch update that bundles three arrays, for capture points, members and teams, each
 * read with GetArray from its own key of the same AMF object. ToString prints every array with
 * ArrayUtils.ArrayToString under its own heading.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class CapturePointsChangeMessage : RemoteMessage
    {
        public CapturePointChangeMessage[] pointsUpdate;
        public MemberMessage[] membersUpdate;
        public TeamDataMessage[] teamsUpdate;

        public CapturePointsChangeMessage()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            pointsUpdate = GetArray<CapturePointChangeMessage>(source, "points_update", true);
            membersUpdate = GetArray<MemberMessage>(source, "members_update", true);
            teamsUpdate = GetArray<TeamDataMessage>(source, "teams_update", true);
            if (!silent)
                Log.Online(ToString());
        }

        public override string ToString()
        {
            // The format string always prints all three headings, and the \n\t separator puts each
            // array element on its own indented line beneath its heading.
            return string.Format("CapturePointsChangeMessage:\n pointsUpdate: {0}\n membersUpdate: {1}\n teamsUpdate: {2}",
                ArrayUtils.ArrayToString(pointsUpdate, "\n\t"),
                ArrayUtils.ArrayToString(membersUpdate, "\n\t"),
                ArrayUtils.ArrayToString(teamsUpdate, "\n\t"));
        }
    }
}
