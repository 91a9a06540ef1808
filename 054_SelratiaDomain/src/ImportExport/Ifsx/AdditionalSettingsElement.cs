namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One additional setting of an .ifsx element; its content is not read by the import.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class AdditionalSettingsElement {
    }
}
