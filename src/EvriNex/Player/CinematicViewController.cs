/*
 * Runs a free-look camera attached to the player object. Start builds a child pivot with an eye
 * 2.5 units above it and drives both with a MouseLook, and it must run before either switch.
 * SwitchToCinematicView tweens the main camera onto that eye over one second and then sets
 * Enabled. SwitchToFirstPersonView tweens the camera back to the player's eyes over half a second,
 * clears Enabled and calls the callback. While Enabled is set and no switch back is running, each
 * frame runs the mouse look and copies the eye's pose onto the camera.
 */
using System;
using SolleTo.Infrastructure;
using DG.Tweening;
using UnityEngine;

namespace EvriNex.Player
{
    public class CinematicViewController : IDisposable
    {
        /// <summary>
        /// Chooses which hook runs mouseLook_.Update; it is assigned only in the constructor, to
        /// Update.
        /// </summary>
        private UnityEventType mouseEventType;

        /// <summary>
        /// True only while the tween back to first person runs; it pauses mouse look and camera
        /// copying so they don't fight the tween.
        /// </summary>
        private bool switchingMode_;
        private Sequence switchSequence_;
        private MyPlayerInputController inputController_;
        private GameObject cinematicGameObject_;
        private GameObject cinematicEyeGameObject_;
        private Transform cinematicEyeTransform_;
        private Transform cameraTransform_;
        private MouseLook mouseLook_;
        private CameraManager cameraManager_;
        private PermanentUnityEvent unityEvent_;
        
        public CinematicViewController(MyPlayerInputController inputController)
        {
            inputController_ = inputController;
            mouseEventType = UnityEventType.Update;
            
            SingletonManager.Get(out cameraManager_);
            SingletonManager.Get(out unityEvent_);
            // The handlers stay subscribed and return early until Enabled is set.
            unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
            unityEvent_.Subscribe(UnityEventType.FixedUpdate, UnityFixedUpdate);
        }
        
        public bool Enabled { get; private set; }
        public bool Started { get; private set; }
        
        private Transform eyesTransform_ => inputController_.EyesTransform;
        
        public GameObject GameObject => inputController_.GameObject;

        public void Resubscribe ()
        {
            if (mouseLook_ != null)
            {
                mouseLook_.Resubscribe();
            }
        }

        public void Reset(Vector3 position, Vector3 rotation)
        {
            if (mouseLook_ != null)
            {
                mouseLook_.Reset(rotation);
            }
        }

        public void Start ()
        {
            if (!inputController_.Started)
            {
                inputController_.Start();
            }
            Started = true;
            cinematicGameObject_ = new GameObject("MyPlayerControllerCinematic");
            cinematicGameObject_.transform.SetParent(GameObject.transform, false);
            cinematicEyeGameObject_ = new GameObject("MyPlayerControllerCinematicEye");
            cinematicEyeGameObject_.transform.SetParent(cinematicGameObject_.transform, false);
            // The eye sits 2.5 units above the pivot's local position, so (0, 0, 0) becomes (0,
            // 2.5, 0).
            cinematicEyeGameObject_.transform.localPosition = GetEyePosition(cinematicGameObject_.transform.localPosition);
            cinematicEyeTransform_ = cinematicEyeGameObject_.transform;
            cameraTransform_ = cameraManager_.Transform;
            mouseLook_ = new MouseLook(cinematicGameObject_.transform, cinematicEyeTransform_);
        }

        private Vector3 GetEyePosition(Vector3 pos)
        {
            return new Vector3(pos.x, pos.y + 2.5f, pos.z);
        }

        /// <summary>
        /// Keeps only yaw: euler angles (30, 90, 5) become (0, 90, 0).
        /// </summary>
        private Vector3 GetVerticalRotation(Transform transform)
        {
            return new Vector3(0, transform.eulerAngles.y, 0);
        }

