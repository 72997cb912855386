/*
 * Drives sign-in and PvP entry as a chain of asynchronous tasks put on a QueueManager queue, each
 * started only when the queue reaches it. AuthorisationManager decides which tasks to queue from
 * state read at call time, and queues a final step that raises one of its events. Each task
 * subscribes to a reply event on an online service and sends its request, then unsubscribes and
 * calls ReportComplete when the reply arrives. A static Storage object is shared by the manager
 * and every task. It carries the nickname, the skin, the last synced player and the alreadyInPvp
 * and softReconnect flags between steps.
 */
namespace CraftyNetworkEngine
{
	using System;
	using SolleTo.GameStates;
	using SolleTo.Infrastructure;
	using SolleTo.Utils;
	using EvriNex.Content;
	using EvriNex.Managers;
	using EvriNex.Player;
	using EvriNex.Splashes;
	using RemoteData.Auth;
	using RemoteData.Broad;
	using RemoteData.Lua;

	public class AuthorisationManager
	{
		public event Action SkinRecoverFailed;
		public event Action UserEnteredPvpServer;
		public event Action UserEnteredPrivateServer;
		public event Action<bool> UserAlreadyInPVP;

		/// <summary>
		/// Created by the first AuthorisationManager constructed and kept for all later ones. Tasks
		/// reach it through AuthorisationTask.storage, so every queued task reads and writes this
		/// one object.
		/// </summary>
		protected internal static Storage storage;

		private QueueManager queueManager_;
		private IAuthOnline authOnline_;
		/// <summary>
		/// Kept so SetupPers can complete the wait task that EnterPVPServer queued; it is replaced
		/// each time EnterPVPServer queues a new one.
		/// </summary>
		private WaitForSkinAndNickname waitForSkinAndNicknameTask;

		public AuthorisationManager()
		{
			SingletonManager.Get<QueueManager>(out queueManager_);
			SingletonManager.Get<IAuthOnline>(out authOnline_);

			if (storage == null)
			{
				storage = new Storage();
			}
		}
		
		public void EnterPVPServer(int modeId, TaskQueue taskQueue = null)
		{
			Log.Info("[AuthorisationManager::EnterPVPServer] MultiPlayerDataStorage:{0}", MultiPlayerDataStorage.Dump());
			
			if (taskQueue == null)
			{
				taskQueue = queueManager_.DefaultQueue;
			}
			
			// Stored before queueing because SendEnterPvp reads modeId only when it starts, after
			// the earlier tasks finish.
			MultiPlayerDataStorage.modeId = modeId;

			// When the stored server info is valid and comeBack is not set, only the report step
			// is queued, so UserEnteredPvpServer fires without any server request.
			if (MultiPlayerDataStorage.isInfoValid == false || MultiPlayerDataStorage.comeBack)
			{
				waitForSkinAndNicknameTask = new WaitForSkinAndNickname();
				// This copies the manager's current SkinRecoverFailed handlers into the task.
				// Handlers must therefore be attached to the manager before this call; ones
				// attached later are not reached.
				waitForSkinAndNicknameTask.SkinRecoverFailed += SkinRecoverFailed;

				queueManager_.AddTask(waitForSkinAndNicknameTask, taskQueue);
				queueManager_.AddTask(new SendCheckPvp(), taskQueue);
				queueManager_.AddTask(new SendEnterPvp(), taskQueue);
			}

			queueManager_.AddTask(ReportUserEnteredPvpServer, taskQueue);
		}
		
		public void SoftPvpReconnect(TaskQueue taskQueue = null)
		{
			if (taskQueue == null)
			{
				taskQueue = queueManager_.DefaultQueue;
			}
			
			// The flag is set from a queued step rather than directly, so it is true only while
			// this chain's check and enter steps run; the last step clears it again.
			queueManager_.AddTask(() =>
			{
				storage.softReconnect = true;
			}, taskQueue);
			
			queueManager_.AddTask(new SendCheckPvp(), taskQueue);
			queueManager_.AddTask(new SendEnterPvp(), taskQueue);
			queueManager_.AddTask(ReportUserEnteredPvpServer, taskQueue);
			queueManager_.AddTask(() => storage.softReconnect = false, taskQueue);
		}

