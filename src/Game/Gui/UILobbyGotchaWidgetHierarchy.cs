/*
 * Holds inspector references to the lobby gotcha widget's timer label and its chest, timer and
 * complete buttons.
 */
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using EvriNex.ShapeEngine;
using SolleTo.Unity.AnimationControlEvents;

namespace Game.Gui
{
    public class UILobbyGotchaWidgetHierarchy : MonoBehaviour
    {
        public UILabel timer;

        public UIButton buttonChest;
        public UIButton buttonTimer;
        public UIButton buttonComplete;
    }
}
