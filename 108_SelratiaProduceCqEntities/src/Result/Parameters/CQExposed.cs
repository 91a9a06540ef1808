/*
 * Holds two colorant sets, each a Guid with its string alias, plus its own Guid.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQExposed
(
    Guid Oid,
    Guid ColorantSetOid1,
    Guid ColorantSetOid2,
    string ColorantSetAlias1,
    string ColorantSetAlias2
);
