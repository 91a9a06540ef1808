namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// Plain paper measurements of a substrate: over white (First) and over black (Second).
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class SubstratePlainPaper {
        [System.Xml.Serialization.XmlElementAttribute("First")]
        public First[] First { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Second")]
        public Second[] Second { get; set; }
    }
}
