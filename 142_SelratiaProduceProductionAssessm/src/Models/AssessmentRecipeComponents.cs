/*
 * Wraps a read-only collection of recipe components. The first constructor keeps the given
 * collection by reference.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentRecipeComponents : IAssessmentRecipeComponents
{
    public AssessmentRecipeComponents(IReadOnlyCollection<IAssessmentRecipeComponent> components)
    {
        Components = components;
    }

    /// <summary>
    /// Copies the sequence into an immutable list. Lists and arrays also implement
    /// IReadOnlyCollection, so overload resolution sends them to the first constructor; only plain
    /// sequences such as LINQ queries reach this copy.
    /// </summary>
    public AssessmentRecipeComponents(IEnumerable<IAssessmentRecipeComponent> components)
    {
        Components = components.ToImmutableList();
    }

    public IReadOnlyCollection<IAssessmentRecipeComponent> Components { get; }
}
