using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using HubStandIn;
using Xunit;

// The gateway is one per program, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A test against its own hub stand-in, with the default data, on a loopback address of its own.
    /// </summary>
    public abstract class HubTest : IDisposable
    {
        private static int myLastAddress = 10;
        private readonly StringWriter myLog = new StringWriter();
        private readonly TextWriter mySyncLog;

        protected HubTest()
        {
            IPAddress = "127.0.0." + Interlocked.Increment(ref myLastAddress);
            mySyncLog = TextWriter.Synchronized(myLog);
            Hub = new Hub(IPAddress, Path.Combine(AppContext.BaseDirectory, "hub.json"), mySyncLog);
            Hub.Start();
        }

        protected string IPAddress { get; private set; }

        protected Hub Hub { get; private set; }

        /// <summary>
        /// The requests the hub stand-in got, a line each.
        /// </summary>
        protected string Requests
        {
            get
            {
                lock (mySyncLog)
                    return myLog.ToString();
            }
        }

        public void Dispose()
        {
            Hub.Stop();
        }

        internal static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                Thread.Sleep(10);
            }
        }
    }
}