        public Vector3 GetCurrentEyeRotation()
        {
            return GetVerticalRotation(cinematicEyeTransform_);
        }

        
        public void SwitchToCinematicView(Vector3 pos)
        {
            // The pivot takes the player's yaw before the mouse look is reinitialised, so the view
            // starts facing the player's way.
            cinematicGameObject_.transform.eulerAngles = GetVerticalRotation(GameObject.transform);
            mouseLook_.Init(cinematicGameObject_.transform, cinematicEyeTransform_);

            var time = 1f;
            switchingMode_ = false;


            // Killing the previous sequence stops an unfinished switch from moving the camera at
            // the same time; with auto-kill off, a finished sequence stays referenced until the
            // next switch kills it.
            if (switchSequence_ != null)
            {
                switchSequence_.Kill();
                switchSequence_ = null;
            }
            switchSequence_ = DOTween.Sequence();
            switchSequence_.SetAutoKill(false);

            // Position and rotation tween in parallel from time zero; the target pose is read when
            // the tween is built, so later eye moves are not followed.
            switchSequence_.Insert(0, DOTween.To(() => cameraManager_.Transform.position, p => cameraManager_.Transform.position = p, cinematicEyeTransform_.position, time).SetEase(Ease.InOutQuad));
            switchSequence_.Insert(0, cameraManager_.Transform.DORotate(cinematicEyeTransform_.rotation.eulerAngles, time).SetEase(Ease.InOutQuad));
            // Enabled turns on only after both tweens end, so per-frame copying starts from the
            // eye pose.
            switchSequence_.AppendCallback(() =>
            {
                Enabled = true;
            });
        }

        public void SwitchToFirstPersonView(Action callback, bool noTween = false)
        {
            var time = 0.5f;
            // The target is the cinematic eye's yaw alone, so the first-person camera comes back
            // level.
            var eyeRotation = GetCurrentEyeRotation();

            if (switchSequence_ != null)
            {
                switchSequence_.Kill();
                switchSequence_ = null;
            }
            
            // With noTween, the camera snaps and the callback runs at once; otherwise
            // switchingMode_ blocks the frame updates until the tween ends, then Enabled is
            // cleared and the callback runs, in that order.
            if (noTween)
            {
                cameraManager_.Transform.position = eyesTransform_.position;
                cameraManager_.Transform.eulerAngles = eyeRotation;
                switchingMode_ = false;
                Enabled = false;
                callback();
            }
            else
            {
                switchingMode_ = true;
                switchSequence_ = DOTween.Sequence();
                switchSequence_.SetAutoKill(false);

                switchSequence_.Insert(0, DOTween.To(() => cameraManager_.Transform.position, p => cameraManager_.Transform.position = p, eyesTransform_.position, time).SetEase(Ease.InOutQuad));
                switchSequence_.Insert(0, cameraManager_.Transform.DORotate(eyeRotation, time).SetEase(Ease.InOutQuad));
                switchSequence_.AppendCallback(() =>
                {
                    switchingMode_ = false;
                });



                switchSequence_.AppendCallback(() =>
                {
                    Enabled = false;
                });

                switchSequence_.AppendCallback(() =>
                {
                    callback();
                });
            }


        }

        /// <summary>
        /// This bypasses the tweens; a running switch back still blocks the frame updates through
        /// switchingMode_.
        /// </summary>
        public void SetEnable(bool value)
        {
            Enabled = value;
        }
        
        private void UnityFixedUpdate()
        {
            if (!Enabled || switchingMode_)
            {
                return;
            }

            if (mouseEventType == UnityEventType.FixedUpdate)
            {
                mouseLook_.Update();
            }
        }

        private void UnityUpdate()
        {
            if (!Enabled || switchingMode_)
            {
                return;
            }

            if (mouseEventType == UnityEventType.Update)
            {
                mouseLook_.Update();
            }

            UpdateCamera();
        }

        private void UpdateCamera()
        {
            // cameraTransform_ is null until Start, so nothing is copied before then.
            if (cameraTransform_ == null)
            {
                return;
            }

            if (Enabled && !switchingMode_)
            {
                cameraTransform_.position = cinematicEyeTransform_.position;
                cameraTransform_.eulerAngles = cinematicEyeTransform_.eulerAngles;
            }
        }

        public void Dispose()
        {
        }
    }
}
