using System.Collections.Generic;


namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// Interface common with Colibri ColorantSet and UniJet ColorantSet.
    /// Expose the read-only properties.
    /// </summary>
    public interface IReadOnlyColorantSet : IColorantSetPreview
    {
        /// <summary>
        /// All <see cref="IReadOnlyIngredient"/>s that contain the <see cref="IReadOnlyColorantSet"/>.
        /// </summary>
        IReadOnlyCollection<IReadOnlyColorantSetIngredient> GetColorantSetIngredients();

        /// <summary>
        /// Expert groups of the set, read-only.
        /// </summary>
        IReadOnlyCollection<IReadOnlyExpertGroup> GetExpertGroups();

        /// <summary>
        /// Nullable flags and values: null means not set.
        /// </summary>
        bool? HasTechnicalBinder { get; }
        double? TopcoatThickness { get; }
        double? DefaultTiter { get; }
        bool? IsOpaque { get; }
        bool? IsTransparent { get; }
        /// <summary>
        /// Code and order used to translate and sort sets.
        /// </summary>
        int? TranslationCode { get; }
        int? SortOrder { get; }
    }
}
