using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// The object's length in the given units.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class Length
    {
        private string unitsField;
        private double valueField;

        [XmlAttribute]
        public string Units
        {
            get { return unitsField; }
            set { unitsField = value; }
        }

        [XmlText]
        public double Value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}
