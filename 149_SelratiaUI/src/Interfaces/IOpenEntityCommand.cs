using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// Command that opens one entity, named by oid and folder type in its parameters.
/// </summary>
public interface IOpenEntityCommand : ICommand, IBaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>
{
}
