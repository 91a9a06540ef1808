/*
 * Adds listing of all templates and lookup of the default template to the base repository, each
 * with a trackChanges flag.
 */
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface ITemplateRepository : IBaseRepository<Template, Guid>, ITemplateReadOnlyRepository
{
    Task<IList<Template>> GetAllTemplatesAsync(bool trackChanges, CancellationToken ct);
    Task<Template> GetDefaultTemplateAsync(bool trackChanges, CancellationToken ct);
}
