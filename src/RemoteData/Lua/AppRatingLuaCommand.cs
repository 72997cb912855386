/*
 * Builds the app_rating request, carrying a single rate value that is fixed at construction and
 * logged unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class AppRatingLuaCommand : RemoteLuaCommand
    {
        /// <summary>
        /// Sent as given; no range is checked here.
        /// </summary>
        private int rate;

        public AppRatingLuaCommand(int rate)
        {
            this.rate = rate;
            cmd = "app_rating";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["rate"] = rate;
            if (!silent)
            {
                Log.Online("AppRatingLuaCommand: rate: {0};", rate);
            }
            return obj;
        }
    }
}
