using System;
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
        private static readonly Lazy<TaskScheduler> UiThread = new Lazy<TaskScheduler>(StartUiThread);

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
        /// Starts the thread that makes the run's first control and then handles the messages where the tests' steps and the
        /// workers' completions are posted (a message loop of its own would end with the first one that a test runs).
        /// </summary>
        private static TaskScheduler StartUiThread()
        {
            TaskScheduler scheduler = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                new Control().CreateControl();
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                ready.Set();
                while (true)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }) { IsBackground = true, Name = "UI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return scheduler;
        }
    }
}
