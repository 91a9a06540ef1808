namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// Link between a colorant set and one of its ingredients.
    /// </summary>
    public interface IReadOnlyColorantSetIngredient
    {
        /// <summary>
        /// Item for Ingredients.
        /// </summary>
        IReadOnlyIngredient GetIngredient();

        /// <summary>
        /// Recommended for Ingredients.
        /// </summary>
        bool? Recommended { get; }

        /// <summary>
        /// Marks the default ingredient of the set.
        /// </summary>
        bool IsDefault { get; }
    }

}