		public void TryReenterPVP(TaskQueue taskQueue = null)
		{
			if (taskQueue == null)
			{
				taskQueue = queueManager_.DefaultQueue;
			}

			queueManager_.AddTask(new SendCheckPvp(), taskQueue);
			// The report step runs after the check, so UserAlreadyInPVP receives true only when
			// the check reply carried pvpInfo.
			queueManager_.AddTask(ReportUserAlreadyInPVP, taskQueue);
		}
		
		public void EnterPrivateServer(TaskQueue taskQueue = null)
		{
			if (taskQueue == null)
			{
				taskQueue = queueManager_.DefaultQueue;
			}

			// Both tests read authOnline_ at call time, not when the queue runs. With a stored
			// SessionId, only SendSync and the report step are queued.
			if (string.IsNullOrEmpty(authOnline_.PersId))
			{
				queueManager_.AddTask(new SendRegistrationGuest(), taskQueue);
			}

			if (string.IsNullOrEmpty(authOnline_.SessionId))
			{
				queueManager_.AddTask(new SendLogin(), taskQueue);
				queueManager_.AddTask(new SendGetServers(), taskQueue);
				queueManager_.AddTask(new SendServerEnter(), taskQueue);
				queueManager_.AddTask(new SendPersCreate(), taskQueue);
				queueManager_.AddTask(new SendPersEnter(), taskQueue);
			}
			
			queueManager_.AddTask(new SendSync(), taskQueue);
			queueManager_.AddTask(ReportEnteredPrivateServer, taskQueue);
		}

		public void SetupPers(string nickName, int skinId, TaskQueue taskQueue = null)
		{
			storage.nickName = nickName;
			storage.skinId = skinId;
			
			storage.message.Main.name = nickName;
			storage.message.Main.skinId = skinId;
			
			// The waiting task is completed only if EnterPVPServer queued one; otherwise the
			// values are just stored for later steps.
			if (waitForSkinAndNicknameTask != null)
			{
				waitForSkinAndNicknameTask.ReportComplete();
			}
		}
		
		public bool IsNameAndSkinSelected()
		{
			// A skinId of 0 counts as no skin chosen. WaitForSkinAndNickname uses the same test to
			// decide whether to ask the player.
			return storage.message.Main.skinId != 0 && !string.IsNullOrEmpty(storage.message.Main.name);
		}

		public void EditSkinAndName(int skinId, string name)
		{
			// Both tasks send the nickName and skinId held in storage at the moment they start.
			queueManager_.AddTask(new SendSelectName(), queueManager_.DefaultQueue);
			queueManager_.AddTask(new SendSelectSkin(), queueManager_.DefaultQueue);
		}

		private void ReportUserAlreadyInPVP()
		{
			if (UserAlreadyInPVP != null)
			{
				UserAlreadyInPVP(storage.alreadyInPvp);
			}

			// Cleared after the event so the next check starts from false, since SendCheckPvp only
			// ever sets it to true.
			storage.alreadyInPvp = false;
		}

		private void ReportEnteredPrivateServer()
		{
			if (UserEnteredPrivateServer != null)
			{
				UserEnteredPrivateServer();
			}
		}
		
		private void ReportUserEnteredPvpServer()
		{
			if (UserEnteredPvpServer != null)
			{
				UserEnteredPvpServer();
			}

			storage.alreadyInPvp = false;
		}

		/// <summary>
		/// Shared across queued steps: SendSync fills message, nickName and skinId; SendCheckPvp
		/// sets alreadyInPvp; SoftPvpReconnect brackets its chain with softReconnect.
		/// </summary>
		protected internal class Storage
		{
			public string nickName;
			public int skinId;
			public bool alreadyInPvp;
			
