/*
 * Holds the exit window's widgets. UpdateLayout defers a vertical layout pass to the next update.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    public class UIExitPvpWindowHierarchy : MonoBehaviour
    {
        public UILabel info;
        public UIButton okBtn;
        public UIButton noBtn;
        public EnvelopContent envelopContent;
        public UILinearLayout verticalLayout;

        public void UpdateLayout()
        {
            // The layout pass waits one update and then runs the envelope's Execute as its
            // callback.
            UnityEvent.OnNextUpdate(() => verticalLayout.UpdateLayout(envelopContent.Execute));
        }
    }
}
