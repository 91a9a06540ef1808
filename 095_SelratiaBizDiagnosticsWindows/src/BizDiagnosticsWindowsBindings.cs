/*
 * Maps the logging-helper and memory-info interfaces to their Windows implementations, so code
 * resolving ILoggerHelper or IMemoryInfoService from the container receives LoggerHelper or
 * MemoryInfoService.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.Diagnostics.Windows;

/// <summary>
/// Registers SelratiaDI bindings for <c>Selratia.Biz.Diagnostics.Windows</c>.
/// </summary>
public class BizDiagnosticsWindowsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<ILoggerHelper, LoggerHelper>();
        container.Register<IMemoryInfoService, MemoryInfoService>();
  }
}
