/*
 * Contract for work that reports its progress and signals when it is done.
 */
using System;

namespace SolleTo.Infrastructure
{
    public interface IProgressable
    {
        event EventHandler<EventArgs> Completed;

        event EventHandler<ProgressEventArguments> Progressed;
    }
}
