/*
 * Exposes a single boolean check of whether memory conditions are bad.
 */
namespace Selratia.Domain.Interfaces.Biz;

public interface IMemoryInfoService
{
    bool IsMemoryConditionBad();
}
