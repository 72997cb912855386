/*
 * Adds local-only state to the shared player stats. The money and crystal balances raise change
 * events on every set, even when the value is unchanged. Visibility is split into three flags, and
 * VisibleByAll is true only when all three are true.
 */
using System;
using SolleTo.Utils;
using EvriNex.Models;
using CraftyVoxelEngine;
using Extensions;
using UnityEngine;

namespace EvriNex.Player
{
	/// <summary>
	/// Модель для объекта локального игрока
	/// </summary>
	public class MyPlayerStatsModel : PlayerStatsModel
	{
		public bool EnableInput;
		public bool IsPayer;
		public long lastTimePay;
		public int uiAction;

		public event Action GameMoneyAmountUpdated;
		public event Action CrystalsAmountUpdated;

		private int gameMoneyAmount_;
		public int GameMoneyAmount
		{
			get
			{
				return gameMoneyAmount_;
			}
			set
			{
				gameMoneyAmount_ = value;
				GameMoneyAmountUpdated.SafeInvoke();
			}
		}

		private int crystalsAmount_;
		public int CrystalsAmount
		{
			get
			{
				return crystalsAmount_;
			}
			set
			{
				crystalsAmount_ = value;
				CrystalsAmountUpdated.SafeInvoke();
			}
		}

		public bool VisibleGameState { get; set; }
		public bool VisibleBySubstate { get; set; }
		public bool VisibleByControlMode { get; set; }

		public bool VisibleByAll
		{
			get
			{
				return VisibleBySubstate && VisibleByControlMode && VisibleGameState;
			}
		}

		public bool hidingInProcess = false;
		public bool instaUnhide = false;
		
		public VoxelInstanceModel hideVoxel;
		public float speedBoost;
		
		
		public MyPlayerStatsModel()
		{
			// Allocating hideVoxel here lets SetHiddenPosition write its fields without a null
			// check.
			hideVoxel = new VoxelInstanceModel();
		}

		public bool CurrentlyHiding
		{
			get
			{
				// Counts as hiding once hidden and also while a hide is still in progress.
				return IsHidden || hidingInProcess;
			}
		}

		public int CurrentSlotsKit { get; set; }
	}
}
