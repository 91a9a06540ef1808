/*
 * Supplies fixed calculation-node settings: parallel processing over standards and exactly one
 * processing task.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcNode
{
    public class ColibriCalcNodeSettingsProvider : ICalcNodeSettingsProvider
    {
        public bool GoParallelOverStandards => true;

        public int NumProcessingTasks => 1;
    }
}
