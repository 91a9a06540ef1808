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
    public class Recipe
    {
        private string? nameField;
        private string? descriptionField;
        private string? creatorField;
        private string? createdField;
        private string? modifiedField;
        private Value[]? additionalDataField;
        private string? assortmentNameField;
        private string? thicknessField;
        private string? substrateLinkNameField;
        private Value[]? componentsField;
        private string? conditionsField;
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
        public string? AssortmentName
        {
            get
            {
                return this.assortmentNameField;
            }
            set
            {
                this.assortmentNameField = value;
            }
        }
        public string? Thickness
        {
            get
            {
                return this.thicknessField;
            }
            set
            {
                this.thicknessField = value;
            }
        }
        public string? SubstrateLinkName
        {
            get
            {
                return this.substrateLinkNameField;
            }
            set
            {
                this.substrateLinkNameField = value;
            }
        }
        [XmlArrayItemAttribute("Value", IsNullable = false)]
        public Value[]? Components
        {
            get
            {
                return this.componentsField;
            }
            set
            {
                this.componentsField = value;
            }
        }
        [XmlAttributeAttribute()]
        public string? Conditions
        {
            get
            {
                return this.conditionsField;
            }
            set
            {
                this.conditionsField = value;
            }
        }
    }
}
