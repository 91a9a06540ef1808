/*
 * Named option inside an expert group, exposing the expert keys it contains.
 */
namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyExpertOption
{
    Guid Oid { get; }
    string Name { get; }
    string? Info { get; }
    IReadOnlyCollection<IReadOnlyExpertKey> GetExpertKeys();
}
