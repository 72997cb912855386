using SolleTo.Infrastructure;
using RemoteData.Socket;
using System;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CraftyMultiplayerEngine
{
	/// <summary>
	/// Client-side error codes numbered from 10001. Being const ints, they are copied into callers
	/// at compile time, so changing a value requires every user to be rebuilt.
	/// </summary>
	public class ErrorCode
	{
	    public const int GuestSessionRestore = 10001;
        public const int SkinNotSelected = 10004;
        public const int Disconected = 10005;
        public const int SocketError = 10006;
	}
}
