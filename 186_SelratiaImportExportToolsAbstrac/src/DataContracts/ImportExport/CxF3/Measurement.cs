using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// One tint of a spot ink measurement set: the referenced CxF3 object and its tint level in percent.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation")]
    public class Measurement
    {
        [XmlAttribute]
        public string ObjectRef { get; set; }

        [XmlAttribute]
        public double TintLevel { get; set; }
    }
}
