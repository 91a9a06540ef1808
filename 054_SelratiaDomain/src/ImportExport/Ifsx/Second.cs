/*
 * Holds paper measurements for the second measuring pass; it is only a container and adds no data
 * of its own.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// Second (over black) measurement holder.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Second {
        /// <summary>
        /// Each MeasValuePaper child becomes one entry, with no wrapper element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MeasValuePaper")]
        public MeasValuePaper[] MeasValuePaper { get; set; }
    }
}
