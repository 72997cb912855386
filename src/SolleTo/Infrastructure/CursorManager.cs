/*
 * Tracks whether the mouse cursor should show, taking per-applicant requests through a VoteCounter
 * whose result sets Visible. On non-mobile builds a per-frame Update handler applies Visible to
 * Unity's Cursor, unlocking and showing it when true and locking and hiding it when false.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SolleTo.Utils;

namespace SolleTo.Infrastructure
{
    public class CursorManager : Singleton
    {
        public bool Visible { get; private set; }

        VoteCounter voteCounter_;
        UnityEvent unityEvent_;

        public CursorManager() {}

        #region Singleton Implementation

        public override void Init()
        {
            voteCounter_ = new VoteCounter();
            voteCounter_.mainAnchor = true;
            
            // On mobile builds no Update handler is subscribed, so Visible is recorded but never
            // applied to Cursor here.
            if (CompileConstants.MOBILE)
            {
                SetVisiblePlease(this, false);
            }
            else
            {
                Toggle(false);
                SingletonManager.Get<UnityEvent>(out unityEvent_);
                unityEvent_.Subscribe(UnityEventType.ApplicationQuit, HandleApplicationQuit);
                unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
            }
        }

        void HandleApplicationQuit()
        {
            Toggle(false);
        }
        #endregion

        #region Public

        /// <summary>
        /// Toggle wether the cursor should be visible or not. Must provide a key in the security map, that must be freed when the times comes.
        /// </summary>
        /// <param name="visible"></param>
        public void SetVisiblePlease(object applicant, bool visible)
        {
            // Visible takes whatever SetEnable returns after recording this applicant's choice,
            // which need not equal the visible argument.
            Toggle(voteCounter_.SetEnable(applicant, visible));
        }
        #endregion

        void UnityUpdate()
        {
            if (Visible)
            {
                Cursor.lockState = CursorLockMode.None;                
                Cursor.visible = true;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }


        void Toggle(bool visible)
        {                        
            Visible = visible ;
        }
    }
}
