
/*
 * Exposes one read-only flag, CheckUpdateDelta, for code that takes this option as a dependency.
 */
namespace Selratia.ColorHub.Services.Interfaces;

public interface ICheckUpdateDeltaOption
{
    bool CheckUpdateDelta { get; }
}
