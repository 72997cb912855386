using System;

namespace SolleTo.Utils
{
    /// <summary>
    /// Access modifiers of a generated member (DynamicType.flags); none is named by the code yet.
    /// </summary>
    [Flags]
    public enum AccessibilityFlags
    {
    }
}
