/*
 * Defines the base for tutorial steps. A runner calls Start, which runs the OnStart hook. A
 * subclass ends its step by calling Complete, which runs OnComplete before raising Completed, or
 * calls ReportFail to raise Failed with a critical flag. label and arrow describe on-screen
 * highlights, and title and invisible are data for whoever shows the step.
 */
using Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using Extensions;
using System;

namespace Game.Tutorial
{
    public class TutorialHighlight
    {
        public TutorialAnchor anchor;
        public int itemId;
        public TutorialGameObject tutorialObject;
        public bool invisibleHighlight = true;
        /// <summary>
        /// Offset applied to the highlight; zero unless a step sets it, as the grenade step does
        /// with -150 on x.
        /// </summary>
        public UnityEngine.Vector3 shift = UnityEngine.Vector3.zero;
    }

    public abstract class TutorialState
    {
        public TutorialHighlight label;
        public TutorialHighlight arrow;

        public string title;

        public event System.Action Completed;

        public event Action<bool> Failed;

        public bool invisible;

        public TutorialState()
        {
            // Only label is created here, so arrow stays null unless a subclass assigns one.
            label = new TutorialHighlight();
        }

        protected void ReportFail(bool critical)
        {
            Failed.SafeInvoke(critical);
        }

        protected void Complete()
        {
            // OnComplete runs before Completed subscribers, so a subclass's own completion work is
            // done by the time listeners react.
            OnComplete();

            Completed.SafeInvoke();
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnComplete()
        {
        }

        public void Start()
        {
            OnStart();
        }
    }
}
