namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// First (over white) measurement holder: as paper measurement or as a plain measurement value.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class First {
        [System.Xml.Serialization.XmlElementAttribute("MeasValuePaper")]
        public MeasValuePaper[] MeasValuePaper { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("MeasurementValue")]
        public MeasurementValue[] MeasurementValue { get; set; }
    }
}
