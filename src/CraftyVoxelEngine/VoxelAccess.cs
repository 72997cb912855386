/*
 * Decides whether the player may dig or build at a voxel position, and throttles the messages that
 * explain a refusal. A singleton keeps permissions set through SetAccess and combines them with
 * the interaction and build/dig switches. For a position, it looks up the region through the voxel
 * engine obtained in Init, so Init must run before AllowDigHere or AllowBuildHere. Violations are
 * mapped through AccessLocalizations to a localization whose name, prefixed with "Message_", is
 * broadcast.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine
{
	public class VoxelAccess : PermanentSingleton
	{
		public bool AllowBuildAndDig { get; private set; }
		public bool OnlyInstrumentDig { get; private set; }

		public bool creativeMode = false;
		private VoxelEngine voxelEngine_;

		int skipCount_ = 0;
		VoxelAccessLocalizations lastValidation_;

		VoxelAccesType accesType_;
		bool canBuild_;
		bool canDig_;

		public bool interactionsEnabled = false;
		public int maxHeight = 255;

		public override void Init()
		{
			interactionsEnabled = true;
			AllowBuildAndDig = true;
			SingletonManager.Get<VoxelEngine>(out voxelEngine_);
		}
		/// <summary>
		/// Stores the current island's build and dig rights and access type; the access type later
		/// selects the message column in ReportInfo.
		/// </summary>
		public void SetAccess(bool canBuild, bool canDig, VoxelAccesType type, bool onlyInstrumentDig = false)
		{
			canBuild_ = canBuild;
			canDig_ = canDig;
			accesType_ = type;
			OnlyInstrumentDig = onlyInstrumentDig;
		}

		public bool AllowBuildThisIsland()
		{
			return interactionsEnabled && AllowBuildAndDig && canBuild_;
		}

		public bool AllowDigThisIsland()
		{
			return interactionsEnabled && AllowBuildAndDig && canDig_;
		}

		/// <summary>
		/// Unless noSkip is set, a repeated localization is shown only after it recurs. The first
		/// occurrence only records it and sets the counter to 3, and each later identical call
		/// lowers it, so the message appears on the third repeat (2, 1, 0). A different
		/// localization restarts the sequence without showing anything.
		/// </summary>
		internal void ReportInfo(VoxelAccessViolationType violation, bool noSkip)
		{
			if (violation == VoxelAccessViolationType.Undefined)
				return;
			VoxelAccessLocalizations localization = AccessLocalizations.GetViolationLocalization(accesType_, violation);
			if (localization == VoxelAccessLocalizations.Undefined)
				return;
			if (noSkip)
			{
				ReportTypeMessage(localization);
				return;
			}
			if (lastValidation_ == localization)
			{
				skipCount_--;
				if (skipCount_ <= 0)
					ReportTypeMessage(localization);
				return;
			}

			lastValidation_ = localization;
			skipCount_ = 3;
		}

		private void ReportTypeMessage(VoxelAccessLocalizations localization)
		{
			string messageKey = localization.ToString();
			MessageBroadcaster.ReportInfo("Message_" + messageKey, 0f);
			// Clearing the last localization makes the next identical violation start a fresh
			// countdown.
			lastValidation_ = VoxelAccessLocalizations.Undefined;
		}

		public bool AllowDigHere(VoxelKey globalKey)
		{
			if (creativeMode)
				return true;

			VoxelRegion voxelRegion = voxelEngine_.Manager.GetRegion(globalKey);
			// Only Island regions add their own allowDig flag; every other region type relies on
			// the island-wide permission alone.
			switch (voxelRegion.type)
			{
				case RegionType.Free: return AllowDigThisIsland();
				case RegionType.Island: return voxelRegion.allowDig && AllowDigThisIsland();
				default:
					return AllowDigThisIsland();
			}
		}

		internal bool AllowBuildHere(VoxelKey GlobalKey, out AccessViolations whyNo)
		{
			whyNo = AccessViolations.Undefined;
			// The height limit is checked before creative mode, so even creative mode cannot build
			// at y equal to maxHeight (255 by default) or above.
			if (GlobalKey.y >= maxHeight)
			{
				whyNo = AccessViolations.OutOfHeight;
				return false;
			}
			if (creativeMode)
				return true;

			VoxelRegion voxelRegion = voxelEngine_.Manager.GetRegion(GlobalKey);

			switch (voxelRegion.type)
			{
				case RegionType.Free:
				default:
					{
						// Negative coordinates are refused for free and unlisted region types.
						if (GlobalKey.x < 0 || GlobalKey.y < 0 || GlobalKey.z < 0)
						{
							whyNo = AccessViolations.ForbiddenRegion;
							return false;
						}
						return AllowBuildThisIsland();
					}
				case RegionType.Island:
					bool resutl = voxelRegion.allowBuild;
					// whyNo is set before the result is known, so callers should read it only when
					// false is returned.
					whyNo = AccessViolations.ForbiddenRegion;
					return resutl && AllowBuildThisIsland();
			}
		}
	}

	public class AccessLocalizations
	{
		static readonly VoxelAccessLocalizations[,] Localizations =
		 {           //    VoxelAccesType.Free,                                              VoxelAccesType.Island,                                      VoxelAccesType.WholeIsland
			{ VoxelAccessLocalizations.BuildForbidden,         VoxelAccessLocalizations.BuildForbidden_Private,        VoxelAccessLocalizations.BuildForbidden_WholeIsland}, //VoxelAccessViolationType.Build
			{ VoxelAccessLocalizations.BlockIndestructable,    VoxelAccessLocalizations.BlockIndestructable,           VoxelAccessLocalizations.DigForbidden_WholeIsland},   //VoxelAccessViolationType.Indestructable
			{ VoxelAccessLocalizations.BuildForbidden_Height,  VoxelAccessLocalizations.BuildForbidden_Height,         VoxelAccessLocalizations.BuildForbidden_Height},      //VoxelAccessViolationType.Height
			{ VoxelAccessLocalizations.DigForbidden,           VoxelAccessLocalizations.DigForbidden_Private,          VoxelAccessLocalizations.DigForbidden_WholeIsland},   //VoxelAccessViolationType.Dig
			};

		public static VoxelAccessLocalizations GetViolationLocalization(VoxelAccesType access, VoxelAccessViolationType violation)
		{
			// The cast values index the table directly, with the violation as the row and the
			// access type as the column. There is no bounds check, so a value outside the 4 by 3
			// table throws IndexOutOfRangeException.
			int x = (int)violation;
			int y = (int)access;
			return Localizations[x, y];
		}
	}
}
