/*
 * Lock waits at most ten seconds for the monitor and throws TimeoutException rather than return a
 * lock it doesn't hold. Take it in a using block so Dispose releases it.
 */
using System;
using System.Threading;

namespace PELDEBEX.Library.CommonLibrary
{
    // Holds an object's monitor until disposed; gives up after a fixed timeout.
    public struct TimedLock : IDisposable
    {
        private readonly object m_target;

        private TimedLock(object target)
        {
            m_target = target;
        }

        public static TimedLock Lock(object target)
        {
            if (!Monitor.TryEnter(target, TimeSpan.FromSeconds(10)))
            {
                throw new TimeoutException();
            }
            return new TimedLock(target);
        }

        public void Dispose()
        {
            // This must run on the thread that called Lock, or Monitor throws.
            Monitor.Exit(m_target);
        }
    }
}
