/*
 * Wraps a recipe ingredient of type TIngredient as an identifiable, notifying entity whose
 * read-only properties forward to the ingredient and fall back to placeholder values when it is
 * null. Each instance gets its own sequential Guid at construction, so two wrappers around the
 * same ingredient still have different Oids.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.Domain.Tuples
{
    public class AdditionalIngredientUiModel<TIngredient> : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid> where TIngredient : class, IRecipeIngredient
    {
        public AdditionalIngredientUiModel(TIngredient ingredient)
        {
            Ingredient = ingredient;
            // A fresh Oid per wrapper, not taken from the ingredient; IngredientOid below carries
            // the ingredient's own id.
            Oid = SequentialGuidCreator.NewGuid();
        }

        [DoNotSerializeToUi]
        private TIngredient Ingredient { get; }

        /// <summary>
        /// The only way callers reach the wrapped ingredient, since the property itself is private.
        /// </summary>
        public TIngredient GetIngredient()
        {
            return Ingredient;
        }

        // ISlimReadonlySolidRecipe
        public string IngredientName => Ingredient?.IngredientName ?? "<?>";
        public string ProductCode => Ingredient?.ProductCode ?? "<?>";
        public string ColorPreview => Ingredient?.GetColorPreview() ?? "";
        public Guid IngredientOid => Ingredient?.IngredientOid ?? Guid.Empty;

        // IReadonlyRecipeIngredient
        public IngredientType GetIngredientType() => Ingredient?.GetIngredientType() ?? default(IngredientType);
        public Specify.Domain.Models.ColorantSetAggregate.ColorGroup GetIngredientColorGroup() => Ingredient?.GetIngredientColorGroup() ?? Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None;

        public Guid Oid { get; set; }
    }
}
