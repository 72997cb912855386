/*
 * Checks that QueueManager runs its default queue in order, waits on a task until it is released,
 * and carries on after a failing task. The failure is reported through MessageBroadcaster. A
 * QueueObserver raises Completed when the queue finishes. The first frames show the queue held at
 * the engine-ready task; more frames are then pumped until the rest has run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SolleTo.Infrastructure;
using UnityStandIn;
using Xunit;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class TaskQueueTests : IDisposable
    {
        public TaskQueueTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void TasksRunInOrderAndTheQueueGoesOnAfterAnError()
        {
            // The UnityEvent alias and the Init phase give the queue and thread managers their
            // per-frame updates.
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            QueueManager queueManager = SingletonManager.Add<QueueManager>(false);
            MessageBroadcaster broadcaster = SingletonManager.Add<MessageBroadcaster>(false);
            SingletonManager.Add<ThreadManager>(false);
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            var errors = new List<int>();
            broadcaster.ErrorReported += (sender, e) => errors.Add(e.ErrorCode);

            var order = new List<string>();
            var observer = new QueueObserver();
            observer.AddQueue(queueManager.DefaultQueue);
            bool loaded = false;
            observer.Completed += (sender, e) => loaded = true;
            // The queue stops at this task until EngineReady is called on it.
            var engineReady = new AwaitEngineReadyTask();
            queueManager.AddTask(() => order.Add("first"));
            queueManager.AddTask(engineReady);
            queueManager.AddTask(() => order.Add("after engine"));
            // This task fails, and its failure shows up as error code -1.
            queueManager.AddTask(new MonoHtmlTask("http://127.0.0.1:9/"));
            queueManager.AddTask(() => order.Add("after error"));
            observer.RemoveQueue(queueManager.DefaultQueue);
            observer.Start();

            // After three frames only the first task has run, because the queue is held at
            // engineReady.
            PlayerLoop.Frames(3);
            Assert.Equal(new[] { "first" }, order);
            Assert.False(loaded);

            engineReady.EngineReady();
            // The failing task finishes off the main thread, so frames are pumped with 5 ms
            // sleeps, at most 1000 times, until Completed sets loaded.
            for (int i = 0; i < 1000 && !loaded; i++)
            {
                PlayerLoop.Frame();
                Thread.Sleep(5);
            }
            Assert.Equal(new[] { "first", "after engine", "after error" }, order);
            // Exactly one error is reported, and the task after it still ran.
            Assert.Equal(new[] { -1 }, errors);
            Assert.True(loaded);
        }
    }
}
