/*
 * Fixed calculation server settings: unlimited standards per request, one saving task.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcServer;

public class ColibriCalcServerSettingsProvider : ICalcServerSettingsProvider
{
    public int NumStandardsPerRequest => int.MaxValue;

    public int NumSavingTasks => 1;
}
