using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui
{
    // used by 149_SelratiaUI
    /// <summary>
    /// Opens a filesystem path given as the parameter.
    /// </summary>
    public interface IOpenFilePathCommand : IBaseCommandSyncWithBaseResult<string>
    {
    }
}
