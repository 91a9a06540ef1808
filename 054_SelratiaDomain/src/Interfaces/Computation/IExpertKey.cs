/*
 * Mutable key record holding a name, a limit kind, a default value and memo text.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IExpertKey
{
    string name { get; set; }

    EXPERT_LIMITKIND limit { get; set; }

    double defval { get; set; }

    string memo { get; set; }
}
