using EvriNex;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using CraftyVoxelEngine;
using System;
using Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace CraftyNetworkEngine.Combat
{
	/// <summary>
	/// Bridges server combat messages into CombatInteraction and relays the local player's hits and
	/// projectiles to the server. It also keeps the local kill streak and raises kill, streak and
	/// assist notices.
	/// </summary>
	public class CombatInteractionOnline : Singleton
	{
		public event Action PlayerInteracted;
		/// <summary>
		/// Server handlers are detached only if Init resolved the online service. Without this,
		/// they would keep running after disposal.
		/// </summary>
		public override void Dispose()
		{
			if (pvpOnline_ != null)
			{
				pvpOnline_.HitReceivedHighPriority -= OnHitReceived;
				pvpOnline_.HitResponseReceivedHighPriority -= OnHitResponseReceivedLowPriority;
				pvpOnline_.DeathReceived -= OnDeathReceived;
				pvpOnline_.ProjectileShotResponseReceived -= OnProjectileShotResponseReceived;
				pvpOnline_.ProjectileShotReceived -= OnProjectileShotReceived;
				pvpOnline_.ProjectileHitResponseReceived -= OnProjectileHitResponseReceived;
				pvpOnline_.ProjectileHitReceived -= OnProjectileHitReceived;
				pvpOnline_.ConsumableUseReceived -= OnConsumableUseReceived;
				pvpOnline_.PlayerSyncStateReceived -= OnPlayerSyncStateReceived;
			}
		}

		/// <summary>
		/// Dependencies are resolved before subscribing, because every handler uses them on the
		/// first message.
		/// </summary>
		public override void Init()
		{
			SingletonManager.Get<IPVPOnline>(out pvpOnline_);
			SingletonManager.Get<CombatInteraction>(out combatInteraction_);
			SingletonManager.Get<SlotManager>(out slotManager_);
			SingletonManager.Get<MyPlayerManager>(out myPlayerManager_);
			SingletonManager.Get<IStatisticsDataManager>(out statisticsDataManager_);
			SingletonManager.Get<VoxelEngine>(out voxelEngine_);
			pvpOnline_.HitReceivedHighPriority += OnHitReceived;
			pvpOnline_.HitResponseReceivedHighPriority += OnHitResponseReceivedLowPriority;
			pvpOnline_.DeathReceived += OnDeathReceived;
			pvpOnline_.ProjectileShotResponseReceived += OnProjectileShotResponseReceived;
			pvpOnline_.ProjectileShotReceived += OnProjectileShotReceived;
			pvpOnline_.ProjectileHitResponseReceived += OnProjectileHitResponseReceived;
			pvpOnline_.ProjectileHitReceived += OnProjectileHitReceived;
			pvpOnline_.ConsumableUseReceived += OnConsumableUseReceived;
			pvpOnline_.PlayerSyncStateReceived += OnPlayerSyncStateReceived;
			// A death of the local player resets the streak, so streak notices count only kills
			// made since the last death.
			myPlayerManager_.model.Died += ModelPlayerDied;
		}

		private void OnConsumableUseReceived(RemoteMessageEventArgs obj)
		{
			RemoteData.Socket.ConsumableUseMessage consumableUseMessage = (RemoteData.Socket.ConsumableUseMessage)obj.remoteMessage;
			combatInteraction_.ConsumableUseMessage(new ConsumableUseMessageArgs
			{
				persId = consumableUseMessage.persId,
				artikulId = consumableUseMessage.artikulId,
				health = consumableUseMessage.health
			});
		}

		private void OnPlayerSyncStateReceived(RemoteMessageEventArgs obj)
		{
			RemoteData.Socket.PlayerSyncStateMessage playerSyncStateMessage = (RemoteData.Socket.PlayerSyncStateMessage)obj.remoteMessage;
			combatInteraction_.PlayerSyncStateMessage(new PlayerSyncStateMessageArgs
			{
				persId = playerSyncStateMessage.persId,
				health = playerSyncStateMessage.health
			});
		}



		private void ModelPlayerDied()
		{
			myPlayerManager_.model.StreakCurrent = 0;
		}

		/// <summary>
		/// Outgoing relays are attached only after data load. Until then, local hits, shots and
		/// projectile hits are not sent.
		/// </summary>
		public override void OnDataLoaded()
		{
			combatInteraction_.MyPlayerHitEnemy += HandleMyPlayerHitEnemy;
			combatInteraction_.MyPlayerProjectileShot += HandleMyPlayerProjectileShot;
			combatInteraction_.MyPlayerProjectileHit += HandleMyPlayerProjectileHit;
		}

		private void HandleMyPlayerHitEnemy(List<KeyValuePair<PlayerStatsModel, bool>> hits, bool sniperMode, bool isMeleeAttack)
		{
			pvpOnline_.SendHit(hits, sniperMode, isMeleeAttack);
		}

		private void HandleMyPlayerProjectileShot(ProjectileShotCommandArgs args)
		{
			pvpOnline_.SendProjectileShot(args);
		}

		private void HandleMyPlayerProjectileHit(ProjectileHitCommandArgs args)
		{
			pvpOnline_.SendProjectileHit(args);
		}

		private void OnDeathReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.DeathMessage deathMessage = (RemoteData.Socket.DeathMessage)e.remoteMessage;
			// A death is applied as a self-hit with weapon, health and armor all zero, so it goes
			// through the same DoHit path as hits.
			combatInteraction_.DoHit(deathMessage.persId, 0, deathMessage.persId, 0, 0, false, AttackSide.None);
			RemoteData.Socket.MemberMessage[] membersUpdate = deathMessage.membersUpdate;
			// The local player's own death shows no notice. For anyone else, the member update can
			// only credit the local player with an assist.
			if (membersUpdate != null && deathMessage.persId != myPlayerManager_.model.persId)
			{
				ShowKillMessage(membersUpdate, true);
			}
		}

		private void OnHitReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.HitMessage hitMessage = (RemoteData.Socket.HitMessage)e.remoteMessage;
			Hit(hitMessage.actor, 0, hitMessage.target, hitMessage.health, hitMessage.armor, hitMessage.isHeadshot, hitMessage.attackSide, hitMessage.membersUpdate);
		}

		/// <summary>
		/// A weaponId of 0 means unknown. It is replaced with the actor's selected item when the
		/// actor is known locally.
		/// </summary>
		public void Hit(string actor, int weaponId, string target, int health, int armor, bool isHeadshot, AttackSide attackSide, RemoteData.Socket.MemberMessage[] membersUpdate)
		{
			PlaymateEntity actor2 = combatInteraction_.GetActor(actor);
			if (weaponId == 0 && actor2 != null)
			{
				weaponId = actor2.Model.SelectedArtikul;
			}
			combatInteraction_.DoHit(actor, weaponId, target, health, armor, isHeadshot, attackSide);
			// Only a living, known attacker hitting the local player counts as an interaction. If
			// that hit left the local player dead, the first-death statistic is recorded.
			if (actor2 != null && !actor2.Model.IsDead && target == myPlayerManager_.model.persId)
			{
				this.PlayerInteracted.SafeInvoke();
				if (myPlayerManager_.model.IsDead)
				{
					statisticsDataManager_.FirstDeath();
				}
			}
			// These hits come from another actor, so any credit for the local player is shown as
			// an assist.
			if (membersUpdate != null && target != myPlayerManager_.model.persId)
			{
				ShowKillMessage(membersUpdate, true);
			}
		}

		/// <summary>
		/// The shared slot update is passed along with every target entry, and the member update
		/// only with the last one. With 3 targets, slot wear is applied 3 times and kill notices
		/// are checked once.
		/// </summary>
		private void OnHitResponseReceivedLowPriority(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.HitResponseMessage hitResponseMessage = (RemoteData.Socket.HitResponseMessage)e.remoteMessage;
			for (int i = 0; i < hitResponseMessage.target.Length; i++)
			{
				RemoteData.Socket.TargetHitResponse targetHitResponse = hitResponseMessage.target[i];
				HitResponce(targetHitResponse.targetPersId, targetHitResponse.isHeadshot, targetHitResponse.health, targetHitResponse.armor, targetHitResponse.passedSkill, hitResponseMessage.slotUpdate, (i == hitResponseMessage.target.Length - 1) ? hitResponseMessage.membersUpdate : null);
			}
		}

		private void OnProjectileShotResponseReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.ProjectileShotResponseMessage projectileShotResponseMessage = (RemoteData.Socket.ProjectileShotResponseMessage)e.remoteMessage;
			ProjectileShotResponse(projectileShotResponseMessage.pProjectileId);
		}

		private void OnProjectileShotReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.ProjectileShotMessage projectileShotMessage = (RemoteData.Socket.ProjectileShotMessage)e.remoteMessage;
			ProjectileShotMessage(new ProjectileShotMessageArgs
			{
				persId = projectileShotMessage.persId,
				projectileId = projectileShotMessage.projectileId,
				clock = projectileShotMessage.clock,
				position = projectileShotMessage.position.ToVector3(),
				direction = projectileShotMessage.direction.ToVector3()
			});
		}

		private void OnProjectileHitResponseReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.ProjectileHitResponseMessage projectileHitResponseMessage = (RemoteData.Socket.ProjectileHitResponseMessage)e.remoteMessage;
			ProjectileHitResponse(projectileHitResponseMessage.playersDamageList, projectileHitResponseMessage.membersUpdate, projectileHitResponseMessage.voxelChangeList);
		}

		private void OnProjectileHitReceived(RemoteMessageEventArgs e)
		{
			RemoteData.Socket.ProjectileHitMessage projectileHitMessage = (RemoteData.Socket.ProjectileHitMessage)e.remoteMessage;
			ProjectileHit(projectileHitMessage.actor, projectileHitMessage.weaponId, projectileHitMessage.playersDamageList, projectileHitMessage.membersUpdate, projectileHitMessage.voxelChangeList);
		}

		/// <summary>
		/// Applies the server's result for the local player's hit. A target still alive is marked
		/// as attacking the local player. A positive passedSkill is shown on the target, and every
		/// call records first damage dealt.
		/// </summary>
		public void HitResponce(string target, bool isHeadshot, int health, int armor, int passedSkill, RemoteData.Socket.SlotMessage[] slotUpdate, RemoteData.Socket.MemberMessage[] membersUpdate)
		{
			PlaymateEntity playmateEntity = combatInteraction_.DoHit(target, health, armor, isHeadshot, AttackSide.None);
			if (playmateEntity != null && !playmateEntity.Model.IsDead)
			{
				playmateEntity.Model.IsAttackingMyPlayer = true;
				this.PlayerInteracted.SafeInvoke();
			}
			if (slotUpdate != null)
			{
				foreach (RemoteData.Socket.SlotMessage slotMessage in slotUpdate)
				{
					// artikulId is narrowed to ushort, so values above 65535 wrap.
					slotManager_.UpdateSlotWear(slotMessage.slotId, (ushort)slotMessage.artikulId, slotMessage.count, slotMessage.wear);
				}
			}
			if (membersUpdate != null)
			{
				ShowKillMessage(membersUpdate);
			}
			if (passedSkill > 0 && playmateEntity != null)
			{
				playmateEntity.Controller.ShowPlayerHitMessageCustom((SkillId)passedSkill);
			}
			statisticsDataManager_.FirstDamageDealt();
		}

		public void ProjectileShotResponse(int playerProjectileId)
		{
			combatInteraction_.ProjectileShotResponse(playerProjectileId);
		}

		public void ProjectileShotMessage(ProjectileShotMessageArgs args)
		{
			combatInteraction_.ProjectileShotMessage(args);
		}

		/// <summary>
		/// Each damage entry goes through HitResponce without slot or member updates, so kill
		/// notices are evaluated once for the whole list.
		/// </summary>
		public void ProjectileHitResponse(RemoteData.Socket.PlayerDamageMessage[] playerDamages, RemoteData.Socket.MemberMessage[] membersUpdate, RemoteData.Socket.VoxelChangeMessage[] voxelChanges)
		{
			for (int i = 0; playerDamages != null && i < playerDamages.Length; i++)
			{
				RemoteData.Socket.PlayerDamageMessage playerDamageMessage = playerDamages[i];
				HitResponce(playerDamageMessage.target, false, playerDamageMessage.health, playerDamageMessage.armor, 0, null, null);
			}
			if (membersUpdate != null)
			{
				ShowKillMessage(membersUpdate);
			}
			if (voxelChanges != null)
			{
				ChangeVoxels(voxelChanges);
			}
		}

		public void ProjectileHit(string actor, int weaponId, RemoteData.Socket.PlayerDamageMessage[] playerDamages, RemoteData.Socket.MemberMessage[] membersUpdate, RemoteData.Socket.VoxelChangeMessage[] voxelChanges)
		{
			bool myPlayerDamaged = false;
			if (playerDamages != null)
			{
				for (int i = 0; i < playerDamages.Length; i++)
				{
					RemoteData.Socket.PlayerDamageMessage playerDamageMessage = playerDamages[i];
					Hit(actor, weaponId, playerDamageMessage.target, playerDamageMessage.health, playerDamageMessage.armor, false, AttackSide.None, null);
					// The flag latches true once any damaged target is the local player.
					myPlayerDamaged = ((!myPlayerDamaged) ? (myPlayerManager_.model.persId == playerDamageMessage.target) : myPlayerDamaged);
				}
			}
			// If the local player was among those damaged, no assist notice is shown.
			if (membersUpdate != null && !myPlayerDamaged)
			{
				ShowKillMessage(membersUpdate, true);
			}
			if (voxelChanges != null)
			{
				ChangeVoxels(voxelChanges);
			}
		}

		public event Action<string, KillMessageType> KillSucceseded;
		/// <summary>
		/// Only the local player's entry is used, and the loop stops at it. In assist mode only the
		/// assist notice is raised. Otherwise, new kills raise the streak, capped by the server's
		/// series. Example: KillFragsCount 5, kills 7, streak 1, series 3 gives min(3, 1+2) = 3.
		/// </summary>
		private void ShowKillMessage(RemoteData.Socket.MemberMessage[] memberMessages, bool assist = false)
		{
			MyPlayerStatsModel model = myPlayerManager_.model;
			foreach (RemoteData.Socket.MemberMessage memberMessage in memberMessages)
			{
				if (memberMessage.persId == myPlayerManager_.model.persId)
				{
					if (assist)
					{
						ShowKillAssist();
						break;
					}
					// If kills do not exceed the known count, the streak stays as it is, but a
					// kill notice is still raised.
					int newKills = memberMessage.kills - model.KillFragsCount;
					if (newKills > 0)
					{
						model.StreakCurrent = Mathf.Min(memberMessage.series, model.StreakCurrent + newKills);
					}
					ShowKillStreak();
					break;
				}
			}
		}

		/// <summary>
		/// A streak of 2 shows the double-kill text, and 3 or more appends the count (streak text
		/// followed by "5"). A streak of 0 or 1 shows the plain kill text.
		/// </summary>
		private void ShowKillStreak()
		{
			if (myPlayerManager_.model.StreakCurrent == 2)
			{
				this.KillSucceseded.SafeInvoke(Localisations.Get("UI_Message_Double_Kill"), KillMessageType.KillStreak);
			}
			else if (myPlayerManager_.model.StreakCurrent > 2)
			{
				this.KillSucceseded.SafeInvoke(string.Format("{0}{1}", Localisations.Get("UI_Message_Kill_Streak"), myPlayerManager_.model.StreakCurrent), KillMessageType.KillStreak);
			}
			else
			{
				this.KillSucceseded.SafeInvoke(Localisations.Get("UI_Message_Kill"), KillMessageType.Kill);
			}
			statisticsDataManager_.FirstKill();
		}

		private void ShowKillAssist()
		{
			this.KillSucceseded.SafeInvoke(Localisations.Get("UI_Message_Kill_Assist"), KillMessageType.Assist);
		}

		/// <summary>
		/// Every listed voxel is cleared by setting it to 0 at its coordinates. The remaining
		/// arguments are zero or false.
		/// </summary>
		private void ChangeVoxels(RemoteData.Socket.VoxelChangeMessage[] changes)
		{
			foreach (RemoteData.Socket.VoxelChangeMessage voxelChangeMessage in changes)
			{
				VoxelKey voxelPut = new VoxelKey(voxelChangeMessage.x, voxelChangeMessage.y, voxelChangeMessage.z);
				voxelEngine_.voxelActions.SetVoxel(voxelPut, 0, 0, false, default(Vector3), 0, false);
			}
		}

		private IPVPOnline pvpOnline_;

		private CombatInteraction combatInteraction_;

		private SlotManager slotManager_;

		private MyPlayerManager myPlayerManager_;

		private IStatisticsDataManager statisticsDataManager_;

		private VoxelEngine voxelEngine_;
	}
}
