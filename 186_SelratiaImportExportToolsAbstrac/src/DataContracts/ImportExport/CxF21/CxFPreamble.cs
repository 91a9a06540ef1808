using System.Diagnostics;
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;
namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/v2")]
    public class CxFPreambleHeaderRevision
    {
        private System.Xml.XmlElement[]? anyField;
        [XmlAnyElementAttribute()]
        public System.Xml.XmlElement[]? Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/v2")]
    public class CxFPreambleVersion
    {
        private CustomAttributeType[]? customAttributeField;
        private string? versionField;
        private string[]? predecessorField;
        [XmlElementAttribute("CustomAttribute")]
        public CustomAttributeType[]? CustomAttribute
        {
            get
            {
                return this.customAttributeField;
            }
            set
            {
                this.customAttributeField = value;
            }
        }
        public string? Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
        [XmlElementAttribute("Predecessor", DataType = "anyURI")]
        public string[]? Predecessor
        {
            get
            {
                return this.predecessorField;
            }
            set
            {
                this.predecessorField = value;
            }
        }
    }
}
