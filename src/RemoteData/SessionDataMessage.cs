/*
 * Reads session fields from an AMF object into public fields and gives a readable dump of them for
 * logging.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData
{
  public class SessionDataMessage : RemoteMessage
  {
		public string persId;
		public int userId;
		public string sessionId;
		public string locale;				

    public SessionDataMessage (string persId, int userId, string sessionId, string locale)
    {
			this.persId = persId;
			this.userId = userId;
			this.sessionId = sessionId;
			this.locale = locale;		
    }
    
    /// <summary>
    /// Leaves every field at its default so that Deserialize can fill it afterwards.
    /// </summary>
    public SessionDataMessage ()
    {
			
    }

    /// <summary>
    /// Copies pers_id, user_id, session_id and locale through the inherited GetString and GetInt
    /// helpers, then logs ToString unless silent is true.
    /// </summary>
    public override void Deserialize (AmfObject source, bool silent)
    {
			persId = GetString (source, "pers_id");
			userId = GetInt (source, "user_id");
			sessionId = GetString (source, "session_id");
			locale = GetString (source, "locale");			

      if (!silent)
      {
        Log.Online (ToString ());
      }
    }

    public override string ToString ()
    {
			return string.Format ("SessionDataMessage: persId: {0}; userId: {1}; sessionId: {2}; locale: {3};",persId, userId, sessionId, locale);
    }
  }
}
