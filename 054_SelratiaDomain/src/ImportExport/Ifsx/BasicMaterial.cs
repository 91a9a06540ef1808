namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A basic material of a print application; its content is not read by the import.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class BasicMaterial {
    }
}
