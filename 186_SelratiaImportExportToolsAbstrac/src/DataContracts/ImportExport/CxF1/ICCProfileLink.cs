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
    [XmlRootAttribute("ICC-ProfileLink", Namespace = "", IsNullable = false)]
    public class ICCProfileLink
    {
        private string? uniqueIDField;
        [XmlAttributeAttribute()]
        public string? UniqueID
        {
            get
            {
                return this.uniqueIDField;
            }
            set
            {
                this.uniqueIDField = value;
            }
        }
    }
}
