using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class Colorant
    {
        private string partNumberField;
        private double? densityField;
        private bool densityFieldSpecified;
        private double valueField;
        private string nameField;
        private string idField;

        public string PartNumber
        {
            get { return partNumberField; }
            set { partNumberField = value; }
        }

        [XmlElement(IsNullable = true)]
        public double? Density
        {
            get { return densityField; }
            set { densityField = value; }
        }

        [XmlIgnore]
        public bool DensitySpecified
        {
            get { return densityFieldSpecified; }
            set { densityFieldSpecified = value; }
        }

        public double Value
        {
            get { return valueField; }
            set { valueField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string ID
        {
            get { return idField; }
            set { idField = value; }
        }
    }
}