			internal PlayerSyncMessage message;
			public bool softReconnect;
		}
	}

	/// <summary>
	/// Base for every queued step. The constructor looks up the services and saved user data, so
	/// these must already be registered when a task is created, which happens when it is queued
	/// rather than when it runs.
	/// </summary>
	abstract class AuthorisationTask : AsynchronousTask
	{
		protected ISessionOnline sessionOnline_;
		protected IConnectionOnline connectionOnline_;
		protected PersistanceUserData persistanceUserData_;
		protected HttpAuthOnline authOnline;

		private int status;
		private UnityTimer failSafeTimer_;

		protected AuthorisationTask()
		{
			PersistanceManager.Get(out persistanceUserData_);
			
			SingletonManager.Get(out connectionOnline_);
			SingletonManager.Get(out authOnline);
			SingletonManager.Get(out sessionOnline_);
		}

		protected AuthorisationManager.Storage storage
		{
			get { return AuthorisationManager.storage; }
		}

		/// <summary>
		/// Sealed so every subclass starts through OnStart.
		/// </summary>
		public sealed override void Start()
		{
			OnStart();
		}

		public abstract void OnStart();
		
		private void HandleFailSafeTimerCompleteted()
		{
			MessageBroadcaster.ReportError(1003, "Authorisation Failed");
		}

		/// <summary>
		/// Detaches and stops the fail-safe timer, if there is one, before completing, so its error
		/// report cannot fire after the step has finished.
		/// </summary>
		public void ReportComplete()
		{
			if (failSafeTimer_ != null)
			{
				failSafeTimer_.Completeted -= HandleFailSafeTimerCompleteted;
				failSafeTimer_.Stop();
			}
			
			Complete();
		}

		/// <summary>
		/// Same as ReportComplete but with an event-argument signature, so it can be attached
		/// directly to reply events.
		/// </summary>
		protected void Complete(RemoteMessageEventArgs obj)
		{
			ReportComplete();
		}
	}

	class SendCheckPvp : AuthorisationTask
	{
		public override void OnStart()
		{
			// The handler is removed when a reply arrives, so later PvP check replies do not reach this task.
			sessionOnline_.PvpCheckReceived += HandlePvpCheckReceived;
			sessionOnline_.SendPvpCheck();
		}
		
		private void HandlePvpCheckReceived(RemoteMessageEventArgs e)
		{
			sessionOnline_.PvpCheckReceived -= HandlePvpCheckReceived;
			var pvpCheckMessage = (PvpCheckMessage) e.remoteMessage;
			var pvpInfo = pvpCheckMessage.pvpInfo;
			// A pvpInfo means the player already has a PvP instance. Its address is stored, and
			// alreadyInPvp makes SendEnterPvp skip its request.
			if (pvpInfo != null)
			{
				MultiPlayerDataStorage.SetData(pvpInfo.ip, pvpInfo.tcpPort, pvpInfo.islandId, 0);
				storage.alreadyInPvp = true;
			}
			else if (storage.softReconnect == true)
			{
				// With no instance during a soft reconnect, the stored server data is dropped and
				// the game restarts. The method returns without ReportComplete, so this task never
				// completes.
				storage.softReconnect = false;
				MultiPlayerDataStorage.Clean();
				storage.alreadyInPvp = false;
				GameStateSwitcher.RestartGame();
				return;
			}
			
			ReportComplete();
		}
	}

