/*
 * Supplies the number of standards per request and the number of saving tasks.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalcServerSettingsProvider
{
    int NumStandardsPerRequest { get; }
    int NumSavingTasks { get; }
}
