/*
 * Puts messages from a client into sequence order by their message number and executes them
 * against a session execution context. Client diffs, commands and V2 commands each take cacheLock,
 * pass their number through TryRecoverFromCorruption, go into cachedMessages, and then
 * TryExecuteCache runs every consecutive message from counter on. A message that arrives early
 * waits in the sorted list until the numbers before it have arrived. A diff sent in chunks is
 * collected per message number in cachedPartialMessages and joins the sequence only once all its
 * parts are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObriLin.Core.Commands;
using ObriLin.Core.Logging;
using ObriLin.Web.SessionExecution;
using ObriLin.Web.Throttling;

namespace ObriLin.Web
{
    internal class ConnectionMessageCache
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<ConnectionMessageCache>();

        /// <summary>
        /// Keyed by message number and sorted, so the lowest waiting number comes first.
        /// </summary>
        private readonly SortedList<int, ICachedMessage> cachedMessages = new SortedList<int, ICachedMessage>();
        /// <summary>
        /// Message number to a sorted map of part index to chunk text.
        /// </summary>
        private readonly Dictionary<int, SortedList<int, string>> cachedPartialMessages = new Dictionary<int, SortedList<int, string>>();
        /// <summary>
        /// The next message number to execute. It starts at 0, so nothing runs until message 0
        /// arrives.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Guards both caches and counter across all entry points.
        /// </summary>
        private readonly object cacheLock = new object();


        public void TryApplyClientDiff(
            string windowId,
            string belvanoPath, 
            string diff,
            int messageNumber,
            ISessionExecutionContext sessionExecutionContext)
        {
            lock (cacheLock)
            {
                // Must run before Add, because SortedList.Add throws on a key that is already
                // present.
                TryRecoverFromCorruption(messageNumber, sessionExecutionContext);                
                cachedMessages.Add(messageNumber, new CachedClientDiff(windowId, belvanoPath, diff));
                TryExecuteCache(sessionExecutionContext);
            }
        }

        public void TryApplyPartialClientDiff(
            string windowId,
            string belvanoPath, 
            string partialDiff,
            int messageNumber,
            int index,
            int count,
            ISessionExecutionContext hub)
        {
            // Checked before taking the lock. For example, count 3 accepts only indices 0, 1 and
            // 2.
            if (count <= 0 || index < 0 || index >= count)
            {
                Logger.Error("Received a partial client diff with an invalid part index or part count.");
                return;
            }
            lock (cacheLock)
            {
                SortedList<int, string> msgPartCache;
                if (!cachedPartialMessages.TryGetValue(messageNumber, out msgPartCache))
                {
                    msgPartCache = new SortedList<int, string>();
                    cachedPartialMessages.Add(messageNumber, msgPartCache);
                }
                // The indexer overwrites a repeated part instead of throwing.
                msgPartCache[index] = partialDiff;
                // Count is the number of distinct indices received. If parts 2, 0 and 1 of a
                // count-3 diff arrive, the join yields 0+1+2, because SortedList enumerates by
                // key.
                if (msgPartCache.Count >= count)
                {
                    var unitedDiff = string.Join("", msgPartCache.Select(i => i.Value).ToArray());
                    cachedPartialMessages.Remove(messageNumber);
                    // The warning text includes the whole joined diff.
                    Logger.Warn("Your clientDiff data exceeded the size of one chunk of Data, please consider refactoring the update mechanism of this object: " + unitedDiff);
                    // From here the completed diff takes the same path as a diff sent whole.
                    TryRecoverFromCorruption(messageNumber, hub); 
                    cachedMessages.Add(messageNumber, new CachedClientDiff(windowId, belvanoPath, unitedDiff));
                    TryExecuteCache(hub);
                }
            }
        }

        public void TryExecuteCommand(
            string windowId,
            string commandId,
            object parameter,
            int messageNumber,
            ISessionExecutionContext sessionExecutionContext)
        {
            lock (cacheLock)
            { 
                TryRecoverFromCorruption(messageNumber, sessionExecutionContext);                
                cachedMessages.Add(messageNumber, new CachedCommand(windowId, commandId, parameter));
                TryExecuteCache(sessionExecutionContext);
            }
        }

        /// <summary>
        /// Returns the queued object, so the caller can read Executed and Result if it ran at once,
        /// or attach a CompletionTicket for a later run.
        /// </summary>
        internal CachedCommandV2 TryExecuteCommandV2(
            string windowId,
            RamphastosCommandV2ExecuteModel commandV2ExecuteModel,
            int messageNumber,
            ISessionExecutionContext sessionExecutionContext)
        {
            lock (cacheLock)
            {
                var cachedCommand = new CachedCommandV2(windowId, commandV2ExecuteModel);
                TryRecoverFromCorruption(messageNumber, sessionExecutionContext);
                cachedMessages.Add(messageNumber, cachedCommand);
                TryExecuteCache(sessionExecutionContext);
                return cachedCommand;
            }
        }

        /// <summary>
        /// Triggers on a repeated number or one below counter. Any waiting run is executed from the
        /// lowest cached key, then the cache is dropped and numbering restarts at 0. For example,
        /// with counter 3 and messages 5 and 6 cached, a repeated 5 runs 5 and 6, empties the cache
        /// and sets counter to 0.
        /// </summary>
        private void TryRecoverFromCorruption(int messageNumber, ISessionExecutionContext sessionExecutionContext)
        {
            if (cachedMessages.ContainsKey(messageNumber) || messageNumber < counter)
            {
                Logger.Error("An unexpected error corrupted the message cache.");
                if (cachedMessages.Any())
                {
                    counter = cachedMessages.First().Key;
                    TryExecuteCache(sessionExecutionContext);
                }
                // Messages left after a gap in the run are discarded here.
                cachedMessages.Clear();
                // After a reset, the caller's new message runs only once every number from 0 up to
                // it has arrived.
                counter = 0;
            }
        }

        private void TryExecuteCache(ISessionExecutionContext sessionExecutionContext)
        {            
            // Execute's task is not awaited, so each message is started in order without waiting
            // for the previous one to finish.
            while (cachedMessages.ContainsKey(counter))
            {
                cachedMessages[counter].Execute(sessionExecutionContext);
                cachedMessages.Remove(counter);
                counter++;
            }
        }


        /// <summary>
        /// Common shape for queued messages, so the cache can run them in order whatever their
        /// kind.
        /// </summary>
        private interface ICachedMessage
        {
            Task Execute(ISessionExecutionContext sessionExecutionContext);
        }

        private class CachedClientDiff : ICachedMessage
        {
            private readonly string windowId;
            private readonly string belvanoPath;
            private readonly string diff;

            public CachedClientDiff(string windowId, string belvanoPath, string diff)
            {
                this.windowId = windowId;
                this.belvanoPath = belvanoPath;
                this.diff = diff;
            }

            public async Task Execute(ISessionExecutionContext sessionExecutionContext)
            {
                await sessionExecutionContext.DoApplyClientDiff(windowId, belvanoPath, diff);
            }
        }

        private class CachedCommand : ICachedMessage
        {
            private readonly string windowId;
            private readonly string commandId;
            private readonly object parameter;

            public CachedCommand(string windowId, string commandId, object parameter)
            {
                this.windowId = windowId;
                this.commandId = commandId;
                this.parameter = parameter;
            }

            public async Task Execute(ISessionExecutionContext sessionExecutionContext)
            {
                // Throttling is keyed by commandId. The using block disposes the encapsulation
                // once the command finishes or is skipped.
                var operationEncapsulation = sessionExecutionContext.StabilityOperator.GetEncapsulation(OperationEnum.ExecuteCommand, commandId );
                using (operationEncapsulation)
                {
                    // A false result drops the command without running it or reporting anything.
                    bool doIt = await operationEncapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false); 
                    if (!doIt) {
                        return;
                    }
                    await sessionExecutionContext.DoExecuteCommand(windowId, commandId, parameter);
                }
            }
        }

        internal class CachedCommandV2 : ICachedMessage
        {
            private readonly string windowId;
            private readonly RamphastosCommandV2ExecuteModel commandV2ExecuteModel;
            

            public CachedCommandV2(string windowId, RamphastosCommandV2ExecuteModel commandV2ExecuteModel)
            {
                this.windowId = windowId;
                this.commandV2ExecuteModel = commandV2ExecuteModel;
            }

            /// <summary>
            /// Result and Executed stay at their defaults if throttling skipped the command.
            /// </summary>
            internal object Result = null;
            internal bool Executed = false;
            /// <summary>
            /// Set by the caller when the command has not run yet, so the result can be delivered
            /// once it does.
            /// </summary>
            internal CommandCompletionTicket CompletionTicket = null;

            public async Task Execute(ISessionExecutionContext sessionExecutionContext)
            {
                // The throttle key joins target type and method name, for example "Foo:Bar".
                var operationEncapsulation = sessionExecutionContext.StabilityOperator.GetEncapsulation(OperationEnum.ExecuteCommand, commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName);
                using (operationEncapsulation) { 
                    
                    bool doIt = await operationEncapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false); 
                    if (!doIt)
                    {
                        return;
                    }
                    this.Result = await sessionExecutionContext.DoExecuteCommandV2(windowId, commandV2ExecuteModel);
                    this.Executed = true;
                    // Without a ticket, the result is available only through the Result field.
                    if (CompletionTicket != null)
                    {
                        await sessionExecutionContext.ResolveCommandV2OnCaller(CompletionTicket.TicketNumber, this.Result);
                    }                    
                }
            }
        }

        
    }
}
