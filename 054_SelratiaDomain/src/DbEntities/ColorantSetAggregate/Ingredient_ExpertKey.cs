/*
 * Attaches a numeric Value to an ingredient for one ExpertKey, with nullable keys beside their
 * navigation references. It also serves a read-only view through IReadOnlyIngredientExpertKey. The
 * Set methods write reference and key together and clear the key on null. CreateNewGuids re-keys
 * only this row, touching neither reference nor key.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class Ingredient_ExpertKey : ModelBase, IReadOnlyIngredientExpertKey, ICloneableDetailEntity, IDeletable
    {
        private Guid? ingredientOid;
        private Guid? expertKeyOid;
        private double? v;

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid? IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [ModelProperty(PropertyAlias = "ExKeOi")]
        public Guid? ExpertKeyOid { get => expertKeyOid; set => SetValuePersistent(ref expertKeyOid, value); }

        [ModelProperty(PropertyAlias = "Va")]
        public double? Value { get => v; set => SetValuePersistent(ref v, value); }

        private ExpertKey expertKey;
        [ReverseNavigationProperty(PropertyAlias = "ExKe")]
        public virtual ExpertKey ExpertKey { get => expertKey; set => SetValue(ref expertKey, value); }

        /// <summary>
        /// The read-only view sees the key's ExpertKey1 text rather than the entity. It yields an
        /// empty string when either the reference or its ExpertKey1 is null, so callers of the view
        /// never get null.
        /// </summary>
        string IReadOnlyIngredientExpertKey.ExpertKey => ExpertKey?.ExpertKey1 ?? "";

        private Ingredient ingredient;
        [ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient { get => ingredient; set => SetValue(ref ingredient, value); }

        /// <summary>
        /// Null clears ExpertKeyOid too, so through this method a key does not outlive its
        /// reference.
        /// </summary>
        public void SetExpertKey(ExpertKey newExpertKey)
        {
            ExpertKey = newExpertKey;

            if (newExpertKey != null)
            {
                ExpertKeyOid = newExpertKey.Oid;
            }
            else
            {
                ExpertKeyOid = null;
            }
        }

        public void SetIngredient(Ingredient newIngredient)
        {
            Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
            else
            {
                IngredientOid = null;
            }
        }

        /// <summary>
        /// Gives this row a new Oid. IngredientOid and ExpertKeyOid stay as they were, so the copy
        /// still points to the same ingredient and key until SetIngredient or SetExpertKey is
        /// called.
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

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
