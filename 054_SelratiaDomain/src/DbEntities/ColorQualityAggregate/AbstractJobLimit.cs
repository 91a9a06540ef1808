/*
 * Models one color-quality job limit: an upper limit plus an optional list of lower thresholds,
 * where each band carries an index and a scoring parameter. Values are added through
 * AddAdditionalLimitValue, which keeps the thresholds non-increasing. EvaluateAll walks the same
 * list to place a measured value in a band for both Evaluate and EvaluateScoring. The two border
 * methods answer the reverse question: which threshold bounds the band with a given index. Every
 * property writes through ModelBase setters, and the limit shares its Oid with its optional
 * CustomAttribute, which follows it on new-GUID creation and deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public abstract class AbstractJobLimit : ModelBase, ICloneableDetailEntity, IJobLimit, IDeletable
    {
        private Guid attributeTypeOid;
        private CustomAttribute customAttribute;


        /// <summary>
        /// New limits start active.
        /// </summary>
        private bool active = true;

        // measurement limits

        private double upperLimitValue;
        /// <summary>
        /// Index and scoring parameter for values strictly greater than UpperLimitValue. The Below
        /// pair covers values from UpperLimitValue down to the first additional threshold, or all
        /// lower values when there are no thresholds.
        /// </summary>
        private int aboveUpperLimitIndex;
        private int belowUpperLimitIndex;
        private double aboveUpperLimitScoringParameter;
        private double belowUpperLimitScoringParameter;
        /// <summary>
        /// Further thresholds below UpperLimitValue, expected in non-increasing order; each entry's
        /// Index and ScoringParameter apply to values at or below its Value and above the next
        /// entry's Value.
        /// </summary>
        private ManualTrackingCollection<JobLimitValue> additionalLimitValues = new ManualTrackingCollection<JobLimitValue>();
        private string additionalLimitValuesBlob;
        private bool isAbsolute;

        private JobLimitExtension limitExtension;
        private string limitExtensionBlob;

        private int? sortingOrder;

        protected AbstractJobLimit()
        {
        }

        /// <summary>
        /// Subclasses implement this and can use CreateNewGuidsBase for the shared Oid and
        /// CustomAttribute handling.
        /// </summary>
        public abstract void CreateNewGuids(bool setTrackingStateAdded);
        /// <summary>
        /// Owning ColorQuality used by GetParameters to reach the attribute settings; when it is
        /// null, GetParameters returns null.
        /// </summary>
        protected abstract ColorQuality GetColorQuality();

        [ModelProperty(PropertyAlias = "AtId")]
        public Guid AttributeTypeOid
        {
            get => this.attributeTypeOid;
            set => this.SetValuePersistent(ref this.attributeTypeOid, value);
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "AtTy")]
        public AttributeType AttributeType => AttributeType.GetAttributeType(this.attributeTypeOid);

        ICustomAttribute IJobLimit.CustomAttribute => this.CustomAttribute;

        [ModelProperty(PropertyAlias = "CuAt")]
        public CustomAttribute CustomAttribute
        {
            get => this.customAttribute;
            set => this.SetValuePersistent<CustomAttribute>(ref this.customAttribute, value);
        }

        [ModelProperty(PropertyAlias = "Ac")]
        public bool Active
        {
            get => this.active;
            set => this.SetValuePersistent(ref this.active, value);
        }

        [ModelProperty(PropertyAlias = "UpLi")]
        public double UpperLimitValue
        {
            get => this.upperLimitValue;
            set => this.SetValuePersistent(ref this.upperLimitValue, value);
        }

        [ModelProperty(PropertyAlias = "AbUpLiIn")]
        public int AboveUpperLimitIndex
        {
            get => this.aboveUpperLimitIndex;
            set => this.SetValuePersistent(ref this.aboveUpperLimitIndex, value);
        }

        [ModelProperty(PropertyAlias = "BeUpLiIn")]
        public int BelowUpperLimitIndex
        {
            get => this.belowUpperLimitIndex;
            set => this.SetValuePersistent(ref this.belowUpperLimitIndex, value);
        }

        [ModelProperty(PropertyAlias = "AbUpLiSc")]
        public double AboveUpperLimitScoringParameter
        {
            get => this.aboveUpperLimitScoringParameter;
            set => this.SetValuePersistent(ref this.aboveUpperLimitScoringParameter, value);
        }

        [ModelProperty(PropertyAlias = "BeUpLiSc")]
        public double BelowUpperLimitScoringParameter
        {
            get => this.belowUpperLimitScoringParameter;
            set => this.SetValuePersistent(ref this.belowUpperLimitScoringParameter, value);
        }

        [DeblobbedEntity(PropertyAlias = "ALV")]
        public ManualTrackingCollection<JobLimitValue> AdditionalLimitValues
        {
            get => this.additionalLimitValues;
            set => this.SetValuePersistent(ref this.additionalLimitValues, value);
        }

        public IEnumerable<IJobLimitValue> GetAdditionalLimitValues()
        {
            return this.AdditionalLimitValues;
        }

        [BlobbedEntity(PropertyAlias = "ALVB")]
        public string AdditionalLimitValuesBlob
        {
            get => this.additionalLimitValuesBlob;
            set => this.SetValuePersistent(ref this.additionalLimitValuesBlob, value);
        }

        [ModelProperty(PropertyAlias = "IsAb")]
        public bool IsAbsolute
        {
            get => this.isAbsolute;
            set => this.SetValuePersistent<bool>(ref this.isAbsolute, value);
        }
        
        [DeblobbedEntity(PropertyAlias = "LiEx")]
        public JobLimitExtension LimitExtension
        {
            get => this.limitExtension;
            set => this.SetValue(ref this.limitExtension, value);
        }

        [BlobbedEntity(PropertyAlias = "LiExBl")]
        public string LimitExtensionBlob
        {
            get => this.limitExtensionBlob;
            set => this.SetValuePersistent(ref this.limitExtensionBlob, value);
        }

        [ModelProperty(PropertyAlias = "LiSort")]
        public int? SortingOrder
        {
            get => this.sortingOrder;
            set => this.SetValuePersistent(ref this.sortingOrder, value);
        }
        
        /// <summary>
        /// Keeps the thresholds non-increasing: the first value may not exceed UpperLimitValue, and
        /// later ones may not exceed the current last entry; equal values pass. With
        /// UpperLimitValue 5, adding 3 succeeds and then adding 4 throws.
        /// </summary>
        public void AddAdditionalLimitValue(JobLimitValue addMeasurementLimitValue)
        {
            if (this.additionalLimitValues.Count == 0)
            {
                if (addMeasurementLimitValue.Value > this.UpperLimitValue)
                    throw new InvalidOperationException("Limit value must be lower than UpperLimitValue");
            }
            else if (addMeasurementLimitValue.Value > this.additionalLimitValues.Last().Value)
                throw new InvalidOperationException("Limit value must be lower than current last item in AdditionalLimitValues.");

            this.AdditionalLimitValues.Add(addMeasurementLimitValue);
        }

        public void AddAdditionalLimitValue(IJobLimitValue addMeasurementLimitValue)
        {
            throw new NotImplementedException();
        }

        public void EvaluateScoring(double value, out double? scoringParameter)
        {
            EvaluateAll(value, out _, out scoringParameter);
        }

        public void Evaluate(double value, out int? index)
        {
            EvaluateAll(value, out index, out _);
        }
        
        /// <summary>
        /// Places value in a band. Example with UpperLimitValue 5 and additional values 3 then 1: 6
        /// gives the above-upper pair, 5 and 4 give the below-upper pair, 2 gives the pair of entry
        /// 3, and 0.5 gives the pair of entry 1.
        /// </summary>
        private void EvaluateAll(double value, out int? index, out double? scoringParameter)
        {
            // NaN compares false with everything, so it is caught first and yields neither an
            // index nor a score.
            if (double.IsNaN(value))
            {
                index = null;
                scoringParameter = null;
                return;
            }

            // Strictly greater, so a value equal to UpperLimitValue falls into the lower bands.
            if (value > this.UpperLimitValue)
            {
                SetUpperValues(out index, out scoringParameter);
                return;
            }
            
            if (this.AdditionalLimitValues == null || additionalLimitValues.Count == 0)
            {
                SetLowerValues(out index, out scoringParameter);
                return;
            }

            JobLimitValue lastLimitValue = null;
            for (int i = 0; i < this.additionalLimitValues.Count; i++)
            {
                var limitValue = this.additionalLimitValues[i];
                // A value above the first threshold sits between it and UpperLimitValue, which is
                // the below-upper band.
                if (lastLimitValue == null)
                {
                    // first level
                    if (value > limitValue.Value)
                    {
                        SetLowerValues(out index, out scoringParameter);
                        return;
                    }
                }
                else if (value <= lastLimitValue.Value && value > limitValue.Value)
                {
                    SetStepValue(lastLimitValue, out index, out scoringParameter);
                    return;
                }

                // Reaching the last entry without a match means the value is at or below it, so
                // the last entry's pair applies; this return ends the loop on its final pass.
                if (i + 1 == this.additionalLimitValues.Count)
                {
                    SetStepValue(limitValue, out index, out scoringParameter);
                    return;
                }

                lastLimitValue = limitValue;
            }

            throw new Exception(
                "Could not evaluate limit. Most likely there is an issue with the order of the " +
                "additionalLimitValues. Values must be decreasing.");
        }

        private void SetUpperValues(out int? index, out double? scoringParameter)
        {
            index = this.AboveUpperLimitIndex;
            scoringParameter = this.AboveUpperLimitScoringParameter;
        }

        private void SetLowerValues(out int? index, out double? scoringParameter)
        {
            index = this.BelowUpperLimitIndex;
            scoringParameter = this.BelowUpperLimitScoringParameter;
        }

        private void SetStepValue(JobLimitValue step, out int? index, out double? scoringParameter)
        {
            index = step.Index;
            scoringParameter = step.ScoringParameter;
        }

        /// <summary>
        /// The attribute takes this limit's Oid, so the limit and its attribute share one identity;
        /// passing null just clears the reference.
        /// </summary>
        public void SetCustomAttribute(CustomAttribute newCustomAttribute)
        {
            if (newCustomAttribute != null)
                newCustomAttribute.Oid = this.Oid;
            this.CustomAttribute = newCustomAttribute;
        }

        /// <summary>
        /// Marks the attached CustomAttribute as deleted as well, so both carry the Deleted state.
        /// </summary>
        public virtual void SetTrackingStateToDeleted()
        {
            this.TrackingState = TrackingState.Deleted;
            this.CustomAttribute?.SetTrackingStateToDeleted();
        }

        /// <summary>
        /// Returns UpperLimitValue first, then the additional values in stored order; when the list
        /// was built through AddAdditionalLimitValue, it is non-increasing.
        /// </summary>
        public List<double> GetAllLimitValues()
        {
            var values = new List<double>();
            values.Add(this.UpperLimitValue);

            var additionalValues = this.GetAdditionalLimitValues();
            foreach (IJobLimitValue measurementLimitValue in additionalValues)
            {
                values.Add(measurementLimitValue.Value);
            }

            return values;
        }

        /// <summary>
        /// The new Oid is assigned before the CustomAttribute call because the attribute receives
        /// this Oid and must keep matching the limit's identity.
        /// </summary>
        protected void CreateNewGuidsBase(bool setTrackingStateAdded)
        {
            this.Oid = SequentialGuidCreator.NewGuid();
            this.CustomAttribute?.CreateNewGuids(this.Oid, setTrackingStateAdded);
            if (setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;
        }

        public void UncoupleItemsForExport()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// AddAdditionalLimitValue changes the collection without going through the
        /// AdditionalLimitValues setter, so this raises the property change for it explicitly.
        /// </summary>
        public void NotifyAdditionalLimitValuesChanged()
        {
            this.OnPropertyChanged(nameof(this.AdditionalLimitValues));
        }

        /// <summary>
        /// Looks up the job attribute configuration for AttributeTypeOid in the owning
        /// ColorQuality's settings; returns null when there is no ColorQuality or no configuration.
        /// </summary>
        public IAttributeParameters? GetParameters()
        {
            var colorQuality = this.GetColorQuality();

            var configuration = colorQuality?.Settings.JobAttributeSettings.GetConfiguration(this.AttributeTypeOid);
            return configuration?.Parameters;
        }

        /// <summary>
        /// Returns the value on the limit scatterplot of the y axis compared to the x axis specified in the given index
        /// for the upper border (index last to first).
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetUpperBorderLimitValue(int index)
        {
            // Searches entries from last to first for the step where the index changes to the
            // requested one. It then checks the step from BelowUpperLimitIndex to the first entry,
            // and finally the step from AboveUpperLimitIndex to BelowUpperLimitIndex. Example:
            // Above 4, Below 3, entries 3.0 with index 2 and 1.0 with index 1; index 1 gives 1.0,
            // index 2 gives 3.0, index 3 gives UpperLimitValue and index 4 gives NaN.
            if (AdditionalLimitValues != null && this.AdditionalLimitValues.Count > 0)
            {
                // Starts at the second-to-last entry because each pass compares an entry with the
                // one after it; with a single entry this is -1 and the loop is skipped.
                var lengthWithoutFirst = this.AdditionalLimitValues.Count-2;
                for (var i = lengthWithoutFirst; i >= 0; i--)
                {
                    if (AdditionalLimitValues[i].Index > index && AdditionalLimitValues[i+1].Index == index)
                    {
                        return AdditionalLimitValues[i+1].Value;
                    }
                }
                if (this.BelowUpperLimitIndex > index && AdditionalLimitValues[0].Index == index)
                {
                    return AdditionalLimitValues[0].Value;
                }

            }

            if (AboveUpperLimitIndex > index && BelowUpperLimitIndex == index)
                return UpperLimitValue;  

            return double.NaN;
        }

        /// <summary>
        /// Returns the value on the limit scatterplot of the y axis compared to the x axis specified in the given index
        /// for the lower border (index first to last).
        /// </summary>
        /// <param name="index"></param>
        /// <returns>Limit value or double.NaN when not valid.</returns>
        public double GetLowerBorderLimitValue(int index)
        {
            // Mirrors the upper-border search for indexes that rise as values fall. Example: Above
            // 0, Below 1, entries 3.0 with index 2 and 1.0 with index 3; index 0 gives
            // UpperLimitValue, index 1 gives 3.0, index 2 gives 1.0 and index 3 gives NaN.
            if (AboveUpperLimitIndex == index && BelowUpperLimitIndex > index)
            {
                return UpperLimitValue;
            }

            if (AdditionalLimitValues != null && this.AdditionalLimitValues.Count > 0)
            {
                if (BelowUpperLimitIndex == index && AdditionalLimitValues[0].Index > index)
                {
                    return AdditionalLimitValues[0].Value;
                }
                for (int i = 1; i < this.AdditionalLimitValues.Count; i++)
                {
                    if (AdditionalLimitValues[i-1].Index == index && AdditionalLimitValues[i].Index > index)
                    {
                        return AdditionalLimitValues[i].Value;
                    }
                }
            }

            return double.NaN;
        }

        public override string ToString()
        {
            // Any exception while resolving the attribute type falls back to the base text. The
            // 00.00 format pads to two integer digits, so 5.5 prints as 05.50.
            try
            {
                return AttributeType == null
                    ? base.ToString()
                    : $"{this.AttributeType} ({this.UpperLimitValue:00.00})";
            }
            catch (Exception)
            {
                return base.ToString();
            }
        }
    }
}
