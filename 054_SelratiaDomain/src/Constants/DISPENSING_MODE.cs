using System;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Flags: INITIAL_AND_BATCH_CORRECTION equals INITIAL | BATCH_CORRECTION (1 | 2 = 3).
    /// </summary>
    [Flags]
    public enum DISPENSING_MODE
    {
        /// <summary>
        /// Summary tab shows recipe for Initial dispensing, Batch and Warehouse without any preselection
        /// </summary>
        DONT_SHOW = 0,

        /// <summary>
        /// recipe for initial dispensing shall be sent
        /// </summary>
        INITIAL = 1,

        /// <summary>
        /// recipe for batch correction shall be sent
        /// </summary>
        BATCH_CORRECTION = 2,

        /// <summary>
        /// recipes for initial dispensing and batch correction shall be sent
        /// </summary>
        INITIAL_AND_BATCH_CORRECTION = 3
    }
}
