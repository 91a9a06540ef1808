/*
 * Reports memory as bad when MemoryInfo evaluates to Bad or Catastrophic. Unknown counts as not
 * bad, and each call re-evaluates the condition, which can fire its change event.
 */
using Selratia.Domain.Interfaces.Biz;
using log4net;

namespace Selratia.Biz.Diagnostics.Windows
{
  public class MemoryInfoService : IMemoryInfoService
  {
    public bool IsMemoryConditionBad()
    {
      var memCond = MemoryInfo.CurrentMemoryCondition(out _, out _, out _);
      return memCond is MemoryInfo.MemoryCondition.Bad or MemoryInfo.MemoryCondition.Catastrophic;
    }
  }
}
