/*
 * Read-only switches and a path for live edit mode, including package creation on shutdown.
 */
namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IApplicationLiveEdit
{
    bool LiveEditModeEnabled { get; }
    string LiveEditPath { get; }
    bool PackageCreationOnShutdown { get; }
    bool LiveEditModeWithAllFiles { get; }
}
