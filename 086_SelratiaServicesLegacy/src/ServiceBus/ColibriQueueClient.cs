/*
 * Gives an ISelratiaQueue the shape of a queue client: send and receive failures are logged
 * instead of thrown, and an empty receive waits before reporting failure. Removing one task's
 * messages and draining the queue both run as fire-and-forget tasks built on TryReceiveAsync, so
 * they return before any message is handled.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IMessage = Selratia.Domain.Interfaces.Services.IMessage;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.ServiceBus
{
	public class ColibriQueueClient : IQueueClient
	{
		public readonly DateTime CreatedAt = DateTime.UtcNow;

		private readonly IColibriLoggerSingleton log;
		private readonly ISelratiaQueue colibriQueue;
		/// <summary>
		/// The wait used when a receive inside the background loops finds nothing, so an empty
		/// round costs about 200 ms.
		/// </summary>
		private readonly TimeSpan timeOut = TimeSpan.FromMilliseconds(200);

		internal ColibriQueueClient(string path, ISelratiaQueue colibriQueue, IColibriLoggerSingleton log)
		{
			Path = path;
			this.colibriQueue = colibriQueue;
			this.log = log;
		}

		public string Path { get; }

		/// <summary>
		/// Returns true unless the queue's Send throws; that exception is logged and becomes false.
		/// </summary>
		public bool TrySend(IMessage message, CancellationToken cancellationToken)
		{
			try
			{
				colibriQueue.Send(message);
				return true;
			}
			catch (Exception exception)
			{
				log.Error("Could not send message!", exception);
				return false;
			}
		}

        /// <summary>
        /// Returns (true, message) at once when one is available; on an empty queue or a receive
        /// error it waits waitTime first, e.g. 200 ms, then returns (false, null).
        /// </summary>
        public async Task<Tuple<bool, IMessage>> TryReceiveAsync(TimeSpan waitTime, CancellationToken cancellationToken)
        {
            IMessage message = null;

            try
            {
                message = colibriQueue.Receive();
            }
            catch (Exception exception)
            {
                log.Error("Could not receive message!", exception);
            }

            bool success = message != null;
            if (!success)
            {
                await SleepService.WaitAsync(waitTime, cancellationToken).ConfigureAwait(false);
            }
            return new Tuple<bool, IMessage>(success, message);
        }

        private Task<IList<IMessage>> PeekBatchAllAsync()
		{
			return Task.FromResult<IList<IMessage>>(colibriQueue.PeekAll().ToList());
		}

        /// <summary>
        /// The snapshot only fixes the number of rounds. Example: queue A(t1), B(t2), C(t1) with
        /// taskOid t1 runs three rounds that drop A, re-send B and drop C, leaving B; an error in
        /// one round is logged and the next round still runs.
        /// </summary>
        public void RemoveMessagesOfACertainTask(Guid taskOid, CancellationToken cancellationToken)
		{
			_ = Task.Run(async () =>
			{
				var messages = await PeekBatchAllAsync().ConfigureAwait(false);

				// The queue only gives up its head, so it is turned round once: every message queued
				// at the start is received, and the ones of other tasks are sent back behind the rest.
				foreach (var message in messages)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return;
					}

					try
					{
						var tuple = await TryReceiveAsync(timeOut, cancellationToken).ConfigureAwait(false);
						if (tuple.Item1 && tuple.Item2.Content.ColibriTaskOid != taskOid)
						{
							colibriQueue.Send(tuple.Item2);
						}
						else if (tuple.Item1)
						{
							log.DebugFormat("Successfully removed message '{0}' of Task ({1}) from queue.", tuple.Item2.Content.MessageId, tuple.Item2.Content.ColibriTaskOid);
						}
					}
					catch (Exception exception)
					{
						log.Error(exception);
					}
				}
			});
		}

		/// <summary>
		/// Each round takes one message and passes it to messageHandle; the loop ends when Count
		/// reaches zero or cancellation is seen.
		/// </summary>
		public void DeleteAllMessages(Func<IMessage, CancellationToken, Task> messageHandle, CancellationToken cancellationToken)
		{
			_ = Task.Run(async () =>
			{
				while (colibriQueue.Count() > 0)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}

					var tuple = await TryReceiveAsync(timeOut, cancellationToken).ConfigureAwait(false);
					if (tuple.Item1)
					{
						await messageHandle.Invoke(tuple.Item2, cancellationToken).ConfigureAwait(false);
					}
				}
			});
		}
	}
}
