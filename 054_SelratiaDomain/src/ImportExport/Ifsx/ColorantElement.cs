namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A colorant element of an .ifsx document; its content is not read by the import.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ColorantElement {
    }
}
