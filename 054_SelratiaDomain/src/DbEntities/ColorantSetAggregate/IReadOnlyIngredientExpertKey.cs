/*
 * Links an ingredient to an expert key by nullable Guids, with an optional value.
 */
namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyIngredientExpertKey
{
    Guid Oid { get; }
    Guid? IngredientOid { get; }
    Guid? ExpertKeyOid { get; }
    double? Value { get; }
    string ExpertKey { get; }
}
