/*
 * Sets up the shared services that the networking code looks up through SingletonManager, in
 * groups the caller picks for each game mode. AddBaseSingletons and AddEngineSingletons build the
 * statistics and auth clients from server URLs. AddSoloOnlineSingletons wires the HTTP services
 * with slots and crafting turned off. AddMultiPlayerSingletons picks HTTP or socket
 * implementations for the same interfaces and then adds the managers both transports share. The
 * authorisation tasks read ISessionOnline, IConnectionOnline and HttpAuthOnline from
 * SingletonManager in their constructors, and each of those is added by one of these methods.
 */
namespace CraftyMultiplayerEngine
{
	using System;
	using SolleTo.Infrastructure;
	using CraftyNetworkEngine;
	using CraftyNetworkEngine.Sockets;
	using CraftyNetworkEngine.Statistics;
	
	public class MultiPlayerEngineBindings
	{
		public static void AddBaseSingletons(String statServer)
		{
			SingletonManager.Add<HttpOnlineManager>(false);

			// The Contains guard means a later call with another URL finds the existing instance
			// and leaves its StatisticsServerUrl unchanged.
			if (!SingletonManager.Contains<HttpStatisticsOnline>())
			{
				var httpStatistics = new HttpStatisticsOnline();
				httpStatistics.StatisticsServerUrl = statServer;
				SingletonManager.Add<HttpStatisticsOnline>(httpStatistics, true);
			}
		}
		
		public static void AddEngineSingletons(String authServer, String statServer)
		{
			SingletonManager.Add<HttpErrorHandler>(false);

			SingletonManager.AddAlias<CraftyNetworkEngine.Broad.HttpSessionOnline, ISessionOnline>(false);

			// Only IAuthOnline is checked. The one HttpAuthOnline built below is passed to both
			// registrations, so AuthorisationManager (which asks for IAuthOnline) and the
			// authorisation tasks (which ask for HttpAuthOnline) work on the same object and see
			// the same PersId and SessionId.
			if (!SingletonManager.Contains<IAuthOnline>())
			{
				var httpAuth = new HttpAuthOnline();
				httpAuth.AuthServerUrl = authServer;
				
				SingletonManager.Add<IAuthOnline>(httpAuth, true);
				SingletonManager.Add<HttpAuthOnline>(httpAuth, true);
			}
		}
		
		public static void AddSoloOnlineSingletons()
		{
			SingletonManager.AddAlias<HttpConnectionOnline, IConnectionOnline>(false);
			SingletonManager.AddAlias<HttpShopOnline, IShopOnline>(false);
			SingletonManager.AddAlias<HttpEnviromentOnline, IEnviromentOnline>(false);
			
			// AddAlias hands back the HttpCraftOnline it registered, which is kept so its flags
			// can be set after the other services are added.
			var httpCraftOnline = SingletonManager.AddAlias<HttpCraftOnline, ICraftOnline>(false);

			SingletonManager.Add<NetworkChestsManager>(false);
			SingletonManager.Add<NetworkShopManager>(false);
			SingletonManager.Add<NetworkMoneyManager>(false);
			SingletonManager.Add<NetworkCraftManager>(false);
			SingletonManager.Add<WinstreakController>(false);
			SingletonManager.Add<SkillsController>(false);

			httpCraftOnline.disableSlots = true;
			httpCraftOnline.disableCraft = true;
		}
		
		public static void AddMultiPlayerSingletons(bool http)
		{
			// True keeps every interface on HTTP and adds WinstreakController; false puts the
			// interfaces on sockets, adds IPVPOnline and adds the other socket-only managers.
			if (http)
			{
				SingletonManager.AddAlias<HttpConnectionOnline, IConnectionOnline>(false);
				SingletonManager.AddAlias<HttpShopOnline,       IShopOnline>(false);
				SingletonManager.AddAlias<HttpCraftOnline,      ICraftOnline>(false);
				SingletonManager.AddAlias<HttpEnviromentOnline, IEnviromentOnline>(false);
				SingletonManager.Add<WinstreakController>(false);
			}
			else
			{
				SingletonManager.AddAlias<SocketsConnectionOnline, IConnectionOnline>(false);
				SingletonManager.AddAlias<SocketsShopOnline,       IShopOnline>(false);
				SingletonManager.AddAlias<SocketsCraftOnline,      ICraftOnline>(false);
				SingletonManager.AddAlias<SocketsEnviromentOnline, IEnviromentOnline>(false);
				SingletonManager.AddAlias<SocketsPvpOnline,        IPVPOnline>(false);

				SingletonManager.Add<NetworkPlayersManager>(false);
				SingletonManager.Add<NetworkActorsManager>(false);
				SingletonManager.Add<SocketsOnlineManager>(false);
				SingletonManager.Add<ConsumableController>(false);
				SingletonManager.Add<CapturePointsController>(false);
				SingletonManager.Add<MeleeAttackController>(false);
				SingletonManager.Add<NetworkEnviromentManager>(false);
				SingletonManager.Add<OnlineTopManager>(false);
			}

			// These are added for either transport; unlike the solo set, they include
			// NetworkMyPlayerManager.
			SingletonManager.Add<NetworkChestsManager>(false);
			SingletonManager.Add<NetworkMyPlayerManager>(false);
			SingletonManager.Add<NetworkCraftManager>(false);
			SingletonManager.Add<NetworkShopManager>(false);
			SingletonManager.Add<NetworkMoneyManager>(false);
			SingletonManager.Add<SkillsController>(false);
		}
	}
}
