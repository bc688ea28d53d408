// Stand-in for the processor's SDK (Crestron.SimplSharp), which no registry serves: the locks,
// events and error log that the library and the user modules call, over .NET's own classes.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// A critical section: one thread at a time between Enter and Leave.
    /// </summary>
    public class CCriticalSection
    {
        private readonly object myLock = new object();

        public void Enter()
        {
            Monitor.Enter(myLock);
        }

        public void Leave()
        {
            Monitor.Exit(myLock);
        }
    }

    /// <summary>
    /// An event that wakes one waiter when set.
    /// </summary>
    public class CEvent
    {
        private readonly AutoResetEvent myEvent = new AutoResetEvent(false);

        public void Close()
        {
            myEvent.Close();
        }

        public bool Reset()
        {
            return myEvent.Reset();
        }

        public bool Set()
        {
            return myEvent.Set();
        }

        public bool Wait(int timeOutInMs)
        {
            return myEvent.WaitOne(timeOutInMs);
        }
    }

    /// <summary>
    /// A mutex owned by the thread that waited for it.
    /// </summary>
    public class CMutex
    {
        private readonly Mutex myMutex = new Mutex();

        public void Close()
        {
            myMutex.Close();
        }

        public void ReleaseMutex()
        {
            myMutex.ReleaseMutex();
        }

        public bool WaitForMutex()
        {
            return myMutex.WaitOne();
        }
    }

    /// <summary>
    /// The processor's error log: here, standard error.
    /// </summary>
    public static class ErrorLog
    {
        public static void Error(string message)
        {
            Console.Error.WriteLine("Error: {0}", message);
        }
    }
}
