/*
 * Wraps a read-only collection of limit sections; a null collection throws ArgumentNullException,
 * and the given collection is kept as is.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Computation;

public class LimitInnerSectionGroup
{
    public LimitInnerSectionGroup(IReadOnlyCollection<LimitInnerSection> limitInnerSections)
    {
        LimitInnerSections = limitInnerSections ?? throw new ArgumentNullException(nameof(limitInnerSections));
    }

    public IReadOnlyCollection<LimitInnerSection> LimitInnerSections { get; }
}
