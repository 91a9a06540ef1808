/*
 * Immutable input for creating color assignments for one product, with values fixed by the
 * constructors. The Items array is stored as given, not copied.
 */
using System;

namespace Selratia.ColorHub.Tuples
{
    public class ColorAssignmentCreation
    {
        public Guid ProductId { get; }

        public ColorAssignmentCreationItem[] Items { get; }

        public ColorAssignmentCreation(Guid productId, ColorAssignmentCreationItem[] items)
        {
            ProductId = productId;
            Items = items;
        }
    }

    /// <summary>
    /// Links one target color to the recipe assigned to it.
    /// </summary>
    public class ColorAssignmentCreationItem
    {
        public Guid TargetColorId { get; }

        public Guid RecipeId { get; }

        public ColorAssignmentCreationItem(Guid targetColorId, Guid recipeId)
        {
            TargetColorId = targetColorId;
            RecipeId = recipeId;
        }
    }
}
