namespace Selratia.Domain.Interfaces.Biz;

/// <summary>
/// Recipe calculation task loading and saving limited to the local tasks of the signed-in user.
/// </summary>
public interface ILocalRecipeCalculationTaskLoadSaveService : IRecipeCalculationTaskLoadSaveService
{
}
