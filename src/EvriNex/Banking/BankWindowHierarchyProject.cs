/*
 * Holds the scene references that make up the bank window: money widget, back button, title, a row
 * template with the scroll view, grid and spring it sits in, tabs, and an ads button.
 */
using SolleTo;
using UnityEngine;
using EvriNex;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using SolleTo.Sounds;
using EvriNex.Player;
using EvriNex.Windows;
using Game.Gui;

namespace EvriNex.Banking
{
    public class BankWindowHierarchyProject : MonoBehaviour
    {
        public MoneyWidget moneyWidget;

        public UIButton backButton;
        public UILabel title;
        public BankWindowItem template;
        public UIScrollView scroll;
        public UIGrid grid;
        public UIScrollSpringContent spring;
        public BankWindowTab[] tabs;
        public UIButton adsButton;
        public UILabel adsButtonLabel;

        /// <summary>
        /// The online and offline objects are alternative views; the offline one carries its own
        /// label and a retry button.
        /// </summary>
        public GameObject online;
        public GameObject offline;
        public UILabel offlineLabel;
        public UIButton retryButton;
        public UILabel retryButtonLabel;
    }
}
