using System;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// A source of per-frame ticks.
    /// </summary>
    public interface IUpdate
    {
        event Action Updated;
    }
}
