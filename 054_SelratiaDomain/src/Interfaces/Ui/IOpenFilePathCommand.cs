using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui
{
    /// <summary>
    /// Opens a filesystem path given as the parameter.
    /// </summary>
    public interface IOpenFilePathCommand : IBaseCommandSyncWithBaseResult<string>
    {
    }
}
