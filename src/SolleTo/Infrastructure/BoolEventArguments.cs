/*
 * Event payload carrying one boolean, fixed at construction because the setter is private.
 */
using System;

namespace SolleTo.Infrastructure
{
    public class BoolEventArguments : EventArgs
    {

        public BoolEventArguments(bool value)
        {
            Value = value;
        }
        public bool Value { get; private set; }
    }
}
