namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One colorant of a calibration sample recipe: the colorant (by its header name) and its concentration text.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Concentration { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header { get; set; }
    }
}
