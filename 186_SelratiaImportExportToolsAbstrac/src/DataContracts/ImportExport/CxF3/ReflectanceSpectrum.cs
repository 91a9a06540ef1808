using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A CxF3 ReflectanceSpectrum colour value: the spectral values as separated text, starting at
    /// StartWL, measured under the referenced colour specification.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class ReflectanceSpectrum
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ColorSpecification { get; set; }

        [XmlAttribute]
        public short StartWL { get; set; }

        [XmlIgnore]
        public bool StartWLSpecified { get; set; }

        [XmlAttribute]
        public string MeasureDate { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
