/*
 * Declares the write side that accepts a new list of IntermediateResult items.
 */
using System.Collections.Generic;
using Selratia.Domain.Computation;

namespace Selratia.Domain.Interfaces.Ui;

public interface ICanSetIntermediateResults
{
  void SetNewIntermediateResults(IList<IntermediateResult> newIntermediateResults);
}
