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
    public class TargetType
    {
        private string otherTypeField;
        private ETargetType valueField;

        [XmlAttribute]
        public string OtherType
        {
            get { return otherTypeField; }
            set { otherTypeField = value; }
        }

        [XmlText]
        public ETargetType Value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}
