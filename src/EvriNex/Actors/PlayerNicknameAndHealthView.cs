/*
 * Shows a floating nickname label with health and armor bars above a player. The constructor
 * creates an anchor object, and SetAnchor attaches it to the player. The first SetFormat with a
 * format other than Hide creates the UI under that anchor. Two flags set what is visible:
 * visibleByState_ (from SetVisible) switches the whole container, and visibleByFormat_ (from the
 * format) switches the bars; ResetVisible applies both. For AnyEnemy, a per-frame Update callback
 * switches the format to Hide after a set time. Dispose removes that callback and the camera
 * visibility handler, and destroys the created objects.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using UnityEngine;

namespace EvriNex.Actors
{
    public class PlayerNicknameAndHealthView : IDisposable
    {
        private GameObject anchor_;

        private NicknameFormat currentFormat_;
        
        private NicknameHierarchy hierarchy_;

        private int level_;

        private string nickname_;

        /// <summary>
        /// visibleByFormat_ controls the health and armor bars and visibleByState_ controls the
        /// whole container; both start false, so nothing shows until SetVisible(true).
        /// </summary>
        private bool visibleByFormat_;
        private bool visibleByState_;
        private UnityEvent unityEvent_;

        /// <summary>
        /// This is the Time.time at which AnyEnemy bars hide themselves; 0 means no timer is
        /// running, and both Subscribe and Update rely on that.
        /// </summary>
        private float _hideHealthTime = 0.0f;

        public PlayerNicknameAndHealthView(string nickname, int level)
        {
            // TryGet can leave unityEvent_ null, which is why Dispose checks it before
            // unsubscribing.
            SingletonManager.TryGet(out unityEvent_);
            
            nickname_ = nickname;
            level_ = level;
            
            anchor_ = new GameObject("NickNameHolder");
        }

        public void SetAnchor(Transform anchor, bool isVoxelPlayer)
        {
            // The anchor is parented with worldPositionStays false, its local position is zeroed,
            // and then a world-space offset is added, so it sits straight above the parent's
            // origin whatever the parent's rotation: 1.1 units up for voxel players and 2.05
            // otherwise.
            anchor_.transform.SetParent(anchor, false);
            anchor_.transform.localPosition = Vector3.zero;
            anchor_.transform.position += Vector3.up * (isVoxelPlayer ? 1.1f : 2.05f);
        }

        public void Dispose()
        {
            if (unityEvent_ != null)
                unityEvent_.Unsubscribe(UnityEventType.Update, Update);
            
            if (anchor_ != null)
                UnityEngine.Object.Destroy(anchor_);

            if (hierarchy_ != null)
            {
                hierarchy_.followCamera.OnVisibilityChange -= UpdateHealthVisibility;
                UnityEngine.Object.Destroy(hierarchy_.gameObject);
            }
        }

        public void SetFormat(NicknameFormat format)
        {
            currentFormat_ = format;

            // The UI is built lazily, so a player whose format stays Hide never creates the prefab
            // and returns at the next check.
            if (currentFormat_ != NicknameFormat.Hide && hierarchy_ == null)
                InitNickname();

            if (hierarchy_ == null)
                return;

            switch (currentFormat_)
            {
                case NicknameFormat.Hide:
                    visibleByFormat_ = false;
                    break;
                // AnyEnemy shows a red name with bars, and it starts or restarts the timer after
                // which Update switches to Hide.
                case NicknameFormat.AnyEnemy:
                    visibleByFormat_ = true;
                    ColorizeNickname(nickname_, level_, false);
                    Subscribe();
                    break;
                case NicknameFormat.MyEnemy:
                case NicknameFormat.Teammate:
                case NicknameFormat.Mob:
                    // These formats do not expire, so any running AnyEnemy timer is cancelled;
                    // teammates get a blue name with bars hidden, while enemies and mobs get a red
                    // name with bars shown.
                    Unsubscribe();
                    
                    var isTeammate = currentFormat_ == NicknameFormat.Teammate;
                    visibleByFormat_ = !isTeammate;
                    ColorizeNickname(nickname_, level_, isTeammate);
                    break;
            }

            ResetVisible();
        }

        public void SetVisible(bool visible)
        {
            visibleByState_ = visible;
            ResetVisible();
        }

        public void UpdateHealth(float healthCurrent, float healthMax)
        {
            if (hierarchy_ != null)
            {
                hierarchy_.healthSlider.value = healthCurrent / healthMax;
            }
        }
        

        public void UpdateArmor(float armorCurrent, float armorMax)
        {
            if (hierarchy_ != null)
            {
                // A bar with no armor is hidden; otherwise it follows the format flag, so it stays
                // hidden for teammates.
                if (armorMax == 0 || armorCurrent == 0)
                    hierarchy_.armorSlider.gameObject.SetActive(false);
                else
                {
                    hierarchy_.armorSlider.gameObject.SetActive(visibleByFormat_);
                    hierarchy_.armorSlider.value = armorCurrent / armorMax;
                }
            }
        }

        private void ResetVisible()
        {
            if (hierarchy_ != null)
            {
                // Both flags are applied again on every format or state change, which overrides
                // whatever the camera visibility handler last set.
                hierarchy_.container.SetActive(visibleByState_);
                hierarchy_.healthSlider.gameObject.SetActive(visibleByFormat_);
                hierarchy_.armorSlider.gameObject.SetActive(visibleByFormat_);
            }
        }

        private void SetNickName(string nickname, int level)
        {
            if (level > 0)
                hierarchy_.levelLabel.text = string.Empty;

            hierarchy_.nicknameLabel.text = nickname;
        }

        private void ColorizeNickname(string nickname, int level, bool isInMyPlayersTeam)
        {
            hierarchy_.nicknameLabel.color = (isInMyPlayersTeam) ? Color.blue : Color.red;
        }

        private void InitNickname()
        {
            NguiManager nguiManager;
            CameraManager cameraManager;
            SingletonManager.Get(out cameraManager);
            SingletonManager.Get(out nguiManager);
            PrefabsManagerNGUI prefab;
            SingletonManager.Get(out prefab);

            // The prefab is created as a child of the anchor, and its camera components are
            // pointed at the player camera.
            hierarchy_ = prefab.InstantiateIn<NicknameHierarchy>("UINickname", anchor_.transform);
            hierarchy_.scaleRelativeToCamera.cameraTransform = cameraManager.PlayerCamera.transform;
            hierarchy_.followCamera.gameCamera = cameraManager.PlayerCamera;

            hierarchy_.followCamera.OnVisibilityChange += UpdateHealthVisibility;
            
            hierarchy_.name = "UINickname";

            SetNickName(nickname_, level_);
        }

        private void UpdateHealthVisibility(bool isVisible)
        {
            // Camera visibility can hide the container, but it cannot show the container while
            // SetVisible has turned it off.
            if (!visibleByState_ && isVisible)
                return;
            
            hierarchy_.container.SetActive(isVisible);
        }

        private void Subscribe()
        {
            // The existing subscription is dropped first so that a repeated AnyEnemy call does not
            // register Update twice.
            if (_hideHealthTime > 0.0f)
                Unsubscribe();
            
            // For example, at Time.time 100 with a visible time of 5, the bars hide on the first
            // frame at or after 105.
            _hideHealthTime = Time.time + GameEngineDataStorage.pvpHpVisibleTime;
            unityEvent_.Subscribe(UnityEventType.Update, Update);
        }
        
        private void Unsubscribe()
        {
            _hideHealthTime = 0.0f;
            unityEvent_.Unsubscribe(UnityEventType.Update, Update);
        }

        private void Update()
        {
            // A value of zero means no timer is running; otherwise Update keeps waiting until the
            // deadline is reached.
            if (_hideHealthTime == 0.0f || _hideHealthTime > Time.time)
                return;
        
            Unsubscribe();
            // Switching to Hide clears the format flag and hides the bars; the container keeps
            // following visibleByState_.
            SetFormat(NicknameFormat.Hide);
        }
    }
}
