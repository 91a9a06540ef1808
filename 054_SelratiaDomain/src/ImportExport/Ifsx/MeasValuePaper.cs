/*
 * Groups the measurement values taken on paper so that they can be nested, as in Second, inside
 * other elements.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// Paper measurement: its measurement values.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MeasValuePaper {
        /// <summary>
        /// Each MeasurementValue child becomes one array entry, with no wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MeasurementValue")]
        public MeasurementValue[] MeasurementValue { get; set; }
    }
}
