/*
 * Named group with optional Info, whose options each list their own expert keys.
 */
namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyExpertGroup
{
    Guid Oid { get; }
    string Name { get; }
    string? Info { get; }
    IReadOnlyCollection<IReadOnlyExpertOption> GetExpertOptions();
}
