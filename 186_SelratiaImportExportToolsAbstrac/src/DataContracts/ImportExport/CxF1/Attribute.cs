using System.Diagnostics;
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;
namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1
{
    // used by CxFWriter; Conditions.Attribute holds these.
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class Attribute
    {
        private string? nameField;
        private string? valueField;
        [XmlAttributeAttribute()]
        public string? Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        [XmlTextAttribute()]
        public string? Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
