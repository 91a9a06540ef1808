/*
 * Expert application link with a Guid, an integer TreatAs and a keep flag.
 */
namespace Selratia.Domain.DbEntities.JobAggregate;

public interface IReadOnlyExpertApplication
{
    bool KeepBadIngredientsOrDefault { get; }
    Guid ApplicationOid { get; }
    int TreatAs { get; }
}
