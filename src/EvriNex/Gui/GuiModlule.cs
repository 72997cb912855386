/*
 * Abstract GUI module that must implement Dispose and may override Resubscribe.
 */
using System;

namespace EvriNex.Gui
{
	public abstract class GuiModlule : IDisposable
	{
		public abstract void Dispose ();
	
		public virtual void Resubscribe ()
		{
		}
	}
}