	class SendEnterPvp : AuthorisationTask
	{
		public override void OnStart()
		{
			// Set by SendCheckPvp when the player is already in an instance, so no enter request
			// is sent.
			if (storage.alreadyInPvp)
			{
				ReportComplete();
				return;
			}

			sessionOnline_.PvpInstanceEnter += HandlePvpInstanceEnter;

			// userSelectedMap and comeBack are cleared once sent, so a retry from
			// HandlePvpInstanceEnter falls through to SendPvpEnterByMode. For example, a chosen
			// island that gets an empty reply is retried using the stored modeId.
			if (MultiPlayerDataStorage.userSelectedMap)
			{
				MultiPlayerDataStorage.userSelectedMap = false;
				sessionOnline_.SendPvpEnterByIsland(MultiPlayerDataStorage.islandId, MultiPlayerDataStorage.comeBack, MultiPlayerDataStorage.force);
				MultiPlayerDataStorage.comeBack = false;
			}
			else
			{
				sessionOnline_.SendPvpEnterByMode(MultiPlayerDataStorage.modeId);
			}
		}

		private void HandlePvpInstanceEnter(RemoteMessageEventArgs e)
		{
			var remoteMessage = e.remoteMessage as PvpEntryResponse;
			// An empty reply unsubscribes and starts a timer whose completion calls OnStart again,
			// which re-subscribes and resends. This repeats until a reply carries pvpInfo.
			if(remoteMessage == null || remoteMessage.pvpInfo == null)
			{
				sessionOnline_.PvpInstanceEnter -= HandlePvpInstanceEnter;
				var reEnterTimer = new UnityTimer(1f, true, false);
				reEnterTimer.Completeted += OnStart;
				reEnterTimer.Start();
				return;
			}
			sessionOnline_.PvpInstanceEnter -= HandlePvpInstanceEnter;
			MultiPlayerDataStorage.SetData(remoteMessage.ip, remoteMessage.tcpPort, remoteMessage.islandId, 0);
			ReportComplete();
		}
	}

	class SendGetServers : AuthorisationTask
	{
		public override void OnStart()
		{
			authOnline.Servers += HandleServers;
			authOnline.SendGetServers();
		}
		
		private void HandleServers()
		{
			authOnline.Servers -= HandleServers;
			ReportComplete();
		}
	}

	class SendLogin : AuthorisationTask
	{
		public override void OnStart()
		{
			// A guest registration made by SendRegistrationGuest earlier in the chain is saved as
			// the stored login and password before they are sent.
			if (authOnline.RegistrationGuest != null)
			{
				persistanceUserData_.login = authOnline.RegistrationGuest.email;
				persistanceUserData_.password = authOnline.RegistrationGuest.passwd;
				
				PersistanceManager.Save(persistanceUserData_);
			}
			
			authOnline.LoginUpdated += HandleLoginUpdated;
			authOnline.SendLogin(persistanceUserData_.login, persistanceUserData_.password);
		}

		private void HandleLoginUpdated()
		{
			IAuthOnline online;
			if (SingletonManager.TryGet(out online))
			{
				// userId comes from the IAuthOnline registration, which AddEngineSingletons sets
				// to the same object as authOnline.
				persistanceUserData_.userId = online.UserId.ToString();
				PersistanceManager.Save(persistanceUserData_);				
			}
			
			authOnline.LoginUpdated -= HandleLoginUpdated;
			ReportComplete();
		}
	}

	class SendPersCreate : AuthorisationTask
	{
		public override void OnStart()
		{
			// With no character, one is created and completion waits for LoginUpdated. Otherwise
			// the first listed character is selected and the step completes at once.
			if (authOnline.persList.Count == 0)
			{
				authOnline.LoginUpdated += HandleLoginUpdated;
				authOnline.SendPersCreate(null);
			}
			else
			{
				PersMessage pers = authOnline.persList[0];
				authOnline.SetPers(pers.persId, pers.name);
				ReportComplete();
			}
		}

		private void HandleLoginUpdated()
		{
			authOnline.LoginUpdated -= HandleLoginUpdated;
			ReportComplete();
		}
	}

	class SendPersEnter : AuthorisationTask
	{
		public override void OnStart()
		{
			authOnline.PersEnter += HandlePersEnter;
			authOnline.SendPersEnter();
		}
		
