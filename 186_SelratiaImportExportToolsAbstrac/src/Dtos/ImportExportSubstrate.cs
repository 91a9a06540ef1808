/*
 * Describes a substrate sample: the base properties and measurements plus an optional technology,
 * with XmlLocalization names on the record and on that property.
 */
using Selratia.ImportExportTools.Abstractions.Xml;
using System.Xml.Serialization;



namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    [XmlLocalization(Name = "SamplesExport_SubstFormat")]
    public record ImportExportSubstrate(
        ImportExportSampleProperties Properties,
        IReadOnlyCollection<ImportExportMeasurement> Measurements,
        [property:XmlLocalization(Name = "SampleType")]
        ImportExportSampleTechnology? SampleTechnology)
        : ImportExportAbstractSample(Properties, Measurements)
    {
        /// <summary>
        /// Returns a shallow copy typed as the base, so a caller holding the base type gets a clone
        /// of the right concrete record.
        /// </summary>
        public override ImportExportAbstractSample CloneBase() => this with { };
    }
}
