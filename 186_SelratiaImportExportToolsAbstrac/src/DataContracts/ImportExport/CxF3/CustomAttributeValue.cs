using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A labelled numeric attribute of an object, e.g. the substrate's Absorbency.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class CustomAttributeValue
    {
        private string labelField;
        private string unitsField;
        private double valueField;

        [XmlAttribute]
        public string Label
        {
            get { return labelField; }
            set { labelField = value; }
        }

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
