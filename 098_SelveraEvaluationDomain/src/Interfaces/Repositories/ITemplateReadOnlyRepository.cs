using Selvera.Evaluation.Domain.Models.TemplateAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
/// <summary>
/// The read side of ITemplateRepository: the reads a service needs without write access.
/// </summary>
public interface ITemplateReadOnlyRepository : IBaseReadOnlyRepository<Template, Guid>
{
}
