/*
 * Identifies a sequential group by its Guid and name.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public interface ISequentialGroupInfo
{
    Guid Oid { get; }
    string Name { get; }
}
