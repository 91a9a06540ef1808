namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One colorant set (assortment) of an .ifsx document: its header and its assortment data.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class InkFormulationAssortment {
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("AssortmentData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentData[] AssortmentData { get; set; }
    }
}
