/*
 * Builds the local player's view. When a local player manager is registered, Init spawns the main
 * camera from a prefab and keeps it across scene loads, disabled. It also adds a weapon camera
 * parented to that camera. OnDataLoaded sets clip planes and field of view, Toggle switches both
 * cameras, and CreateRenderTexture can send both into an offscreen texture. ResetFov and
 * CreateRenderTexture assume Init created the cameras.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Player;
using UnityEngine;

namespace EvriNex.Managers
{
	public class PlayerCameraManager : CameraManager
	{
		private ScreenResolutionManager _screenManager;

		/// <summary>
		/// Камера для отрисовки оружия, выделенная отдельно для того, чтобы получить
		/// возможность везде скейлить оружие
		/// </summary>
		public Camera WeaponCamera { get; private set; }

		/// <summary>
		/// Uses the persisted user setting while no client settings are loaded, otherwise the
		/// client settings value; OnDataLoaded checks PlayerCamera before calling.
		/// </summary>
		public void ResetFov()
		{
			if (Content.GameEngineContentMap.ClientSettings == null)
			{
				PersistanceUserSettings settings;
				PersistanceManager.Get(out settings);
				PlayerCamera.fieldOfView = settings.fieldOfView;
			}
			else
			{
				PlayerCamera.fieldOfView = Content.GameEngineContentMap.ClientSettings.cameraFOVGame;
			}
		}

		public override void Init()
		{
			// Explicitly call BaseClassInit
			base.Init();

			// Create player camera itself
			if (SingletonManager.Contains<MyPlayerManager>())
			{
				PrefabsManager prefabsManager = SingletonManager.Get<PrefabsManager>();
				cameraGameObject = prefabsManager.Instantiate("DefaultCamera", "_cm_");
				Object.DontDestroyOnLoad(cameraGameObject);
				PlayerCamera = cameraGameObject.GetComponent<Camera>();
				// A depth-only clear at depth 2 draws over lower-depth cameras without wiping
				// their image; the camera stays off until Toggle enables it.
				PlayerCamera.clearFlags = CameraClearFlags.Depth;
				PlayerCamera.cullingMask = 2147483103;
				PlayerCamera.depth = 2;
				PlayerCamera.backgroundColor = Color.black;
				PlayerCamera.enabled = false;

				GameObject cameraWeaponGameObject = new GameObject("weapon camera")
				{
				};

				// Depth 3 renders after the player camera, and its depth-only clear keeps the
				// world image, so weapons on layer 9 are not hidden behind world geometry.
				WeaponCamera = cameraWeaponGameObject.AddComponent<Camera>();
				WeaponCamera.cullingMask = 1 << 9;
				WeaponCamera.clearFlags = CameraClearFlags.Depth;
				WeaponCamera.depth = 3;
				WeaponCamera.nearClipPlane = 0.01f;
				WeaponCamera.farClipPlane = 10;
				WeaponCamera.fieldOfView = 75;

				// Zero local offset and identity rotation make the weapon camera follow the player
				// camera exactly.
				cameraWeaponGameObject.transform.SetParent(cameraGameObject.transform);
				cameraWeaponGameObject.transform.localPosition = Vector3.zero;
				cameraWeaponGameObject.transform.localRotation = Quaternion.identity;
				
				// Set camera AR
				if (SingletonManager.TryGet(out _screenManager))
				{
					SetCamerasAspectRatio();
				}
			}
		}

		public override void OnDataLoaded()
		{
			if (PlayerCamera != null)
			{
				PlayerCamera.nearClipPlane = 0.03f;
				PlayerCamera.farClipPlane = 1000f;
				ResetFov();
			}
			else
			{
				base.OnDataLoaded();
			}
		}

		private void SetCamerasAspectRatio()
		{
			// Acts only on iPhone X resolutions, passing 1.97 divided by the screen ratio to both
			// cameras; a ratio of 2.16 gives about 0.912.
			if (!_screenManager.IsIphoneXResolution) return;

			float targetRatio = 1.97f / _screenManager.ScreenAspectRatio;

			if (PlayerCamera != null)
			{
				SetCameraAspectRatio(PlayerCamera, targetRatio);
			}

			if (WeaponCamera != null)
			{
				SetCameraAspectRatio(WeaponCamera, targetRatio);
			}
		}

		public void CreateRenderTexture(int width, int height)
		{
			NguiManager nguiManager;
			SingletonManager.Get(out nguiManager);

			// Asking for exactly the screen size turns offscreen rendering off and hides the NGUI
			// texture; any other size, e.g. 640x360 on a 1280x720 screen, renders both cameras
			// into one point-filtered texture shown upscaled and blocky.
			if (width == Screen.width && height == Screen.height)
			{
				RenderTexture = null;
				PlayerCamera.targetTexture = null;
				WeaponCamera.targetTexture = null;
				nguiManager.UiRoot.defaultTexture.mainTexture = null;
				nguiManager.UiRoot.defaultTexture.gameObject.SetActive(false);
				return;
			}

			RenderTexture = new RenderTexture(width, height, 24, RenderTextureFormat.RGB111110Float);
			RenderTexture.filterMode = FilterMode.Point;
			RenderTexture.Create();
			PlayerCamera.targetTexture = RenderTexture;
			WeaponCamera.targetTexture = RenderTexture;
			nguiManager.UiRoot.defaultTexture.mainTexture = RenderTexture;
			nguiManager.UiRoot.defaultTexture.gameObject.SetActive(true);
		}

		internal void SetFOV(float fov)
		{
			if (PlayerCamera != null)
			{
				PlayerCamera.fieldOfView = fov;
			}
		}

		/// <summary>
		/// Switches both cameras together; each is null-checked because Init may not have created
		/// them.
		/// </summary>
		protected override void Toggle(bool enabled)
		{
			Log.Info("Toggle player camera to enabled: {0}", enabled);
			if (PlayerCamera != null)
			{
				Log.Info("PlayerCamera enabled: {0}", enabled);
				PlayerCamera.enabled = enabled;
			}

			if (WeaponCamera != null)
			{
				Log.Info("WeaponCamera enabled: {0}", enabled);
				WeaponCamera.enabled = enabled;
			}
		}
	}
}
