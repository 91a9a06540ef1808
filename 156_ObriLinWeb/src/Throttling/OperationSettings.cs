/*
 * Holds the throttling limits: whether running operations may be cancelled, how long a request may
 * wait for a slot, and two tables indexed by operation state and operation kind that give the
 * maximum number of waiting requests and of parallel executions. The constructor fills everything
 * through SetDefaults. OperationEncapsulation reads GetMaxWait and TimeToStartLimit when it
 * throttles, and the session lock object reads GetMaxParallel once when it creates each semaphore,
 * so changing the parallel limits later does not affect semaphores that already exist.
 */
using System;

namespace ObriLin.Web.Throttling
{
    public class OperationSettings
    {
        /// <summary>
        /// When false, CancelOperationIfPermitted does nothing, so announced operations never
        /// cancel the ones already waiting.
        /// </summary>
        private bool allowExecutionCancellation;

        /// <summary>
        /// AllowExecutionCancellation: If set to true, client may cancel commands, e.g. if a direction-key is hold down
        /// </summary>
        public bool AllowExecutionCancellation
        {
            get { return allowExecutionCancellation; }
            set
            {
                allowExecutionCancellation = value;
            }
        }

        /// <summary>
        /// Passed as the timeout of the semaphore wait; a request that gets no slot within it ends
        /// with the session being terminated.
        /// </summary>
        private TimeSpan timeToStartLimit;

        /// <summary>
        /// Maximimum to wait getting a lock for entering the critical section, necessary to avoid too many operations being 
        /// executed in parallel
        /// </summary>
        public TimeSpan TimeToStartLimit
        {
            get { return timeToStartLimit; }
            set
            {
                timeToStartLimit = value;
            }
        }

        /// <summary>
        /// Both tables are indexed by enum values cast to int, so an enum value outside 0 to
        /// count-1 makes GetMaxWait or GetMaxParallel throw IndexOutOfRangeException.
        /// </summary>
        private readonly int[,] maxWait = new int[Enum.GetValues(typeof(OperationState)).Length, Enum.GetValues(typeof(OperationEnum)).Length];

        private readonly int[,] maxParallel = new int[Enum.GetValues(typeof(OperationState)).Length, Enum.GetValues(typeof(OperationEnum)).Length];

        public OperationSettings()
        {
            SetDefaults();
        }

        public int GetMaxWait(OperationState operationState, OperationEnum operationEnum)
        {
            return maxWait[(int)operationState, (int)operationEnum];
        }

        public int GetMaxParallel(OperationState operationState, OperationEnum operationEnum)
        {
            return maxParallel[(int)operationState, (int)operationEnum];
        }

        /// <summary>
        /// Resets the OperationSettings to a default setting that is applicable for an average server-condition
        /// </summary>
        public void SetDefaults()
        {
            AllowExecutionCancellation = true;
            TimeToStartLimit = TimeSpan.FromMilliseconds(1000);

            // The nested loops visit every pair of state and kind; a pair not matched by any
            // branch below keeps its existing value, which is 0 right after construction.
            foreach (OperationState operationState in Enum.GetValues(typeof(OperationState)))
            {
                foreach (OperationEnum operationEnum in Enum.GetValues(typeof(OperationEnum)))
                {
                    // State A gets 1 and 1 for every kind, but ThrottleIfRequiredAsync returns
                    // before reading any limit in state A.
                    if (operationState == OperationState.A)
                    {
                        maxWait[(int)operationState, (int)operationEnum] = 1;
                        maxParallel[(int)operationState, (int)operationEnum] = 1;
                    }
                    else
                    if (operationState == OperationState.B)
                    {
                        // The wait check runs after the caller's own increment and uses
                        // greater-or-equal, so with a limit of 10 the request that raises the
                        // count to 10 triggers termination, while 3 requests can run at once.
                        if (operationEnum == OperationEnum.Default)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 3;
                        }
                        else
                        if (operationEnum == OperationEnum.ApplyClientDiff)
                        {
                            // Client diff kinds tolerate many more queued requests (50) and run up
                            // to 5 at once.
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 5;
                        }
                        else
                        if (operationEnum == OperationEnum.ApplyPartialClientDiff)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 5;
                        }
                        else
                        if (operationEnum == OperationEnum.ExecuteCommand)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 3;
                        }
                        else
                        if (operationEnum == OperationEnum.UpdateRoutingUrlFromClient)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 3;
                        }
                        else
                        if (operationEnum == OperationEnum.RequestResync)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 3;
                        }
                        else
                        if (operationEnum == OperationEnum.ReturnHtmlDomSnapShot)
                        {
                            // DOM snapshot requests sit between the two groups: 20 may wait and 5
                            // may run.
                            maxWait[(int)operationState, (int)operationEnum] = 20;
                            maxParallel[(int)operationState, (int)operationEnum] = 5;
                        }
                        else
                        if (operationEnum == OperationEnum.UpdateHasFocus)
                        {
                            // Focus updates may queue up to 50 but only 2 run in parallel, in
                            // state B and in state C alike.
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 2;
                        }
                    }
                    else
                    if (operationState == OperationState.C)
                    {
                        // State C narrows most kinds to one parallel execution; default operations
                        // keep the wait limit of 10 but run one at a time.
                        if (operationEnum == OperationEnum.Default)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 1;
                        }
                        else
                        if (operationEnum == OperationEnum.ApplyClientDiff)
                        {
                            // Both client diff kinds keep the same limits as in state B.
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 5;
                        }
                        else
                        if (operationEnum == OperationEnum.ApplyPartialClientDiff)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 5;
                        }
                        else
                        if (operationEnum == OperationEnum.ExecuteCommand)
                        {
                            // Command execution gets the tightest setting: one runs at a time, and
                            // the request that brings the waiting count to 5 ends the session.
                            maxWait[(int)operationState, (int)operationEnum] = 5;
                            maxParallel[(int)operationState, (int)operationEnum] = 1;
                        }
                        else
                        if (operationEnum == OperationEnum.UpdateRoutingUrlFromClient)
                        {
                            // Routing URL updates keep two parallel slots in this state, unlike
                            // most kinds.
                            maxWait[(int)operationState, (int)operationEnum] = 5;
                            maxParallel[(int)operationState, (int)operationEnum] = 2;
                        }
                        else
                        if (operationEnum == OperationEnum.RequestResync)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 5;
                            maxParallel[(int)operationState, (int)operationEnum] = 1;
                        }
                        else
                        if (operationEnum == OperationEnum.ReturnHtmlDomSnapShot)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 10;
                            maxParallel[(int)operationState, (int)operationEnum] = 1;
                        }
                        else
                        if (operationEnum == OperationEnum.UpdateHasFocus)
                        {
                            maxWait[(int)operationState, (int)operationEnum] = 50;
                            maxParallel[(int)operationState, (int)operationEnum] = 2;
                        }
                    }
                }
            }
        }
    }
}
