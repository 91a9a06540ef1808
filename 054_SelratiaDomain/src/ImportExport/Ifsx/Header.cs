/*
 * Colorant and MeasurementValue share this header, each holding it as an array of repeated Header
 * elements; XmlSerializer maps its four unqualified child elements one to one onto strings.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// Name, info and creation date and time (as text) of an .ifsx element.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Header {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Info { get; set; }

        /// <summary>
        /// Date and Time stay as separate strings exactly as read, with no parsing or check, so any
        /// format in the file passes through unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Date { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Time { get; set; }
    }
}
