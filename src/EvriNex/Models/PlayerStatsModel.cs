/*
 * Keeps one player's match state and announces each change through instance events, with static
 * events for death, resurrection and hider changes of any player. Health and armour go through
 * SetHealth and SetArmor, which clamp the value, record the attacker, settle IsDead and only then
 * report the change; the property setters call them with no attacker. Most other setters raise
 * their event only when the value changes, but the HealthMax, kill, experience and wear-experience
 * setters raise on every assignment. Clone copies looks and stats through backing fields without
 * raising events, and Dispose drops all instance listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriNex.Player;
using RemoteData;
using UnityEngine;

namespace EvriNex.Models
{
    /// <summary>
    /// The state of one player in a match (the local one or a playmate): health, armour, side,
    /// kills and scores, experience, skin, position and what shows it. Health at zero is death;
    /// health above zero after death is resurrection.
    /// </summary>
    public class PlayerStatsModel : CraftyVoxelEngine.IDynamicObstacle
    {
        /// <summary>
        /// Raised by SetSide of any model, and only when that model's IsHider flag flips.
        /// </summary>
        public static event Action HiderChanged;
        /// <summary>
        /// The static death and resurrection events fire after the model's own Died or Ressurected.
        /// </summary>
        public static event Action<PlayerStatsModel> OnDiedWithModel;
        public static event Action<PlayerStatsModel> OnResurrectedWithModel;

        // prev, current, attacker persId, headshot
        public event Action<int, int, string, bool> HealthChanged;
        /// <summary>
        /// Takes the same arguments as HealthChanged and is raised by SetArmor even when the value
        /// stays the same.
        /// </summary>
        public event Action<int, int, string, bool> ArmorChanged;
        public event Action<int> OnMaxHealthChanged;
        public event Action Died;
        public event Action Ressurected;
        public event Action SideChanged;
        public event Action<int> SkinChanged;
        public event Action<int> SelectedArtikulChanged;
        public event Action BodyTypeChanged;
        public event Action<int> KillsCountChanged;
        public event Action ExpUpdated;
        public event Action WearExpUpdated;
        public event Action OnHiddenChanged;
        public event Action<int[]> OnSkillEffectsReceived;
        // true when the position came from the server and is interpolated towards
        public event Action<bool> PositionUpdated;

        public string persId;
        public string nickname;
        public int level;
        public int wearLevel = 1; // the data's first wear level, the one before sign-in
        public int action;
        public int MobId;

        public bool IsMyPlayer { get; set; }
        public bool IsDummy;
        public bool IsAttackingMyPlayer;
        public bool online;

        public int place;
        public int points;
        public int reward;
        public int reward_exp;
        public RemoteData.Socket.BonusItemMessage[] reward_bonus_items;
        public bool isLastHider;

        public bool isAimingState;
        public bool isInWeaponChanging;
        public bool reportSpawnPending;
        public bool allowSpawnReport;
        public double syncTime;

        public AttackSide attackSide;
        public Vector3 pointRaycastFromPlayer;
        public readonly List<ProjectileModel> projectiles = new List<ProjectileModel>();

        public readonly PlayerVisibilityFlags visibility = new PlayerVisibilityFlags();

        /// <summary>
        /// Keyed by skill id; SkillsUpdate sends out only these keys as the effects.
        /// </summary>
        public Dictionary<int, SkillMessage> Skills = new Dictionary<int, SkillMessage>();

        /// <summary>
        /// Set only by a SetHealth call that names an attacker, so a heal without one keeps the
        /// last attacker; Reset clears it.
        /// </summary>
        public string AttackerId { get; private set; }
        public int AssistsCurrent { get; set; }
        public int ScoresCurrent { get; set; }
        public int StreakCurrent { get; set; }
        public int SpawnTime { get; private set; }
        public int Side { get; private set; }
        public bool IsHider { get; private set; }
        public bool InMyPlayerTeam { get; private set; }
        public Vector3 Position { get; private set; }
        public bool HasPosition { get; private set; }
        public Vector3 Rotation { get; private set; }

        /// <summary>
        /// Returns the position as last set; no smoothing happens here.
        /// </summary>
        public Vector3 InterpolatedPosition
        {
            get { return Position; }
        }

        private int healthCurrent_;
        private int healthMax_;
        private int armorCurrent_;
        private bool isDead_;
        private int skinId_;
        private int selectedArtikul_;
        private BodyType bodyType_;
        private int killFragsCount_;
        private int expCurrent_;
        private int expAcc_;
        private int wearExpCurrent_;
        private bool isHidden_;

        /// <summary>
        /// Raises OnMaxHealthChanged on every assignment and leaves current health alone: with
        /// health 100, setting the maximum to 80 keeps 100 until the next SetHealth clamps it.
        /// </summary>
        public int HealthMax
        {
            get { return healthMax_; }
            set
            {
                healthMax_ = value;
                if (OnMaxHealthChanged != null)
                    OnMaxHealthChanged(value);
            }
        }

        public int HealthCurrent
        {
            get { return healthCurrent_; }
            // Assigning here counts as healing or damage with no attacker and no headshot, and it
            // still updates IsDead.
            set { SetHealth(value, null, false); }
        }

        /// <summary>
        /// Has no event and does not limit ArmorCurrent.
        /// </summary>
        public int MaxArmor { get; set; }

        public int ArmorCurrent
        {
            get { return armorCurrent_; }
            set { SetArmor(value, null, false); }
        }

        /// <summary>
        /// Turning true raises Died, turning false raises Ressurected.
        /// </summary>
        public bool IsDead
        {
            get { return isDead_; }
            set
            {
                // Equal values return early, so Died fires once per death however many lethal
                // updates arrive.
                if (isDead_ == value)
                    return;
                isDead_ = value;
                if (value)
                {
                    if (Died != null)
                        Died();
                    if (OnDiedWithModel != null)
                        OnDiedWithModel(this);
                }
                else
                {
                    if (Ressurected != null)
                        Ressurected();
                    if (OnResurrectedWithModel != null)
                        OnResurrectedWithModel(this);
                }
            }
        }

        public int SkinId
        {
            get { return skinId_; }
            set
            {
                if (skinId_ == value)
                    return;
                skinId_ = value;
                if (SkinChanged != null)
                    SkinChanged(value);
            }
        }

        public int SelectedArtikul
        {
            get { return selectedArtikul_; }
            set
            {
                if (selectedArtikul_ == value)
                    return;
                selectedArtikul_ = value;
                if (SelectedArtikulChanged != null)
                    SelectedArtikulChanged(value);
            }
        }

        public BodyType BodyType
        {
            get { return bodyType_; }
            set
            {
                if (bodyType_ == value)
                    return;
                bodyType_ = value;
                if (BodyTypeChanged != null)
                    BodyTypeChanged();
            }
        }

        public int KillFragsCount
        {
            get { return killFragsCount_; }
            set
            {
                // Raises KillsCountChanged even when the count is unchanged.
                killFragsCount_ = value;
                if (KillsCountChanged != null)
                    KillsCountChanged(value);
            }
        }

        public int ExpCurrent
        {
            get { return expCurrent_; }
            set
            {
                expCurrent_ = value;
                if (ExpUpdated != null)
                    ExpUpdated();
            }
        }

        public int ExpAcc
        {
            get { return expAcc_; }
            set
            {
                // Shares ExpUpdated with ExpCurrent, so listeners cannot tell which of the two
                // changed.
                expAcc_ = value;
                if (ExpUpdated != null)
                    ExpUpdated();
            }
        }

        public int WearExpCurrent
        {
            get { return wearExpCurrent_; }
            set
            {
                wearExpCurrent_ = value;
                if (WearExpUpdated != null)
                    WearExpUpdated();
            }
        }

        public bool IsHidden
        {
            get { return isHidden_; }
            set
            {
                if (isHidden_ == value)
                    return;
                isHidden_ = value;
                if (OnHiddenChanged != null)
                    OnHiddenChanged();
            }
        }

        /// <summary>
        /// Health is kept within 0..HealthMax (once HealthMax is set). Zero kills the player; a positive value brings a dead
        /// player back.
        /// </summary>
        public void SetHealth(int health, string attackerId, bool isHeadshot)
        {
            int prev = healthCurrent_;
            // Example with HealthMax 100 and current 30: a health of -5 stores 0, sets IsDead so
            // Died fires, then reports (30, 0); a health of 150 stores 100. While HealthMax is 0,
            // no upper limit applies.
            healthCurrent_ = Math.Max(health, 0);
            if (healthMax_ > 0 && healthCurrent_ > healthMax_)
                healthCurrent_ = healthMax_;
            if (attackerId != null)
                AttackerId = attackerId;
            // Listeners of the change read IsDead of the new health (the tutorial's dummy does).
            IsDead = healthCurrent_ <= 0;
            // Fires on every call, even when the new value equals prev.
            if (HealthChanged != null)
                HealthChanged(prev, healthCurrent_, attackerId, isHeadshot);
        }

        public void SetArmor(int armor, string attackerId, bool isHeadshot)
        {
            int prev = armorCurrent_;
            // Only a floor of 0 applies; armour can exceed MaxArmor.
            armorCurrent_ = Math.Max(armor, 0);
            if (ArmorChanged != null)
                ArmorChanged(prev, armorCurrent_, attackerId, isHeadshot);
        }

        public void ResetPlayerHealth()
        {
            // Goes through the setters, so health and armour events fire; with HealthMax 0 health
            // becomes 0 and the player is marked dead.
            HealthCurrent = HealthMax;
            ArmorCurrent = MaxArmor;
        }

        /// <summary>
        /// A fresh life: full health and armour, alive, no kills, scores or streak of this match.
        /// </summary>
        public void Reset()
        {
            AttackerId = null;
            action = 0;
            points = 0;
            place = 0;
            AssistsCurrent = 0;
            ScoresCurrent = 0;
            StreakCurrent = 0;
            KillFragsCount = 0;
            IsAttackingMyPlayer = false;
            // Health is restored after the counters are cleared; experience, skin, side, position
            // and visibility keep their values.
            ResetPlayerHealth();
        }

        public void SetSide(int side, bool isHider, bool inMyPlayerTeam = true)
        {
            // Compared before assignment so HiderChanged fires only on a real flip; SideChanged
            // fires on every call.
            bool hiderChanged = IsHider != isHider;
            Side = side;
            IsHider = isHider;
            InMyPlayerTeam = inMyPlayerTeam;
            if (SideChanged != null)
                SideChanged();
            if (hiderChanged && HiderChanged != null)
                HiderChanged();
        }

        public void SetSpawnTime(int spawnTime)
        {
            SpawnTime = spawnTime;
        }

        public void SetPosition(Vector3 position, Vector3 rotation, bool interpolate = false)
        {
            Position = position;
            Rotation = rotation;
            // HasPosition never goes back to false once a position has arrived.
            HasPosition = true;
            if (PositionUpdated != null)
                PositionUpdated(interpolate);
        }

        public void SetSkillsEffect(int[] skillIds)
        {
            if (OnSkillEffectsReceived != null)
                OnSkillEffectsReceived(skillIds ?? new int[0]);
        }

        /// <summary>
        /// The skills in the cache show as the player's skill effects.
        /// </summary>
        public void SkillsUpdate()
        {
            SetSkillsEffect(Skills.Keys.ToArray());
        }

        /// <summary>
        /// A copy of the player's looks and stats for a stand-alone actor (kill-cam, league window);
        /// it shares no events with the original.
        /// </summary>
        public static PlayerStatsModel Clone(PlayerStatsModel source)
        {
            var model = new PlayerStatsModel();
            model.persId = source.persId;
            model.nickname = source.nickname;
            model.level = source.level;
            model.wearLevel = source.wearLevel;
            // Backing fields are written directly so no event fires. IsDead, experience, kills,
            // skills, IsMyPlayer and the visibility flags are not copied, so a clone of a dead
            // player reads as alive.
            model.skinId_ = source.skinId_;
            model.selectedArtikul_ = source.selectedArtikul_;
            model.bodyType_ = source.bodyType_;
            model.healthMax_ = source.healthMax_;
            model.healthCurrent_ = source.healthCurrent_;
            model.MaxArmor = source.MaxArmor;
            model.armorCurrent_ = source.armorCurrent_;
            model.Side = source.Side;
            model.IsHider = source.IsHider;
            model.InMyPlayerTeam = source.InMyPlayerTeam;
            model.Position = source.Position;
            model.HasPosition = source.HasPosition;
            model.Rotation = source.Rotation;
            return model;
        }

        public void Dispose()
        {
            // Only instance events are cleared; the static events and their listeners stay.
            HealthChanged = null;
            ArmorChanged = null;
            OnMaxHealthChanged = null;
            Died = null;
            Ressurected = null;
            SideChanged = null;
            SkinChanged = null;
            SelectedArtikulChanged = null;
            BodyTypeChanged = null;
            KillsCountChanged = null;
            ExpUpdated = null;
            WearExpUpdated = null;
            OnHiddenChanged = null;
            OnSkillEffectsReceived = null;
            PositionUpdated = null;
            // Also drops the listeners of the visibility flags.
            visibility.Dispose();
        }
    }
}
