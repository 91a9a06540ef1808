/*
 * Links one Ingredient to one Sample through two non-nullable keys and a free-text UsageList. The
 * Set methods keep each key in step with its navigation reference. Keys are written through
 * SetValuePersistent and references through SetValue. CreateNewGuids and UncoupleItemsForExport
 * both pass through to the attached Sample, so a calibration is re-keyed or exported together with
 * its sample.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class IngredientCalibration : ModelBase, ICloneableDetailEntity, IDeletable
    {
        private Guid ingredientOid;
        private Guid sampleOid;
        private string? usageList;


        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [ModelProperty(PropertyAlias = "SaOi")]
        public Guid SampleOid { get => sampleOid; set => SetValuePersistent(ref sampleOid, value); }

        [ModelProperty(PropertyAlias = "UsLi")]
        public string? UsageList { get => usageList; set => SetValuePersistent(ref usageList, value); }

        private Ingredient ingredient;
        [ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient { get => ingredient; set => SetValue(ref ingredient, value); }

        private Sample sample;
        [ReverseNavigationProperty(PropertyAlias = "Sa")]
        public virtual Sample Sample { get => sample; set => SetValue(ref sample, value); }

        /// <summary>
        /// Assigns the reference first. A null argument clears the reference but leaves
        /// IngredientOid at its old value, because the key is a non-nullable Guid.
        /// </summary>
        public void SetIngredient(Ingredient newIngredient)
        {
            Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
        }

        /// <summary>
        /// Same pattern as SetIngredient: passing null clears Sample but leaves SampleOid
        /// unchanged.
        /// </summary>
        public void SetSample(Sample newSample)
        {
            Sample = newSample;

            if (newSample != null)
            {
                SampleOid = newSample.Oid;
            }
        }

        /// <summary>
        /// Sample must be non-null here. The sample gets its own new Oid first, and only then is
        /// that Oid copied into SampleOid, so the key matches the re-keyed sample. Swapping the two
        /// steps would keep the old key.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            Sample.CreateNewGuids(setTrackingStateAdded);
            SampleOid = sample.Oid;
        }

        public void UncoupleItemsForExport()
        {
            Sample.UncoupleItemsForExport();
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
