using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// One measurement set of a spot ink characterisation: the tint measurements over one background.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation")]
    public class MeasurementSet
    {
        [XmlElement("Measurement")]
        public Measurement[] Measurement { get; set; }

        [XmlAttribute]
        public BackgroundType Background { get; set; }
    }
}
