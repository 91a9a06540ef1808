/*
 * Holds per-user-group data for one ingredient: a price, a concentration factor, an item number
 * and name, and a visibility setting. It joins an Ingredient and a ColibriUserGroup through
 * non-nullable keys, which the Set methods keep in step with their references. The
 * IReadOnlyIngredientUserGroupPrice view is served by small getter methods that read stored
 * values, not navigation objects. Copying re-keys only this row.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class Ingredient_UserGroup_Price : ModelBase, ICloneableDetailEntity, IDeletable, IReadOnlyIngredientUserGroupPrice
    {
        private Guid ingredientOid;
        private Guid colibriUserGroupOid;
        private decimal? price;
        private double? concentrationFactor;
        private string? itemNumber;
        private string? itemName;
        /// <summary>
        /// Nullable, so a row may carry no visibility at all.
        /// GetIngredientUserGroupVisibilityEnumOrDefault still turns that into a result.
        /// </summary>
        private IngredientUserGroupVisibilityEnum? visibility;

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public Guid ColibriUserGroupOid { get => colibriUserGroupOid; set => SetValuePersistent(ref colibriUserGroupOid, value); }

        [ModelProperty(PropertyAlias = "Pr")]
        public decimal? Price { get => price; set => SetValuePersistent(ref price, value); }

        [ModelProperty(PropertyAlias = "CoFa")]
        public double? ConcentrationFactor { get => concentrationFactor; set => SetValuePersistent(ref concentrationFactor, value); }

        [ModelProperty(PropertyAlias = "ItNu")]
        public string? ItemNumber { get => itemNumber; set => SetValuePersistent(ref itemNumber, value); }

        [ModelProperty(PropertyAlias = "ItNa")]
        public string? ItemName { get => itemName; set => SetValuePersistent(ref itemName, value); }

        [ModelProperty(PropertyAlias = "Vi")]
        public IngredientUserGroupVisibilityEnum? Visibility { get => visibility; set => SetValuePersistent(ref visibility, value); }

        private ColibriUserGroup colibriUserGroup;
        [ReverseNavigationProperty(PropertyAlias = "CoUsGr")]
        public virtual ColibriUserGroup ColibriUserGroup { get => colibriUserGroup; set => SetValue(ref colibriUserGroup, value); }

        private Ingredient ingredient;
        [ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient { get => ingredient; set => SetValue(ref ingredient, value); }

        /// <summary>
        /// Null clears only the reference. ColibriUserGroupOid keeps its previous value because a
        /// Guid cannot be null.
        /// </summary>
        public void SetColibriUserGroup(ColibriUserGroup newColibriUserGroup)
        {
            ColibriUserGroup = newColibriUserGroup;

            if (newColibriUserGroup != null)
            {
                ColibriUserGroupOid = newColibriUserGroup.Oid;
            }
        }

        /// <summary>
        /// Same as SetColibriUserGroup: null clears Ingredient but leaves IngredientOid unchanged.
        /// </summary>
        public void SetIngredient(Ingredient newIngredient)
        {
            Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        public void UncoupleItemsForExport()
        {
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// Converts the stored nullable enum to an IngredientUserGroupVisibility. The raw value is
        /// handed over, null included, so FromEnumOrDefault decides what an unset visibility
        /// becomes.
        /// </summary>
        public IngredientUserGroupVisibility GetIngredientUserGroupVisibilityEnumOrDefault()
        {
            return IngredientUserGroupVisibility.FromEnumOrDefault(Visibility);
        }

        /// <summary>
        /// This getter and the next two return the stored keys and price directly. They therefore
        /// give a result even when Ingredient or ColibriUserGroup was never loaded.
        /// </summary>
        public Guid GetIngredientOid()
        {
            return IngredientOid;
        }

        public Guid GetUserGroupOid()
        {
            return ColibriUserGroupOid;
        }

        /// <summary>
        /// Stays nullable: a missing price is passed through as null, not as zero.
        /// </summary>
        public decimal? GetPrice()
        {
            return Price;
        }
    }
}
