/*
 * Describes one measurement with plain string properties: the instrument identity, its measuring
 * settings and the resulting spectra. XmlSerializer maps each property to an element of the same
 * name. No value is parsed or checked here, so geometry, gloss and filter codes keep whatever text
 * the file holds.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One measurement of an .ifsx document: header, instrument, measuring condition and spectra.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MeasurementValue {
        /// <summary>
        /// Header elements repeat directly under the measurement, without a wrapper, as in
        /// Colorant.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header { get; set; }

        /// <summary>
        /// Instrument type and serial number stay plain text here and are not mapped to any
        /// instrument enum.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InstrumentType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SerialNumber { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Geometry { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gloss { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PhysicalFilter { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SurfaceType { get; set; }

        /// <summary>
        /// A measurement may hold several Spectrum elements, kept in file order as repeated
        /// children without a wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Spectrum")]
        public Spectrum[] Spectrum { get; set; }
    }
}
