/*
 * Queues the steps for entering PvP: connect sockets, report the result, send init, sync the
 * player and resync the instance. Each step is an AsynchronousTask that subscribes to one event on
 * the connection or PvP singleton, starts a request, and unsubscribes and calls Complete when that
 * event arrives. Task constructors resolve those singletons when the sequence is queued, so both
 * must be registered by then.
 */
using System;
using UnityEngine;
using SolleTo.Utils;
using SolleTo.Infrastructure;
using Extensions;

namespace CraftyNetworkEngine.Sockets
{
	public class EnterPvpManager
	{
		public event System.Action Connected;
		public event System.Action NotConnected;

		private QueueManager queueManager;
		private WebSocketConnectTask connectTask_;

		public EnterPvpManager()
		{
			// May leave queueManager unset; both public methods repeat the lookup when it is null.
			SingletonManager.TryGet(out queueManager);
		}

		public void CheckPvpAvalible(TaskQueue taskQueue = null)
		{
			if(taskQueue == null)
			{
				if(queueManager == null)
				{
					SingletonManager.TryGet(out queueManager);
				}
				// With no queue given, the manager's default queue is used.
				taskQueue = queueManager.DefaultQueue;
			}

			queueManager.AddTask(new ChechPvpAvalibleTask(), taskQueue);
		}

		public void ConnectSocketsAndEnterPvp(TaskQueue taskQueue = null)
		{
			if (taskQueue == null)
			{
				if (queueManager == null)
				{
					SingletonManager.TryGet(out queueManager);
				}
				taskQueue = queueManager.DefaultQueue;
			}

			// Kept in a field so ReportConnected can read its success flag; each call replaces it.
			connectTask_ = new WebSocketConnectTask();

			queueManager.AddTask(connectTask_, taskQueue);
			// Added right after the connect task so that it reads success once that task has
			// completed.
			queueManager.AddTask(ReportConnected, taskQueue);
			queueManager.AddTask(new SendInitTask(), taskQueue);
			queueManager.AddTask(new SendSyncTask(), taskQueue);
			queueManager.AddTask(new SendSyncInstanceTask(), taskQueue);
		}

		private void ReportConnected()
		{
			if(connectTask_.success)
			{
				Connected.SafeInvoke();
			}
			else
			{
				NotConnected.SafeInvoke();
			}
		}
	}

	public class ChechPvpAvalibleTask : AsynchronousTask
	{
		public ChechPvpAvalibleTask()
		{
		}

		public override void Start()
		{
			// Completes immediately without performing any check.
			Complete();
		}
	}

	public abstract class EnterPvpManagerTask : AsynchronousTask
	{
		protected IConnectionOnline server;
		protected IPVPOnline pvpOnline;

		public EnterPvpManagerTask()
		{
			// Resolved in the constructor, when the task is created and queued, not when it
			// starts.
			SingletonManager.Get(out server);
			SingletonManager.Get(out pvpOnline);
		}
	}

	public class WebSocketConnectTask : EnterPvpManagerTask
	{
		public bool success;
		private UnityTimer timer_;

		public WebSocketConnectTask()
		{
		}

		public override void Start()
		{
			// The timer caps the wait at five seconds, as the log message states; whichever of the
			// timer or Connected fires first sets success.
			timer_ = new UnityTimer(5f, true, false);
			timer_.Completeted += HandleTimerCompleteted;

			server.Connected += HandleServerConnected;
			server.Connect();
		}

		private void HandleTimerCompleteted()
		{
			Log.Error("Unable to connect for 5 seconds!");
			success = false;
			Clear();
			Complete();
		}

		private void HandleServerConnected()
		{
			success = true;
			Clear();
			Complete();
		}

		/// <summary>
		/// Unhooks both sources so the slower one cannot change success or call Complete a second
		/// time.
		/// </summary>
		private void Clear()
		{
			server.Connected -= HandleServerConnected;

			if (timer_ != null)
			{
				timer_.Completeted -= HandleTimerCompleteted;
				timer_.Dispose();
			}
		}
	}

	public class SendInitTask : EnterPvpManagerTask
	{
		public SendInitTask() { }

		public override void Start()
		{
			server.InitResponseRecieved += HandleResponseRecieved;
			server.SendInit();
		}

		private void HandleResponseRecieved()
		{
			// Unsubscribing first stops later init replies from completing this task again.
			server.InitResponseRecieved -= HandleResponseRecieved;
			Complete();
		}
	}

	public class SendSyncTask : EnterPvpManagerTask
	{
		public SendSyncTask() { }

		public override void Start()
		{
			server.SyncPlayerResponseRecieved += HandleResponseRecieved;
			server.SendSync();
		}

		private void HandleResponseRecieved(RemoteMessageEventArgs args)
		{
			// Detached on the first reply, so each task completes on exactly one sync response.
			server.SyncPlayerResponseRecieved -= HandleResponseRecieved;
			Complete();
		}
	}

	public class SendSyncInstanceTask : EnterPvpManagerTask
	{
		public SendSyncInstanceTask() { }

		public override void Start()
		{
			Log.Error("Resync instance by SendSyncInstanceTask");
			pvpOnline.ResyncInstance();
			pvpOnline.SyncInstance += HandleResponseRecieved;
		}

		private void HandleResponseRecieved(RemoteMessageEventArgs args)
		{
			// Detached before completing, so later instance syncs do not reach this finished task.
			pvpOnline.SyncInstance -= HandleResponseRecieved;
			Complete();
		}
	}
}
