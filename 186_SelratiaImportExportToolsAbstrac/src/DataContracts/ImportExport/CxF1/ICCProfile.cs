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
    [XmlRootAttribute("ICC-Profile", Namespace = "", IsNullable = false)]
    public class ICCProfile
    {
        private string? nameField;
        private string? descriptionField;
        private string? creatorField;
        private string? createdField;
        private string? modifiedField;
        private Value[]? additionalDataField;
        private ICCData? iCCDataField;
        private string? name1Field;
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
        public string? Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        public string? Creator
        {
            get
            {
                return this.creatorField;
            }
            set
            {
                this.creatorField = value;
            }
        }
        public string? Created
        {
            get
            {
                return this.createdField;
            }
            set
            {
                this.createdField = value;
            }
        }
        public string? Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }
        [XmlArrayItemAttribute("Value", IsNullable = false)]
        public Value[]? AdditionalData
        {
            get
            {
                return this.additionalDataField;
            }
            set
            {
                this.additionalDataField = value;
            }
        }
        [XmlElementAttribute("ICC-Data")]
        public ICCData? ICCData
        {
            get
            {
                return this.iCCDataField;
            }
            set
            {
                this.iCCDataField = value;
            }
        }
        [XmlAttributeAttribute("Name")]
        public string? Name1
        {
            get
            {
                return this.name1Field;
            }
            set
            {
                this.name1Field = value;
            }
        }
    }
}
