/*
 * Holds device and account identifiers used by data managers, and on Init works out whether the
 * build came from an app store and loads the persisted support id. Subclasses set UserId and UDID
 * and supply Crystals.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Managers
{
    public abstract class BaseDataManager : PermanentSingleton
    {
        public string PushDeviceId { get; set; }

        public int RegistrationTimestamp { get; set; }

        public string UDID { get; protected set; }

        public bool IsInstalledFromStore { get; private set; }

        public string SupportId { get; private set; }

        public bool GotUserId
        {
            // A user id of 0 means none has been assigned yet.
            get { return UserId != 0; }
        }

        public int UserId { get; protected set; }

        public abstract int Crystals { get; }

        public override void Init()
        {
            IsInstalledFromStore = InstalledFromStore();
            SupportId = GetSupportId();
        }

        /// <summary>
        /// False for admins, non-release content and the editor; true on iOS. On Android it asks
        /// the package manager through JNI for the installer of this package. Any exception is
        /// logged and gives false, and other platforms give false.
        /// </summary>
        private bool InstalledFromStore()
        {
            if (DataStorage.isAdmin || !CompileConstants.CONTENT_IS_RELEASE || CompileConstants.EDITOR) return false;

            if (CompileConstants.IOS) return true;

            if (CompileConstants.ANDROID)
            {
                var result = false;

                try
                {
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

					AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
					string myPackageName = currentActivity.Call<string>("getPackageName");
					
					string installer = packageManager.Call<string>("getInstallerPackageName", myPackageName);

					Log.Temp(new object[]
					{
					    "IsInstalledFromStore installerPackage=" + installer,
					});

					// A missing or empty installer name, as with a manually installed package,
					// gives false; otherwise it must equal the fixed store package name.
					result = !string.IsNullOrEmpty(installer) && installer == "com.android.vending";
				}
                catch (System.Exception e)
				{
				    Log.Error("IsInstalledFromStore error:" + e);
                }

				return result;
			}

			return false;
        }

        /// <summary>
        /// Kept in memory and persisted, so GetSupportId restores it on the next Init.
        /// </summary>
        public void SetSupportId(string supportId)
        {
            SupportId = supportId;

            var item = new PlayerSupportId();
            item.supportId = supportId;
            PersistanceManager.Save(item);
        }

        private string GetSupportId()
        {
            PlayerSupportId item;
            PersistanceManager.Get(out item);

            if (item != null && !string.IsNullOrEmpty(item.supportId))
            {
                return item.supportId;
            }
            // Empty string when nothing, or an empty id, was persisted.
            return string.Empty;
        }
    }
}
