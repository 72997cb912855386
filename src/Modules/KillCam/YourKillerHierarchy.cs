/*
 * Holds UI references for a kill cam panel: widget plus description, nickname and level labels.
 */
using UnityEngine;

namespace Modules.KillCam
{
    public class YourKillerHierarchy : MonoBehaviour
    {
        public UIWidget widget;
        public UILabel description;
        public UILabel nicknameLabel;
        public UILabel levelLabel;
    }
}
