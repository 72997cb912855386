/*
 * Base for game states that fetches the engine and game bindings and the two window holders in
 * Init. Subclasses call LoadAllGraphics, which starts each graphics load in turn. After each load
 * it adds a task to the QueueManager that reports the matching loading-progress event.
 */
using SolleTo;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using Game.Gui;
using Game.Statistics;

namespace Game.GameStates
{
	public abstract class IndianaGameState : GameState
	{
		protected GameEngineBindings bindings;
		
		protected IndianaGameBindings indianaGameBindings;
		
		private PlayerWindowsHolder playerWindowsHolder_;
		private InventoryWindowsHolder inventoryWindowsHolder_;
		
		protected IndianaGameState()
		{
		}
		
		public override void Init()
		{
			SingletonManager.Get(out bindings);
			SingletonManager.Get(out indianaGameBindings);
			SingletonManager.Get(out playerWindowsHolder_);
			SingletonManager.Get(out inventoryWindowsHolder_);
		}
		
		
		/// <summary>
		/// Init must run first, because bindings and the window holders are set there. With
		/// includingIndinana set to false, the game bindings' own graphics and the HUD_LOADED
		/// report are skipped.
		/// </summary>
		protected void LoadAllGraphics(bool includingIndinana = true)
		{
			LoadingProgressStatistics loadingStatistics = SingletonManager.Get<LoadingProgressStatistics>();
			loadingStatistics.Report(LoadingProgressEventId.LOAD_ALL_GRAPHICS, false);
			QueueManager queueManager = SingletonManager.Get<QueueManager>();

			bindings.LoadVoxelGraphics();
			queueManager.AddTask(() =>
			{
				loadingStatistics.Report(LoadingProgressEventId.VOXEL_ENGINE_LOADED, false);
			});
			bindings.LoadIconsAndFx();
			inventoryWindowsHolder_.InitWindows();
			playerWindowsHolder_.LoadAllHudsAndWindows();
			queueManager.AddTask(() =>
			{
				loadingStatistics.Report(LoadingProgressEventId.GUI_ATLAS_LOADED, false);
			});
			bindings.LoadAnimationsAndHand();
			queueManager.AddTask(() =>
			{
				loadingStatistics.Report(LoadingProgressEventId.ANIMATIONS_LOADED, false);
			});

			if (includingIndinana)
			{
				indianaGameBindings.LoadAllGraphics();
				queueManager.AddTask(() =>
				{
					loadingStatistics.Report(LoadingProgressEventId.HUD_LOADED, false);
				});
			}
		}
	}
}
