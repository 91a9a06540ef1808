/*
 * Holds the filter settings that are stored with a sample's SampleFacts plot configuration, with
 * short stored aliases, and turns them into a domain filter condition on demand. Callers read or
 * write the plain properties, then call GetFactsFilterCondition to get the object that applies
 * them.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Abstractions; 
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob
{
    /// <summary>
    /// Used as container on how to display the spectral data with filter settings when SampleFacts plot is used.
    /// Will be specified in the sample specific plot configuration 
    /// </summary>
    public class SampleFactsConditionFilter
    {
        /// <summary>
        /// Starts every setting at its wildcard, undefined or unknown value, with an empty aperture
        /// and no serial number.
        /// </summary>
        public SampleFactsConditionFilter()
        {
            SpecularGeometry = SpecularGeometryTypeEnum.Wildcard;
            FilterType = FilterTypeCombinedEnum.Undefined;
            Aperture =  "";
            // The instrument is kept as its string id rather than as the type object, taken here
            // from the wildcard instrument.
            InstrumentId = InstrumentType.Wildcard.InstrumentId;
            InstrumentSerialnumber = null;
            BandpassCorrectedState = BandpassCorrectedState.Unknown;
        }

        [ModelProperty(PropertyAlias = "SpGe")]
        public SpecularGeometryTypeEnum SpecularGeometry { get; set; }
        [ModelProperty(PropertyAlias = "FiTy")]
        public FilterTypeCombinedEnum FilterType { get; set; }
        [ModelProperty(PropertyAlias = "Ap")]
        public string Aperture { get; set; }
        [ModelProperty(PropertyAlias = "In")]
        public string InstrumentId { get; set; }
        [ModelProperty(PropertyAlias = "Se")]
        public string InstrumentSerialnumber { get; set; }
        [ModelProperty(PropertyAlias = "BaPa")]
        public BandpassCorrectedState BandpassCorrectedState { get; set; }

        /// <summary>
        /// Resolves the stored enums and the instrument id into their type objects through the
        /// FromEnumOrDefault and FromIdOrDefault helpers. Aperture, serial number and bandpass
        /// state pass through unchanged. A new condition is built on every call, so later property
        /// changes do not reach a condition that was returned earlier.
        /// </summary>
        public IFactsFilterCondition GetFactsFilterCondition()
        {
            return new FactsFilterCondition(SpecularGeometryType.FromEnumOrDefault(this.SpecularGeometry), FilterTypeCombined.FromEnumOrDefault(this.FilterType), this.Aperture, InstrumentType.FromIdOrDefault(this.InstrumentId), this.InstrumentSerialnumber, this.BandpassCorrectedState);
        }
    }
}
