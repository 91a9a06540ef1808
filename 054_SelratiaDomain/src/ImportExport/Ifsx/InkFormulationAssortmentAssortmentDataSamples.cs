/*
 * Maps the Samples element of an assortment's data. Unlike the document-level element types, it
 * carries no XmlRoot attribute and holds only the calibration sample list.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// The samples of an assortment: its calibration samples.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class InkFormulationAssortmentAssortmentDataSamples {
        /// <summary>
        /// Calibration samples sit inside a CalibSamples wrapper, one CalibSample element per
        /// entry; null entries are left out on writing.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CalibSample", typeof(InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample[] CalibSamples { get; set; }
    }
}
