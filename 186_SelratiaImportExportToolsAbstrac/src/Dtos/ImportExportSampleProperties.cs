/*
 * Holds a sample's id, name, type, memo, and creation and modification dates. XmlLocalization
 * names are attached to the record and to most of its properties.
 */
using Selratia.ImportExportTools.Abstractions.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    [XmlLocalization(Name = "SamplePropertiesOrder_LocalizedTitle")]
    public record ImportExportSampleProperties(
        string SampleId,
        string? Name,
        [property: XmlLocalization(Name = "SamplePropertiesOrder_Type")]
        ImportExportSampleType SampleType,
        [property: XmlLocalization(Name = "SamplePropertiesOrder_ExternalId")]
        string? Memo,
        [property: XmlLocalization(Name = "SamplesExport_Creation")]
        DateTime CreationDate,
        [property: XmlLocalization(Name = "SamplesExport_Modify")]
        DateTime ModificationDate
        )
    {
        /// <summary>
        /// Name is redeclared with a public setter and its own XmlLocalization attribute, so it can
        /// be changed after construction; the other positional properties stay init-only.
        /// </summary>
        [XmlLocalization(Name = "SampleSample_Name")]
        public string? Name { get; set; } = Name;
    }
}
