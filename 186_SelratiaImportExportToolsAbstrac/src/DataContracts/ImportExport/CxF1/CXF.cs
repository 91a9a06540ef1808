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
    public class CXF
    {
        private string? nameField;
        private string? descriptionField;
        private string? creatorField;
        private string? createdField;
        private string? modifiedField;
        private Value[]? additionalDataField;
        private SampleSet[]? sampleSetField;
        private Conditions[]? conditionsField;
        private ICCProfile[]? iCCProfileField;
        private BinaryObject[]? binaryObjectField;
        private string? versionField;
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
        [System.Xml.Serialization.XmlArrayItemAttribute("Value", IsNullable = false)]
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
        [System.Xml.Serialization.XmlElementAttribute("SampleSet")]
        public SampleSet[]? SampleSet
        {
            get
            {
                return this.sampleSetField;
            }
            set
            {
                this.sampleSetField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("Conditions")]
        public Conditions[]? Conditions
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
        [System.Xml.Serialization.XmlElementAttribute("ICC-Profile")]
        public ICCProfile[]? ICCProfile
        {
            get
            {
                return this.iCCProfileField;
            }
            set
            {
                this.iCCProfileField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("BinaryObject")]
        public BinaryObject[]? BinaryObject
        {
            get
            {
                return this.binaryObjectField;
            }
            set
            {
                this.binaryObjectField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
    }
}
