using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
/// <summary>
/// The read side of IImportedColorRepository: the reads a service needs without write access.
/// </summary>
public interface IImportedColorReadOnlyRepository : IBaseReadOnlyRepository<ImportedColor, Guid>
{
}
