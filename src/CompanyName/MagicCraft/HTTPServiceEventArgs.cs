/*
 * Carries one HTTP command task's result to event handlers: the AMF reply, a status code and an
 * error string.
 */
using System;
using Interlace.Amf;
using EvriNex.Server;

namespace CompanyName.MagicCraft
{
	public class HTTPServiceEventArgs : EventArgs
	{
		public AmfObject amf;

		public string error;

		public int status;

		public HttpCommandTask task;

		public HTTPServiceEventArgs(HttpCommandTask task, AmfObject amf, int status, string error)
		{
			this.task = task;
			this.amf = amf;
			this.status = status;
			this.error = error;
		}

		/// <summary>
		/// A status of zero is the only one that counts as success.
		/// </summary>
		public bool Success
		{
			get
			{
				return status == 0;
			}
		}
	}
}
