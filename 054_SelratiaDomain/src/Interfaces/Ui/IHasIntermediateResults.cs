/*
 * Exposes intermediate computation results as a read-only list.
 */
using System.Collections.Generic;
using Selratia.Domain.Computation;

namespace Selratia.Domain.Interfaces.Ui;

public interface IHasIntermediateResults
{
  IReadOnlyList<IntermediateResult> IntermediateResults { get; }
}
