/*
 * Wraps a single on/off value; two records with the same SwitchedOn compare equal.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQFlags
(
    bool SwitchedOn
);
