/*
 * Wraps the ordered Value elements of one spectrum; a position in the array is the position in the
 * file.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A spectrum: its values in file order.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Spectrum {
        /// <summary>
        /// IsNullable=true: a null entry is written as an xsi:nil Value element, so gaps keep their
        /// place instead of shifting later values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Value", IsNullable=true)]
        public Value[] Value { get; set; }
    }
}