		private void HandlePersEnter()
		{
			authOnline.PersEnter -= HandlePersEnter;
			ReportComplete();
		}
	}

	class SendRegistrationGuest : AuthorisationTask
	{
		public override void OnStart()
		{
			// Registers only when either saved credential is missing; existing credentials are
			// reused by SendLogin.
			if (string.IsNullOrEmpty(persistanceUserData_.login) ||	string.IsNullOrEmpty(persistanceUserData_.password))
			{
				authOnline.RegistrationCompleted += HandleRegistrationCompleted;
				authOnline.SendRegistrationGuest();
			}
			else
			{
				ReportComplete();
			}
		}

		private void HandleRegistrationCompleted()
		{
			ReportComplete();
		}
	}

	class SendSelectName : AuthorisationTask
	{
		private IShopOnline shop_;

		public SendSelectName()
		{
			SingletonManager.Get(out shop_);
		}
		
		public override void OnStart()
		{
			shop_.NickUpdated += HandlePersUpdated;
			shop_.SendSetNickname(storage.nickName);
		}
		
		private void HandlePersUpdated(RemoteMessageEventArgs obj)
		{
			shop_.NickUpdated -= HandlePersUpdated;
			ReportComplete();
		}
	}

	class SendSelectSkin : AuthorisationTask
	{
		private IShopOnline shop_;

		public SendSelectSkin()
		{
			SingletonManager.Get(out shop_);
		}
		
		public override void OnStart()
		{
			shop_.SkinUpdated += HandlePersUpdated;
			shop_.SendSetSkin((int)storage.skinId);
		}
		
		private void HandlePersUpdated(RemoteMessageEventArgs obj)
		{
			shop_.SkinUpdated -= HandlePersUpdated;
			ReportComplete();
		}
	}

	class SendServerEnter : AuthorisationTask
	{
		public override void OnStart()
		{
			// Uses the first listed server, taken from the list SendGetServers fetched earlier in
			// the chain.
			ServerMessage server = authOnline.AllServers.serverList[0];
			authOnline.ServerEnter += HandleServerEnter;
			authOnline.SendServerEnter(server.id);
		}
		
		private void HandleServerEnter()
		{
			authOnline.ServerEnter -= HandleServerEnter;
			ReportComplete();
		}
	}

	class SendSync : AuthorisationTask
	{
		public override void OnStart()
		{
			connectionOnline_.SendSync();
			connectionOnline_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
		}
		
		private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs args)
		{
			connectionOnline_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
			var syncMessage = (SyncMessage)args.remoteMessage;
			
			// The sync reply overwrites the stored player, so a nickname and skin set earlier are
			// replaced by the server's values.
			storage.message = syncMessage.player;
			storage.nickName = syncMessage.player.Main.name;
			storage.skinId = syncMessage.player.Main.skinId;
			
			PersistanceUserSettings settings;
			PersistanceManager.Get(out settings);
			
			// The saved XP is the sum of both fields; for example, exp 40 and expAcc 160 give 200.
			settings.playerXp = syncMessage.player.ExperienceInfo.exp + syncMessage.player.ExperienceInfo.expAcc;
			settings.playerLevel = syncMessage.player.ExperienceInfo.level;

			ReportComplete();
		}
	}

	class WaitForSkinAndNickname : AuthorisationTask
	{
		public event Action SkinRecoverFailed;

		public override void OnStart()
		{
			// If the synced player already has a skin and a name, the step completes at once
			// without prompting.
			if (storage.message.Main.skinId != 0 && !string.IsNullOrEmpty(storage.message.Main.name))
			{
				ReportComplete();
				return;
			}

			// The event has no null check, so EnterPVPServer must be given a subscriber; the task
			// then waits for SetupPers to complete it.
			SkinRecoverFailed();
		}
	}
}
