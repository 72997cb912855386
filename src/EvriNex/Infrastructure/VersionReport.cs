/*
 * Shows build version labels in the bottom-left NGUI container for admins or test content builds.
 * OnDataLoaded instantiates the label hierarchy once both version strings exist, fills the release
 * and develop labels and hides the optional rows. SetInstanceId, SetTestStatus and SetUserId later
 * reveal those rows one at a time, calling table.Reposition after each change. SetUserId may
 * arrive before the labels exist, so it stores its text and OnDataLoaded applies it afterwards.
 */
using System;
using System.Security.Cryptography;

using SolleTo.Utils;
using SolleTo.Utils.Unity;
using EvriNex.Infrastructure;
using SolleTo.Content;
using SolleTo.Infrastructure;
using UnityEngine;


namespace EvriNex.Infrastructure
{
    public class VersionReport : PermanentSingleton
    {
		private string defferedPersId_;
		private UIVersionLabelsHierarchy labels_;

		public override void OnDataLoaded()
        {
            NguiManager nguiManager = SingletonManager.Get<NguiManager>();

            // This runs before labels_ is assigned below, so on this call it writes only if
            // labels_ was already set by an earlier OnDataLoaded.
            TryWriteLabels();

            if (DataStorage.isAdmin || CompileConstants.CONTENT_IS_TEST)
            {
                // Labels are created only when both version strings are present; otherwise labels_
                // stays null and SetInstanceId and SetTestStatus do nothing.
                if (DataStorage.version != null && 
                    DataStorage.releaseVersion != null)
                {
					PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI>();
					labels_ = prefabsManager.InstantiateNGUIIn<UIVersionLabelsHierarchy>("UIVersionLabels",
							nguiManager.UiRoot.BottomLeftContainer.gameObject);

					// The panel depth fixes drawing order among NGUI panels, and higher depths
					// draw on top.
					labels_.panel.depth = 1003;

					if (DataStorage.isAdmin || CompileConstants.CONTENT_IS_TEST)
                    {
						labels_.releaseVersion.text = string.Empty + DataStorage.releaseVersion;
						// Dots are stripped and the result is wrapped in parentheses, so version
						// "1.2.3" becomes "(123)".
						labels_.developVersion.text = "(" + DataStorage.version.Replace(".", string.Empty) + ")";
                    }
                    else
                    {
						labels_.releaseVersion.gameObject.SetActive(false);
						labels_.developVersion.gameObject.SetActive(false);
                    }

					// The optional rows start hidden and are shown by the setters below;
					// Reposition re-lays out the table after the visibility change.
					labels_.deployVersionLocal.gameObject.SetActive(false);
					labels_.deployVersionServer.gameObject.SetActive(false);
					labels_.onilneStatus.gameObject.SetActive(false);
					labels_.instanceId.gameObject.SetActive(false);
					labels_.userId.gameObject.SetActive(false);
					labels_.table.Reposition();

					// Only a non-empty deferred id is replayed, and SetUserId now takes its else
					// branch because labels_ is set.
					if(!String.IsNullOrEmpty(defferedPersId_))
					{
						SetUserId(defferedPersId_);
					}
                }
            }
        }

		public void SetInstanceId(String text)
		{
			if(labels_ != null)
			{
				if (DataStorage.isAdmin || CompileConstants.CONTENT_IS_TEST)
				{
					labels_.instanceId.text = text;
					labels_.instanceId.gameObject.SetActive(true);
					labels_.table.Reposition();
				}
			}
		}

		public void SetTestStatus(String text)
		{
			if (labels_ != null)
			{
				// Unlike the other setters, the status row is shown only for admins and not for
				// test content builds.
				if (DataStorage.isAdmin)
				{
					labels_.onilneStatus.text = text;
					labels_.onilneStatus.color = Color.red;
					labels_.onilneStatus.gameObject.SetActive(true);
					labels_.table.Reposition();
				}
			}
		}

		public void SetUserId(String text)
		{
			if( labels_ == null )
			{
				defferedPersId_ = text;
			}
			else
			{
				if (DataStorage.isAdmin || CompileConstants.CONTENT_IS_TEST)
				{
					labels_.userId.text = text;
					labels_.userId.gameObject.SetActive(true);
					labels_.table.Reposition();
				}
			}
		}

		public void ToggleVersionLabels()
		{
			const bool visible = true;
			// Because visible is the constant true, the expression reduces to activeSelf != true,
			// which is !activeSelf, so each call flips the labels' active state; labels_ must
			// exist.
			GameObjectUtils.SwitchActive(labels_.gameObject, labels_.gameObject.activeSelf == visible != true);
		}

		private void TryWriteLabels()
		{
			if (DataStorage.isAdmin && labels_ != null)
			{
				ContentManager cMgmr = SingletonManager.Get<ContentManager>();
				
				// With no local deploy version, the deploy row stays hidden.
				if(String.IsNullOrEmpty(cMgmr.LocalDeployVersion)) return;

				labels_.deployVersionLocal.text = String.Format("deploy:{0}", cMgmr.LocalDeployVersion);
				labels_.deployVersionLocal.gameObject.SetActive(true);
				labels_.table.Reposition();
			}
		}
	}
}
