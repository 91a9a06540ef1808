using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A CIELab colour value (cc:ColorCIELab) of an Object's ColorValues, tied to its colour
    /// specification by id.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class ColorCIELab
    {
        public double L { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute(DataType = "NCName")]
        public string ColorSpecification { get; set; }
    }
}
