using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// The CxF3 SpotInkCharacterisation custom resource: a spot ink and the measurement sets of its
    /// tints over the backgrounds.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation", IsNullable = false)]
    public class SpotInkCharacterisation
    {
        [XmlElement("MeasurementSet")]
        public MeasurementSet[] MeasurementSet { get; set; }

        [XmlAttribute]
        public string SpotInkName { get; set; }

        [XmlAttribute]
        public string InventoryID { get; set; }
    }
}
