/*
 * XmlSerializer fills these properties from the child elements of a colorant and writes them back
 * the same way. Every scalar, including weight, price, dye strength and the leftover flag, is held
 * as a string. Parsing and culture handling are therefore left to whoever reads the properties,
 * and no validation happens on load.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A colorant of an assortment; numbers are kept as the invariant text of the file.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Colorant {
        /// <summary>
        /// Repeated Header child elements sit directly under the colorant with no wrapper element,
        /// one array entry each.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Header")]
        public Header[] Header { get; set; }

        /// <summary>
        /// Unqualified form: the element is read and written without a namespace prefix.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IDNumber { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpecificWeight { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RelativeDyeStrength { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsLeftover { get; set; }

        /// <summary>
        /// The entries sit inside a ViscosityParameters wrapper element, each as a
        /// ViscosityParameter child; IsNullable=false means a null entry is left out instead of
        /// being written as an xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ViscosityParameter", typeof(ColorantViscosityParametersViscosityParameter), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ColorantViscosityParametersViscosityParameter[] ViscosityParameters { get; set; }
    }
}
