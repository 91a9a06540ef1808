/*
 * Extends SemaphoreSlim by recording its maximum count and adding a release that is skipped
 * instead of throwing once the count is full.
 */
using System.Threading;

namespace Selratia.Framework.Synchronization
{
    public class SemaphoreSlimExtended : SemaphoreSlim
    {
        public SemaphoreSlimExtended()
            : this(1) {}

        /// <summary>
        /// Initial and maximum counts are equal, so the semaphore starts full. The parameterless
        /// constructor therefore gives a one-slot lock.
        /// </summary>
        public SemaphoreSlimExtended(int initialCount)
            : this(initialCount, initialCount)
        {
            MaxCount = initialCount;
        }

        public SemaphoreSlimExtended(int initialCount, int maxCount)
            : base(initialCount, maxCount)
        {
            MaxCount = maxCount;
        }

        public int MaxCount { get; }

        public void TryRelease()
        {
            // This check skips most surplus releases, and the catch below covers the race between
            // the check and Release.
            if (CurrentCount < MaxCount)
            {
                try
                {
                    Release();
                }
                catch (SemaphoreFullException)
                {
                    // Another caller filled the last slot first; the surplus call is ignored.
                }
            }
        }
    }
}
