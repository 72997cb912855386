using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Marks a control's touch area in a hierarchy (an action button's).
    /// </summary>
    public class InputInstance : MonoBehaviour
    {
    }
}
