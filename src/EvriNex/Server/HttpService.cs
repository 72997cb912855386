/*
 * Runs commands over HTTP. Send serialises the command and starts the POST at once, and the task
 * waits in a list paired with its request. Poll, hooked to the Update event in Init, completes
 * finished requests in list order, and Read turns each outcome into HTTPServiceEventArgs, logging
 * transport and parse failures. Init must have run before any reply is delivered.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using CompanyName.MagicCraft;
using CraftyNetworkEngine;
using SolleTo.Infrastructure;
using Interlace.Amf;

namespace EvriNex.Server
{
    /// <summary>
    /// Posts a command, serialised as AMF3, to its URL and hands the reply to the task on the main
    /// thread (checked every frame). The reply is an AMF3 object with status (0 for success) and
    /// error beside the payload keys. A failed request gives status WWW_ERROR; a body that is not
    /// an AMF3 object gives PARSE_ERROR.
    /// </summary>
    public class HttpService : Singleton
    {
        public const int PARSE_ERROR = -1;

        /// <summary>
        /// One client is shared by every instance and every request.
        /// </summary>
        private static readonly HttpClient client_ = new HttpClient();

        private readonly List<KeyValuePair<HttpCommandTask, Task<byte[]>>> pending_ = new List<KeyValuePair<HttpCommandTask, Task<byte[]>>>();

        public override void Init()
        {
            SingletonManager.Get<UnityEvent>().Subscribe(UnityEventType.Update, Poll);
        }

        public void Send(HttpCommandTask task)
        {
            // Serialisation runs on the calling thread; if it throws, nothing is added to
            // pending_.
            byte[] body = AmfWriter.Write(task.command.Serialize(task.silent));
            pending_.Add(new KeyValuePair<HttpCommandTask, Task<byte[]>>(task, Post(task.url, body)));
        }

        private static async Task<byte[]> Post(string url, byte[] body)
        {
            ByteArrayContent content = new ByteArrayContent(body);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-amf");
            // ConfigureAwait(false) lets the continuation run off the main thread; only Poll reads
            // the result, from the main thread.
            using (HttpResponseMessage response = await client_.PostAsync(url, content).ConfigureAwait(false))
            {
                // A non-success HTTP status throws, so the task faults and Read reports WWW_ERROR.
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
        }

        private void Poll()
        {
            for (int i = 0; i < pending_.Count; i++)
            {
                KeyValuePair<HttpCommandTask, Task<byte[]>> request = pending_[i];
                if (!request.Value.IsCompleted)
                {
                    continue;
                }
                // Stepping i back after RemoveAt keeps the next entry from being skipped: with
                // three pending and the first done, the second moves to index 0 and is checked
                // next.
                pending_.RemoveAt(i--);
                // A callback that calls Send appends to pending_, and this loop reaches the new
                // entry in the same pass.
                request.Key.completed(Read(request.Key, request.Value));
            }
        }

        private static HTTPServiceEventArgs Read(HttpCommandTask task, Task<byte[]> request)
        {
            if (request.IsFaulted || request.IsCanceled)
            {
                // A faulted task gives the innermost exception's message; a cancelled one has no
                // exception, so a fixed text is used.
                string error = request.Exception != null ? request.Exception.GetBaseException().Message : "cancelled";
                Log.Error("[HttpService] {0} {1}: {2}", task.command.cmd, task.url, error);
                return new HTTPServiceEventArgs(task, null, HttpAuthStatus.WWW_ERROR, error);
            }
            AmfObject amf;
            try
            {
                // Either a throw or a null object leads to PARSE_ERROR below.
                amf = AmfReader.Read(request.Result).AmfObjectValue;
            }
            catch (Exception e)
            {
                amf = null;
                Log.Error("[HttpService] {0}: unreadable reply: {1}", task.command.cmd, e.Message);
            }
            AmfDataStruct status;
            if (amf == null || !amf.Properties.TryGetValue("status", out status))
            {
                return new HTTPServiceEventArgs(task, null, PARSE_ERROR, "reply is not an AMF3 object with a status");
            }
            AmfDataStruct errorText;
            // The error key is optional; when it is absent the args carry null text.
            amf.Properties.TryGetValue("error", out errorText);
            return new HTTPServiceEventArgs(task, amf, status, errorText == null ? null : (string)errorText);
        }
    }
}
