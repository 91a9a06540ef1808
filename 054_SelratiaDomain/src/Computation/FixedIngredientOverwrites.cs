/*
 * Immutable value pairing a collection of fixed ingredient ids with a flag saying whether they
 * overwrite persisted fixed ingredients. The constructor rejects a null collection.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Computation;

public sealed record FixedIngredientOverwrites
{
    /// <summary>
    /// Record equality compares the collection field by reference, so an instance built with a
    /// separate empty set is not equal to Empty.
    /// </summary>
    public static readonly FixedIngredientOverwrites Empty = new(new HashSet<Guid>(), false);

    private readonly IReadOnlyCollection<Guid> fixedIngredientOids;
    private readonly bool overwritesPersistedFixedIngredients;

    public FixedIngredientOverwrites(IReadOnlyCollection<Guid> fixedIngredientOids, bool overwritesPersistedFixedIngredients)
    {
        this.fixedIngredientOids = fixedIngredientOids ?? throw new ArgumentNullException(nameof(fixedIngredientOids));
        this.overwritesPersistedFixedIngredients = overwritesPersistedFixedIngredients;
    }

    public IReadOnlyCollection<Guid> FixedIngredientOids
    {
        get
        {
            return fixedIngredientOids;
        }
    }

    public bool OverwritesPersistedFixedIngredients
    {
        get
        {
            return overwritesPersistedFixedIngredients;
        }
    }
}
