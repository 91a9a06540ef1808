/*
 * Holds the user-editable attributes of a measurement and routes gloss through an optionally
 * attached job measurement. Until JobMeasurement is set, Gloss reads and writes only a local value
 * seeded by the constructor. Once a measurement is attached, reads prefer the gloss stored in its
 * data, and writes update both the local value and that data.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Tuples.Measurements
{
    public class MeasurementEditableAttributesModel
    {
        public MeasurementEditableAttributesModel(
            string name,
            bool mustHaveThickness,
            double? thickness,
            double? concentration,
            string memo,
            SeSampleKind? kubelkaMunkBoundaryCondition,
            List<ColorQualityJobMeasurementDomainCustomProperty> properties,
            double? gloss)
        {
            this.Name = name;
            this.MustHaveThickness = mustHaveThickness;
            this.Thickness = thickness;
            this.Concentration = concentration;
            this.Memo = memo;
            this.KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
            this.Properties = properties;
            this.manualGloss = gloss;
        }

        public string Name;

        public bool MustHaveThickness { get; }

        public double? Thickness;

        public double? Concentration;
        
        public string Memo;

        public SeSampleKind? KubelkaMunkBoundaryCondition;

        public readonly List<ColorQualityJobMeasurementDomainCustomProperty> Properties;

        private JobMeasurement jobMeasurement;

        /// <summary>
        /// Write-only: attaching a measurement switches Gloss from the local value to the
        /// measurement's data, so attach it before reading Gloss if the stored value should win.
        /// </summary>
        public JobMeasurement JobMeasurement { set => this.jobMeasurement = value; }

        private double? manualGloss;

        public double? Gloss
        {
            get
            {
                if (this.jobMeasurement == null)
                {
                    return this.manualGloss;
                }

                var measurementData = this.jobMeasurement.GetDataAs<AbstractJobMeasurementData>();

                var glossSingle = (measurementData as JobMeasurementDataSingle)?.Gloss;
                var glossSciSce = (measurementData as JobMeasurementDataSciSce)?.Gloss;

                // Stored gloss wins and the local value is only a fallback: data gloss 0.8 with
                // local 0.5 reads 0.8, while data gloss null, or a data type with no gloss, reads
                // 0.5.
                var gloss = glossSingle ?? glossSciSce ?? this.manualGloss;

                return gloss;
            }
            set
            {
                // The local value is updated first, so it stays a valid fallback even when the
                // measurement data type has no gloss to set.
                this.manualGloss = value;

                if (this.jobMeasurement == null)
                {
                    return;
                }

                var measurementData = this.jobMeasurement.GetDataAs<AbstractJobMeasurementData>();

                if (measurementData is JobMeasurementDataSingle single)
                {
                    single.Gloss = value;

                    return;
                }

                if (measurementData is JobMeasurementDataSciSce sciSce)
                {
                    sciSce.Gloss = value;

                    return;
                }

                // just do nothing, because there is nothing to be set
            }
        }
    }

}
