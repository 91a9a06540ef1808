/*
 * Links a colorant set to one ingredient and records whether that ingredient is recommended for
 * the set, exposing the row read-only through IReadOnlyColorantSetIngredient. The keys are
 * non-nullable Guids that the Set methods keep in step with the ColorantSet and Ingredient
 * references. The default checks combine the Recommended flag with facts read from the loaded
 * Ingredient. SetTrackingStateToDeleted also carries a delete mark over to that ingredient.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ColorantSet_Ingredient : ModelBase, IReadOnlyColorantSetIngredient, ICloneableDetailEntity, IDeletable
    {
        #region PersistentProperties

        private Guid colorantSetOid;
        private Guid ingredientOid;
        private bool? recommended;

        #endregion PersistentProperties

        #region Navigation properties

        private ColorantSet colorantSet;
        private Ingredient ingredient;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "CoSeOi")]
        public Guid ColorantSetOid
        {
            get { return colorantSetOid; }
            set { SetValuePersistent(ref colorantSetOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid
        {
            get { return ingredientOid; }
            set { SetValuePersistent(ref ingredientOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "Re")]
        public bool? Recommended
        {
            get { return recommended; }
            set { SetValuePersistent(ref recommended, value); }
        }

        /// <summary>
        /// True if the ingredient is recommended as default.
        /// </summary>
        public bool IsDefault => Recommended ?? false;

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "CoSe")]
        public virtual ColorantSet ColorantSet
        {
            get { return colorantSet; }
            set { SetValue(ref colorantSet, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient
        {
            get { return ingredient; }
            set { SetValue(ref ingredient, value); }
        }

        /// <summary>
        /// Unlike the expert link rows, passing null here clears the ColorantSet reference but
        /// leaves ColorantSetOid at its previous value, because the Guid key cannot hold null. The
        /// same holds for SetIngredient and IngredientOid.
        /// </summary>
        public void SetColorantSet(ColorantSet newColorantSet)
        {
            this.ColorantSet = newColorantSet;
            if (newColorantSet != null)
            {
                ColorantSetOid = newColorantSet.Oid;
            }
        }

        public void SetIngredient(Ingredient newIngredient)
        {
            this.Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
        }

        /// <summary>
        /// Only this row's Oid is renewed; ColorantSetOid and IngredientOid still point at the same
        /// parent and ingredient. TrackingState is set to Added only when the flag is true.
        /// </summary>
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

        /// <summary>
        /// Marks this row Deleted, then calls SetTrackingStateToDeleted on the linked Ingredient so
        /// the ingredient is marked as well. Ingredient must be set before this is called.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
            this.Ingredient.SetTrackingStateToDeleted();
        }

        /// <summary>
        /// Returns the Ingredient reference through its read-only interface. The null-forgiving
        /// operator only affects compiler analysis, so an unset Ingredient still comes back as
        /// null.
        /// </summary>
        public IReadOnlyIngredient GetIngredient()
        {
            return Ingredient!;
        }

        /// <summary>
        /// Prints the ingredient's text, or the raw IngredientOid when Ingredient is null, followed
        /// by a bar and the Recommended flag. With no ingredient loaded and Recommended true this
        /// gives "&lt;oid&gt;|True"; with Recommended null the part after the bar is empty.
        /// </summary>
        public override string ToString()
        {
            return $"{Ingredient?.ToString() ?? IngredientOid.ToString()}|{Recommended}";
        }

        /// <summary>
        /// Each default check is true only when Recommended is true, since IsDefault turns null
        /// into false, and each reads Ingredient, which must be set. IsDefaultWhiteOrBlack tests
        /// white first, so the black test runs only when the white one is false.
        /// </summary>
        public bool IsDefaultBinder() =>
             Ingredient.IngredientType == IngredientType.Binder && IsDefault;
        public bool IsDefaultWhite() =>
             Ingredient.IsWhite() && IsDefault;
        public bool IsDefaultBlack() =>
             Ingredient.IsBlack() && IsDefault;
        public bool IsDefaultWhiteOrBlack() =>
             IsDefaultWhite() || IsDefaultBlack();

        #endregion ModelProperties

        #region Constructors

        public ColorantSet_Ingredient()
            : base()
        {

        }

        #endregion Constructors
    }
}
