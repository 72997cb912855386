/*
 * Runs the HTTP account handshake: guest registration or login returns a session id and user id
 * that later commands carry. The expected sequence is to register or log in, fetch the server
 * list, enter a server, and then create or enter a character. Entering a server stores that
 * server's character list and, from the reply, the game-server URL and chat endpoint that
 * character commands use. Each reply handler copies fields from the response into properties and
 * then raises its matching event. isValid marks a usable session: Init, login and registration set
 * it, and a stopped PvP instance clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvriNex.Managers;
using Extensions;
using EvriNex.Player;
using RemoteData;
using RemoteData.Auth;

namespace CraftyNetworkEngine
{
	public class HttpAuthOnline : HttpOnlineManagerApi, IAuthOnline, ISingleton
	{
		/// <summary>
		/// Characters of the server last passed to SendServerEnter, replaced on each entry.
		/// </summary>
		public List<PersMessage> persList;
		/// <summary>
		/// Last server-list reply, with lookup tables added by GetServersRead; SendServerEnter
		/// reads from it.
		/// </summary>
		public ServersMessage AllServers;
		public string AuthServerUrl;

		public RegistrationGuestResponse RegistrationGuest;

		#region ProtocolHandler events
		public event System.Action RegistrationCompleted;
		public event System.Action LoginUpdated;
		public event System.Action PersEnter;
		public event System.Action PersUpdated;
		public event System.Action ServerEnter;
		public event System.Action Servers;
		public event System.Action<string, string> OnRebindAccount;
		#endregion

		#region Accessors
		public string LuaServerUrl { get; private set; }
		public string ChatIp { get; private set; }
		public int ChatPort { get; private set; }
		public string PersId { get { return myPlayerManager_.model.persId; } }


		public bool isValid { get; private set; }

		public string SessionId { get; private set; }
		public int UserId { get; private set; }
		public int ServerVersion { get; private set; }
		public int IslandId { get; set; }
		public string InstanceId { get; set; }
		#endregion

		public override bool AllowReinitialization { get { return true; } }

		#region Fields
		private MyPlayerManager myPlayerManager_;
		private BaseDataManager playerDataManager_;
		#endregion

		/// <summary>
		/// Must run before any Send method, since those read the two managers resolved here.
		/// </summary>
		public override void Init()
		{
			base.Init();

			SingletonManager.Get(out playerDataManager_);
			SingletonManager.Get(out myPlayerManager_);

			AssignInstanceStopHandler();
		}

		private void AssignInstanceStopHandler()
		{
			IPVPOnline pvpOnline;
			if (SingletonManager.TryGet(out pvpOnline))
			{
				// Removing before adding keeps a single SetInvalid subscription when Init runs
				// again, which AllowReinitialization permits.
				pvpOnline.InstanceStopped -= SetInvalid;
				pvpOnline.InstanceStopped += SetInvalid;
			}

			// Set even when no IPVPOnline is registered and no stop handler is attached.
			isValid = true;
		}

		private void SetInvalid(RemoteMessageEventArgs arg)
		{
			isValid = false;
		}

		#region IAuthOnline implementation
		public void SendEmailConfirm(string login, string password)
		{
		}

		public void SendGetServers()
		{
			ServersCommand command = new ServersCommand(UserId, SessionId);
			Send<ServersMessage>(command, GetServersRead, AuthServerUrl);
		}


		public void SendLogin(string login, string password)
		{
			// notFromStore is inverted: 0 for a store install, 1 otherwise.
			LoginCommand command = new LoginCommand(login, password, CompileConstants.PLATFORM, GetLocale(), playerDataManager_.UDID, DataStorage.version, DataStorage.bundleIdentifier)
			{
				pushToken = playerDataManager_.PushDeviceId,
				notFromStore = playerDataManager_.IsInstalledFromStore ? 0 : 1
			};

			Send<LoginResponse>(command, ReportLogin, AuthServerUrl);
		}

		public void SendPersCreate(string characterName)
		{
			PersCreateCommand command = new PersCreateCommand(UserId, SessionId);
			// A null or empty name leaves command.name at its default.
			if (!string.IsNullOrEmpty(characterName))
			{
				command.name = characterName;
			}

			Send<PersCreateMessage>(command, ReportPersCreated, LuaServerUrl);
		}
		internal void SetPers(string persId, string name)
		{
			// The id goes to both the model and its visibility data so the two stay equal.
			myPlayerManager_.model.persId = persId;
			myPlayerManager_.model.visibility.persId = persId;
			myPlayerManager_.model.nickname = name;
		}
		public void SendPersEnter()
		{
			SendPersEnter(myPlayerManager_.model.persId, myPlayerManager_.model.nickname);
		}
		public void SendPersEnter(string persId, string name)
		{
			// The model is updated before the request is sent, so it holds the new character even
			// if no reply arrives.
			SetPers(persId, name);
			PersEnterCommand command = new PersEnterCommand(UserId, persId, SessionId);
			Send<RemoteMessage>(command, ReportPersEnter, LuaServerUrl);
		}

		public void SendRegistrationGuest()
		{
			// With a known user id, the command also carries that id and the crystal count;
			// otherwise it carries only device and build data.
			RegistrationGuestCommand command = playerDataManager_.GotUserId
				? new RegistrationGuestCommand(CompileConstants.PLATFORM, GetLocale(), playerDataManager_.UDID, DataStorage.version, DataStorage.bundleIdentifier, playerDataManager_.UserId, playerDataManager_.Crystals)
				: new RegistrationGuestCommand(CompileConstants.PLATFORM, GetLocale(), playerDataManager_.UDID, DataStorage.version, DataStorage.bundleIdentifier);

			command.pushToken = playerDataManager_.PushDeviceId;
			command.notFromStore = playerDataManager_.IsInstalledFromStore ? 0 : 1;

			Send<RegistrationGuestResponse>(command, ReportRegistrationCompleted, AuthServerUrl);
		}

		private void ReportRegistrationCompleted(RemoteMessageEventArgs obj)
		{
			RegistrationGuest = (RegistrationGuestResponse)obj.remoteMessage;
			SessionId = RegistrationGuest.sid;
			UserId = RegistrationGuest.userId;
			// The user id is also passed to Game.PlayerDataManager, a different singleton from
			// playerDataManager_.
			SingletonManager.Get<Game.PlayerDataManager>().SetUserId(UserId);
			// Convert.ToInt32 throws if ctime is outside the 32-bit range or cannot be read as a
			// number.
			playerDataManager_.RegistrationTimestamp = Convert.ToInt32(RegistrationGuest.ctime);
			isValid = true;
			RegistrationCompleted.SafeInvoke();
		}


		public void SendServerEnter(string serverId)
		{
			// Requires GetServersRead to have run first; an id absent from serversById throws
			// KeyNotFoundException.
			ServerMessage serverMessage = AllServers.serversById[serverId];
			// Provisional URL taken from the list; ReportServerEnter overwrites it with the URL
			// from the reply.
			LuaServerUrl = serverMessage.url;
			persList = serverMessage.persList;
			ServerEnterCommand command = new ServerEnterCommand(UserId, SessionId, serverId);
			Send<ServerEnterMessage>(command, ReportServerEnter, AuthServerUrl);
		}

		public void SendLogOut()
		{
		}

		public void SendRebindAccount(string login, string password)
		{
			RebindAccountCommand command = new RebindAccountCommand(login, password, UserId, PersId, SessionId);
			// Goes to the game-server URL, so a server must already be entered.
			Send<RebindAccountResponse>(command, OnRebindAccountResponse, LuaServerUrl);
		}

		private void OnRebindAccountResponse(RemoteMessageEventArgs args)
		{
			RebindAccountResponse response = (RebindAccountResponse)args.remoteMessage;
			string email = response.email;
			string password = response.password;
			OnRebindAccount.SafeInvoke(email, password);
		}

		#endregion

		private string GetLocale()
		{
			// A Russian system language gives "ru_RU"; every other language gives "en_US".
			return Application.systemLanguage == SystemLanguage.Russian ? "ru_RU" : "en_US";
		}
		#region Servers handlers
		private void GetServersRead(RemoteMessageEventArgs args)
		{
			AllServers = (ServersMessage)args.remoteMessage;
			// Fresh dictionaries on each reply, so a repeat fetch drops entries from the previous
			// list.
			AllServers.serversById = new Dictionary<string, ServerMessage>();
			AllServers.persById = new Dictionary<string, PersMessage>();
			for (int i = 0; i < AllServers.serverList.Length; i++)
			{
				ServerMessage server = AllServers.serverList[i];

				server.persList = new List<PersMessage>();
				// A repeated server id overwrites the earlier dictionary entry.
				AllServers.serversById[server.id] = server;

				// Scans every character for each server. For example, servers A and B with
				// characters p1 on A, p2 on B and p3 on C give A [p1] and B [p2], and persById
				// holds only p1 and p2, because p3 matches no server.
				for (int j = 0; j < AllServers.persList.Length; j++)
				{
					PersMessage pers = AllServers.persList[j];
					if (pers.serverId == server.id)
					{
						server.persList.Add(pers);
						AllServers.persById[pers.persId] = pers;
					}
				}
			}
			Servers.SafeInvoke();
		}
		#endregion

		#region Pers handlers

		private void ReportPersCreated(RemoteMessageEventArgs obj)
		{
			PersCreateMessage msg = (PersCreateMessage)obj.remoteMessage;
			SetPers(msg.persId, msg.name);
			LoginUpdated.SafeInvoke();
		}
		#endregion

		#region Login handlers
		private void ReportLogin(RemoteMessageEventArgs obj)
		{
			LoginResponse response = (LoginResponse)obj.remoteMessage;
			SessionId = response.sid;
			UserId = response.userId;
			ServerVersion = response.serverVersion;
			playerDataManager_.RegistrationTimestamp = Convert.ToInt32(response.ctime);
			isValid = true;
			LoginUpdated.SafeInvoke();
		}

		private void ReportPersEnter(RemoteMessageEventArgs obj)
		{
			// PersUpdated is raised before PersEnter.
			PersUpdated.SafeInvoke();
			PersEnter.SafeInvoke();
		}


		private void ReportServerEnter(RemoteMessageEventArgs args)
		{
			ServerEnterMessage response = (ServerEnterMessage)args.remoteMessage;

			// Replaces the URL that SendServerEnter took from the server list.
			LuaServerUrl = response.url;
			ChatIp = response.chatIp;
			ChatPort = response.chatTcpPort;
			ServerEnter.SafeInvoke();
		}

		private void ReportSetNameOrSkin(RemoteMessageEventArgs obj)
		{
			PersUpdated.SafeInvoke();
		}

		#endregion
	}
}
