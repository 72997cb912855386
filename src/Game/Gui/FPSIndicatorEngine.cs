/*
 * Persistent singleton that creates or destroys the FPS indicator prefab on request. Init fetches
 * the prefab manager and then asks for the inactive state, which does nothing when no indicator
 * exists. SetActive instantiates the indicator only when it is absent and activation is requested.
 * It destroys the indicator only when it is present and deactivation is requested.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    public sealed class FPSIndicatorEngine : PermanentSingleton
    {
        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public bool IsActive
        {
            get { return _fpsIndicatorHierarchy != null; }
        }

        PrefabsManagerNGUI _prefabsManager;
        FPSIndicatorHierarchy _fpsIndicatorHierarchy;
  
        public override void Init()
        {
            SingletonManager.Get(out _prefabsManager);

            SetActive(false);
        }

        public void SetActive(bool isActive)
        {
            // True only when the requested state differs from the current one, so asking to
            // activate while already active returns early.
            bool result = (IsActive == false && isActive == true || IsActive == true && isActive == false);

            if (!result)
            {
                return;
            }

            if (_fpsIndicatorHierarchy == null)
            {
                _fpsIndicatorHierarchy = _prefabsManager.Instantiate<FPSIndicatorHierarchy>("UIFPSIndicator");
            }
            else
            {
                Object.Destroy(_fpsIndicatorHierarchy.gameObject);
            }
        }
    }
}
