using System;
using System.Security.Cryptography;
using System.Xml.Serialization;


/// <summary>
/// Stored login state. remember defaults to true, and the strings start empty rather than null, so
/// unset fields read as empty.
/// </summary>
[Serializable]
	public class PersistanceUserData
	{
		public bool remember = true;
		public string login= string.Empty;
        public string password = string.Empty;
        public string sesstionId = string.Empty;
        public string userId = string.Empty;
		public string persId = string.Empty;
		public string realmId = string.Empty;
		public bool guestUser = false;
		public bool guestPers = false;
	}
