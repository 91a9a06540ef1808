namespace Selratia.Domain.Interfaces.Biz;

/// <summary>
/// Recipe calculation task loading and saving of server-side (remote) tasks.
/// </summary>
public interface IRemoteRecipeCalculationTaskLoadSaveService : IRecipeCalculationTaskLoadSaveService
{
}
