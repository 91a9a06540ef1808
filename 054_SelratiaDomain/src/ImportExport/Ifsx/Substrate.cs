namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A substrate of an .ifsx document: header and the measurements of the plain paper.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Substrate {
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("PlainPaper", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubstratePlainPaper[] PlainPaper { get; set; }
    }
}
