namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One spectral value, held as the text content of its element.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Value {
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value1 { get; set; }
    }
}
