/*
 * An in-process FIFO of messages that locks every operation on one lock object, so sends,
 * receives, snapshots and counts from different threads never interleave.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ServiceBus
{
	internal class ColibriQueue : ISelratiaQueue
	{
		private readonly Queue<IMessage> internalQueue = new Queue<IMessage>();
        private readonly LockObject lockObject = new LockObject();

        public IMessage Receive()
		{
			lock (lockObject)
			{
                // Checks the count first because Dequeue throws on an empty queue; callers get
                // null instead.
                return internalQueue.Count == 0 ? null : internalQueue.Dequeue();
            }
		}

		public void Send(IMessage message)
		{
			lock (lockObject)
			{
                internalQueue.Enqueue(message);
            }
		}

		/// <summary>
		/// Returns all queued messages. It does not change the state of any message.
		/// </summary>
		public IMessage[] PeekAll()
		{
            lock (lockObject)
            {
                // ToArray copies the items in queue order, so the caller can iterate without
                // holding the lock.
                return internalQueue.ToArray();
            }
		}

        public int Count()
        {
            lock (lockObject)
            {
                return internalQueue.Count;
            }
        }
	}
}
