using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// Opens the live view window; it takes no parameters.
/// </summary>
public interface IOpenLiveViewWindowCommand : IBaseCommandAsync
{
}
