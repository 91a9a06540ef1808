using System.Diagnostics;
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;
namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Conditions
    {
        private string? idField;
        private Attribute[]? attributeField;
        private Spectrum? spectrumField;
        public string? ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        [XmlElementAttribute("Attribute")]
        public Attribute[]? Attribute
        {
            get
            {
                return this.attributeField;
            }
            set
            {
                this.attributeField = value;
            }
        }
        public Spectrum? Spectrum
        {
            get
            {
                return this.spectrumField;
            }
            set
            {
                this.spectrumField = value;
            }
        }
    }
}
