/*
 * Sleep pauses the calling thread. Each private helper starts the target on a new thread; one of
 * them waits for the thread to finish with Join and then returns it.
 */
using System.Threading;

namespace GalviDex.Base
{
    public static class WTThreading
    {
        public delegate void ThreadedProc();

        static Thread RunInAnotherThreadAndWait(ThreadedProc target)
        {
            var t = new Thread(target.Invoke);
            t.Start();
            t.Join();
            return t;
        }

        static Thread RunInAnotherThread(ThreadedProc target)
        {
            var t = new Thread(target.Invoke);
            t.Start();
            return t;
        }

        public static void Sleep(int ms)
        {
            Thread.Sleep(ms);
        }
    }
}
