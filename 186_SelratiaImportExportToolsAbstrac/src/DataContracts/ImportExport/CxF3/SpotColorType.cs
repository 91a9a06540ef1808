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
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot("SpotColor", Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class SpotColorType
    {
        private string nameField;
        private double percentageField;

        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        public double Percentage
        {
            get { return percentageField; }
            set { percentageField = value; }
        }
    }
}
