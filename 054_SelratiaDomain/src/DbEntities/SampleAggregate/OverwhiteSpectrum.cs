/*
 * A Spectrum subtype paired with an optional OverblackSpectrum and linked back to a Measurement.
 * Condition setting, CreateNewGuids and export uncoupling are applied to this spectrum first and
 * then forwarded to the overblack partner when one is set, so the pair is handled through the
 * overwhite side. MeasurementOid is a persisted copy of the measurement's key, kept apart from the
 * navigation reference.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class OverwhiteSpectrum : Spectrum
    {
        private Guid measurementOid;
        [ModelProperty(PropertyAlias = "MeOi")]
        public Guid MeasurementOid { get => measurementOid; set => this.SetValuePersistent(ref measurementOid, value); }

        private OverblackSpectrum overblackSpectrum;
        [ModelProperty(PropertyAlias = "OvSp")]
        public virtual OverblackSpectrum OverblackSpectrum { get => overblackSpectrum; set => this.SetValue(ref this.overblackSpectrum, value); }

        private Measurement measurement;
        [ReverseNavigationProperty(PropertyAlias = "Me")]
        public virtual Measurement Measurement { get => measurement; set => this.SetValue(ref this.measurement, value); }


        public void SetOverblackSpectrum(OverblackSpectrum newOverblackSpectrum) 
        {
            this.OverblackSpectrum = newOverblackSpectrum;
        }

        public void SetSpectrumConditionForOverwhiteAndOverblack(SpectrumCondition newSpectrumCondition)
        {
            this.SetSpectrumCondition(newSpectrumCondition);
            // When no overblack spectrum is attached, the null-conditional call skips it and only
            // this spectrum receives the condition.
            this.OverblackSpectrum?.SetSpectrumCondition(newSpectrumCondition);
        }

        public void SetMeasurement(Measurement newMeasurement) 
        {
            Measurement = newMeasurement; 
            // A null measurement clears the link but leaves MeasurementOid at its previous value.
            if (newMeasurement != null) 
            {
                this.MeasurementOid = newMeasurement.Oid;
            }
        }

        public override void CreateNewGuids(bool setTrackingStateAdded) 
        {
            base.CreateNewGuids(setTrackingStateAdded);
            // The base call runs first for this spectrum. The paired overblack spectrum then gets
            // the same flag, so both halves are treated alike.
            OverblackSpectrum?.CreateNewGuids(setTrackingStateAdded);
        }

        public override void UncoupleItemsForExport() 
        {
            base.UncoupleItemsForExport();
            OverblackSpectrum?.UncoupleItemsForExport();
        }
    }
}
