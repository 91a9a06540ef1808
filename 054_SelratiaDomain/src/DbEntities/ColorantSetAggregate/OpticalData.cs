/*
 * Stores optical data for one ingredient under one spectrum condition. Each spectral series and
 * model parameter is held twice: as a persisted string marked BlobbedEntity and as a double array
 * marked DeblobbedEntity. The int Model packs a ScientificEngineModel and a volumetric flag into
 * one bit vector, which VolumetricCalculation reads and rebuilds. The Set methods keep the
 * Ingredient and SpectrumCondition keys in step with their references. CreateNewGuids drops the
 * spectrum condition reference when the row is copied.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// all arrays of a blobbed entity are NOT tracked, every array that is changed has to be included in "BlobFields"
    /// </summary>
    public class OpticalData : ModelBase, IReadOnlyOpticalData, IReadOnlyCommonOpticalData, ICloneableDetailEntity, IDeletable
    {
        private Guid spectrumConditionsOid;
        private Guid ingredientOid;

        /// <summary>
        /// Omega, Tau, Br and Param0 to Param4 each pair a string field with an array field. The
        /// string goes through SetValuePersistent and the array through SetValue. The two halves
        /// are set independently, so writing one does not change the other.
        /// </summary>
        private string? omega;
        private double[] omegaArray;

        private string? tau;
        private double[] tauArray;

        private string? br;
        private double[] brArray;

        /// <summary>
        /// A bit vector, not a plain enum: it carries both the ScientificEngineModel and the
        /// volumetric flag. A null value is passed to VolumetricCalculation as it is.
        /// </summary>
        private int? model;

        private string param0;
        private double[] param0Array;
        private string param1;
        private double[] param1Array;
        private string param2;
        private double[] param2Array;
        private string param3;
        private double[] param3Array;
        private string param4;
        private double[] param4Array;

        [ModelProperty(PropertyAlias = "SpCoOi")]
        public Guid SpectrumConditionsOid { get => spectrumConditionsOid; set => SetValuePersistent(ref spectrumConditionsOid, value); }

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [BlobbedEntity(PropertyAlias = "Om")]
        public string? Omega { get => omega; set => SetValuePersistent(ref omega, value); }

        [DeblobbedEntity(PropertyAlias = "OmAr")]
        public double[] OmegaArray { get => omegaArray; set => SetValue(ref omegaArray, value); }

        [BlobbedEntity(PropertyAlias = "Ta")]
        public string? Tau { get => tau; set => SetValuePersistent(ref tau, value); }

        [DeblobbedEntity(PropertyAlias = "TaAr")]
        public double[] TauArray { get => tauArray; set => SetValue(ref tauArray, value); }

        [BlobbedEntity(PropertyAlias = "Br")]
        public string? Br { get => br; set => SetValuePersistent(ref br, value); }

        [DeblobbedEntity(PropertyAlias = "BrAr")]
        public double[] BrArray { get => brArray; set => SetValue(ref brArray, value); }

        [ModelProperty(PropertyAlias = "Mo")]
        public int? Model { get => model; set => SetValuePersistent(ref model, value); }

        /// <summary>
        /// Marked Transient and computed from Model on every read, so it has no backing field. To
        /// change it, call SetVolumetric.
        /// </summary>
        [Transient(PropertyAlias = "IsVoBa")]
        public bool Volumetric => VolumetricCalculation.IsModelVolumetric(Model);
        /// <summary>
        /// The read-only view exposes the SpectrumCondition reference itself. After CreateNewGuids
        /// it is null until SetSpectrumCondition is called again.
        /// </summary>
        IReadonlyCommonSpectrumConditionWithOid IReadOnlyCommonOpticalData.ReadonlyCommonSpectrumConditionWithOid => this.SpectrumCondition;
        /// <summary>
        /// Reads the current ScientificEngineModel out of Model, then rebuilds the bit vector with
        /// the new flag. The engine model survives: setting volumetric to true keeps whatever
        /// engine model Model already held.
        /// </summary>
        public void SetVolumetric(bool volumetric)
        {
            this.Model = VolumetricCalculation.GetNewBitVector(this.ScientificEngineModel, volumetric);
        }

        [Transient(PropertyAlias = "ScEnMo")]
        public ScientificEngineModel ScientificEngineModel => VolumetricCalculation.GetScientificEngineModelFromBitVector(Model);

        /// <summary>
        /// Mirror of SetVolumetric. The current Volumetric flag is read from Model before Model is
        /// overwritten, so changing the engine model keeps the flag.
        /// </summary>
        public void SetScientificEngineModel(ScientificEngineModel scientificEngineModel)
        {
            Model = VolumetricCalculation.GetNewBitVector(scientificEngineModel, Volumetric);
        }

        [BlobbedEntity(PropertyAlias = "Pa0")]
        public string? Param0 { get => param0; set => SetValuePersistent(ref param0, value); }

        [DeblobbedEntity(PropertyAlias = "Pa0Ar")]
        public double[] Param0Array { get => param0Array; set => SetValue(ref param0Array, value); }

        [BlobbedEntity(PropertyAlias = "Pa1")]
        public string? Param1 { get => param1; set => SetValuePersistent(ref param1, value); }

        [DeblobbedEntity(PropertyAlias = "Pa1Ar")]
        public double[] Param1Array { get => param1Array; set => SetValue(ref param1Array, value); }

        [BlobbedEntity(PropertyAlias = "Pa2")]
        public string? Param2 { get => param2; set => SetValuePersistent(ref param2, value); }

        [DeblobbedEntity(PropertyAlias = "Pa2Ar")]
        public double[] Param2Array { get => param2Array; set => SetValue(ref param2Array, value); }

        [BlobbedEntity(PropertyAlias = "Pa3")]
        public string? Param3 { get => param3; set => SetValuePersistent(ref param3, value); }

        [DeblobbedEntity(PropertyAlias = "Pa3Ar")]
        public double[] Param3Array { get => param3Array; set => SetValue(ref param3Array, value); }

        [BlobbedEntity(PropertyAlias = "Pa4")]
        public string? Param4 { get => param4; set => SetValuePersistent(ref param4, value); }

        [DeblobbedEntity(PropertyAlias = "Pa4Ar")]
        public double[] Param4Array { get => param4Array; set => SetValue(ref param4Array, value); }

        /// <summary>
        /// Unlike the other entities in this aggregate, the Ingredient and SpectrumCondition
        /// references here carry ModelProperty rather than ReverseNavigationProperty.
        /// </summary>
        private Ingredient ingredient;

        [ModelProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient { get => ingredient; set => SetValue(ref ingredient, value); }

        private SpectrumCondition spectrumCondition;

        [ModelProperty(PropertyAlias = "SpCo")]
        public virtual SpectrumCondition SpectrumCondition { get => spectrumCondition; set => SetValue(ref spectrumCondition, value); }

        /// <summary>
        /// Null leaves IngredientOid unchanged because the key is non-nullable.
        /// SetSpectrumCondition treats SpectrumConditionsOid the same way.
        /// </summary>
        public void SetIngredient(Ingredient newIngredient)
        {
            Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
        }

        public void SetSpectrumCondition(SpectrumCondition newSpectrumCondition)
        {
            SpectrumCondition = newSpectrumCondition;

            if (newSpectrumCondition != null)
            {
                SpectrumConditionsOid = newSpectrumCondition.Oid;
            }
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            // Only the reference is cleared. SpectrumConditionsOid keeps its value, so the copy
            // still names the same spectrum condition by key, and the Ingredient reference is left
            // untouched.
            SpectrumCondition = null;
        }

        public void UncoupleItemsForExport()
        {
        }
    }
}
