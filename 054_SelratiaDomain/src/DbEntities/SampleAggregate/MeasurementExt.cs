/*
 * Stores optional per-measurement readings (graininess, gloss, brilliance index, plus sparkle
 * grade, area and intensity, glint and other values taken at several angles) as an extension
 * entity attached one-to-one to a Measurement. Each numeric property follows one pattern: a
 * nullable backing field, a short persisted alias, a getter that passes the field through
 * GetSqlCompatibleValue, and a setter that goes through SetValuePersistent. The entity has no key
 * of its own: SetMeasurement and CreateNewGuids both copy the owning measurement's Oid into this
 * entity's Oid. UncoupleItemsForExport drops the back-link but keeps that key.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Framework;
namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class MeasurementExt : ModelBase
    {
        /// <summary>
        /// Callers read the backing field after it passes through GetSqlCompatibleValue, not the
        /// raw field. Every numeric property below repeats this getter and setter shape and differs
        /// only in its field and alias.
        /// </summary>
        private double? graininess;
        [ModelProperty(PropertyAlias = "Gr")]
        public double? Graininess { get => graininess.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref graininess, value); }

        /// <summary>
        /// This property and DiffuseCoarseness, Flop and the BY- and Gl-aliased angle values carry
        /// an Obsolete attribute whose message says they must never be shown to the user, so any
        /// code that displays model values needs to leave them out.
        /// </summary>
        private double? coarseness;
        [ModelProperty(PropertyAlias = "Co")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? Coarseness { get => coarseness.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref coarseness, value); }

        private double? diffuseCoarseness;
        [ModelProperty(PropertyAlias = "DiCo")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? DiffuseCoarseness { get => diffuseCoarseness.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref diffuseCoarseness, value); }

        private double? flop;
        [ModelProperty(PropertyAlias = "Fl")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? Flop { get => flop.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref flop, value); }

        /// <summary>
        /// Sparkle values come in triples for the suffixes 15, 45 and 75, and each alias repeats
        /// the suffix; for example, SparkleGrade45 is stored under "SpGr45".
        /// </summary>
        private double? sparkleGrade15;
        [ModelProperty(PropertyAlias = "SpGr15")]
        public double? SparkleGrade15 { get => sparkleGrade15.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleGrade15, value); }

        private double? sparkleGrade45;
        [ModelProperty(PropertyAlias = "SpGr45")]
        public double? SparkleGrade45 { get => sparkleGrade45.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleGrade45, value); }

        private double? sparkleGrade75;
        [ModelProperty(PropertyAlias = "SpGr75")]
        public double? SparkleGrade75 { get => sparkleGrade75.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleGrade75, value); }

        private double? sparkleArea15;
        [ModelProperty(PropertyAlias = "SpAr15")]
        public double? SparkleArea15 { get => sparkleArea15.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleArea15, value); }

        private double? sparkleArea45;
        [ModelProperty(PropertyAlias = "SpAr45")]
        public double? SparkleArea45 { get => sparkleArea45.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleArea45, value); }

        private double? sparkleArea75;
        [ModelProperty(PropertyAlias = "SpAr75")]
        public double? SparkleArea75 { get => sparkleArea75.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleArea75, value); }

        private double? sparkleInt15;
        [ModelProperty(PropertyAlias = "SpIn15")]
        public double? SparkleInt15 { get => sparkleInt15.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleInt15, value); }

        private double? sparkleInt45;
        [ModelProperty(PropertyAlias = "SpIn45")]
        public double? SparkleInt45 { get => sparkleInt45.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleInt45, value); }

        private double? sparkleInt75;
        [ModelProperty(PropertyAlias = "SpIn75")]
        public double? SparkleInt75 { get => sparkleInt75.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref sparkleInt75, value); }

        /// <summary>
        /// These three properties reuse the 15/45/75 suffixes, but their aliases start with "BY"
        /// rather than repeating the property name.
        /// </summary>
        private double? lorveNex15;
        [ModelProperty(PropertyAlias = "BY15")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? LORVENEX15 { get => lorveNex15.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref lorveNex15, value); }

        private double? lorveNex45;
        [ModelProperty(PropertyAlias = "BY45")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? LORVENEX45 { get => lorveNex45.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref lorveNex45, value); }

        private double? lorveNex75;
        [ModelProperty(PropertyAlias = "BY75")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? LORVENEX75 { get => lorveNex75.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref lorveNex75, value); }

        /// <summary>
        /// Glint uses the suffixes 25, 45 and 75 rather than 15. Its aliases "Gl25", "Gl45" and
        /// "Gl75" all begin with Gloss's alias "Gl" but are different strings.
        /// </summary>
        private double? glint25;
        [ModelProperty(PropertyAlias = "Gl25")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? Glint25 { get => glint25.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref glint25, value); }

        private double? glint45;
        [ModelProperty(PropertyAlias = "Gl45")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? Glint45 { get => glint45.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref glint45, value); }

        private double? glint75;
        [ModelProperty(PropertyAlias = "Gl75")]
        [Obsolete("IMPORTANT: This value is a LORVENEX-customer-specific extension and may never be shown to the user!")]
        public double? Glint75 { get => glint75.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref glint75, value); }

        private double? gloss;
        [ModelProperty(PropertyAlias = "Gl")]
        public double? Gloss { get => gloss.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref gloss, value); }

        private double? brillianceIndex;
        [ModelProperty(PropertyAlias = "BI")] 
        public double? BrillianceIndex { get => brillianceIndex.GetSqlCompatibleValue(); set => this.SetValuePersistent(ref brillianceIndex, value); }

        /// <summary>
        /// The backing field for the Measurement back-reference is named sampleSpectrum. Unlike the
        /// numeric values, it is assigned through SetValue, not SetValuePersistent.
        /// </summary>
        private Measurement sampleSpectrum;
        [ReverseNavigationProperty(PropertyAlias = "Me")]
        public virtual Measurement Measurement 
        { 
            get => sampleSpectrum; 
            set => this.SetValue(ref this.sampleSpectrum, value); 
        }

        /// <summary>
        /// Links this extension to its measurement and adopts that measurement's Oid as its own
        /// key, so the two records share one identifier.
        /// </summary>
        public void SetMeasurement(Measurement newMeasurement) 
        {
            Measurement = newMeasurement;
            // The navigation property is assigned before this check. Passing null therefore first
            // clears the link, then throws, and leaves Oid unchanged. The message names deletion
            // as the way to detach an extension.
            if (newMeasurement == null)
            {
                throw new Exception("You many not set the Measurement of the MeasurementExt to be null. The OID of the MeasurementExt is the primary key of MeasurementExt. You have to set it to 'delete'.");
            }

            // For example, linking to a measurement whose Oid is X makes this entity's Oid X as
            // well.
            Oid = newMeasurement.Oid;
        }

        /// <summary>
        /// No Guid is generated here. The caller passes in the owning measurement's Oid, which
        /// keeps this entity's key equal to that measurement's key.
        /// </summary>
        public void CreateNewGuids(Guid measurementOid, bool setTrackingStateAdded)
        {
            this.Oid = measurementOid;

            // When the flag is false, TrackingState keeps whatever value it already had.
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        /// <summary>
        /// Detaching clears the link back to the Measurement; the Oid is kept.
        /// </summary>
        public void UncoupleItemsForExport() 
        {
            // Oid is not touched, so the key taken from the former measurement stays. A later
            // SetMeasurement call would relink the entity and assign Oid again.
            Measurement = null;
        }

    }
}
