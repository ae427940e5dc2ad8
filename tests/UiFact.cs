using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace TorbeRo.Tests
{
    /// <summary>
    /// A test that drives windows: it runs, with its class's constructor and Dispose, on the one UI thread of the test run.
    /// Mono's WindowsFormsSynchronizationContext hands every worker's completion to the thread that made the process's first
    /// control, so a test on any other thread would never see a BackgroundWorker finish.
    /// </summary>
    [XunitTestCaseDiscoverer("TorbeRo.Tests.UiFactDiscoverer", "TorbeRo.Tests")]
    public class UiFactAttribute : FactAttribute
    {
    }

    public static class Ui
    {
        /// <summary>
        /// Handles the UI's messages until done holds, for a minute at most, so a slow machine has time; fails if it never does.
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromMinutes(1))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "the window did not get there within a minute");
        }
    }

    public class UiFactDiscoverer : IXunitTestCaseDiscoverer
    {
        private readonly IMessageSink sink;

        public UiFactDiscoverer(IMessageSink sink)
        {
            this.sink = sink;
        }

        public IEnumerable<IXunitTestCase> Discover(ITestFrameworkDiscoveryOptions options, ITestMethod method, IAttributeInfo fact)
        {
            yield return new UiTestCase(sink, options.MethodDisplayOrDefault(), options.MethodDisplayOptionsOrDefault(), method);
        }
    }

    public class UiTestCase : XunitTestCase
    {
        private static readonly Lazy<TaskScheduler> UiThread = new Lazy<TaskScheduler>(() => new UiScheduler());

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Called by the de-serializer", true)]
        public UiTestCase()
        {
        }

        public UiTestCase(IMessageSink sink, TestMethodDisplay display, TestMethodDisplayOptions displayOptions, ITestMethod method)
            : base(sink, display, displayOptions, method)
        {
        }

        public override Task<RunSummary> RunAsync(IMessageSink sink, IMessageBus bus, object[] arguments, ExceptionAggregator aggregator, CancellationTokenSource cancellation)
        {
            return Task.Factory.StartNew(() => base.RunAsync(sink, bus, arguments, aggregator, cancellation), cancellation.Token, TaskCreationOptions.None, UiThread.Value).Unwrap();
        }

        /// <summary>
        /// The thread that makes the run's first control and runs each test from the top of its own loop, so no test runs
        /// inside the handling of a message (a modal loop started there never goes idle); between tests it handles messages.
        /// </summary>
        private sealed class UiScheduler : TaskScheduler
        {
            private readonly BlockingCollection<Task> tasks = new BlockingCollection<Task>();

            public UiScheduler()
            {
                var thread = new Thread(() =>
                {
                    // Where the display cannot be reached, each window test fails with that on its own, and the thread
                    // goes on to run the next; a window left by a finished test throws on no test's account.
                    try { new Control().CreateControl(); } catch (Exception) { }
                    while (true)
                    {
                        Task task;
                        if (tasks.TryTake(out task, 10))
                            TryExecuteTask(task);
                        else
                            try { Application.DoEvents(); } catch (Exception) { }
                    }
                }) { IsBackground = true, Name = "UI" };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }

            protected override void QueueTask(Task task)
            {
                tasks.Add(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return false;
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                return tasks.ToArray();
            }
        }
    }
}
