using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// The player declined to rate; forever is 1 when not to be asked again.
    /// </summary>
    public class AppRatingRefusalLuaCommand : RemoteLuaCommand
    {
        private int forever;

        public AppRatingRefusalLuaCommand(int forever)
        {
            this.forever = forever;
            cmd = "app_rating_refusal";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["forever"] = forever;
            if (!silent)
            {
                Log.Online("AppRatingRefusalLuaCommand: forever: {0};", forever);
            }
            return obj;
        }
    }
}
