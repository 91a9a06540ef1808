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
    public class PhysicalAttributes
    {
        private TargetType[] targetTypeField;
        private FinishType[] finishTypeField;
        private SubstrateType[] substrateTypeField;
        private Quantity[] quantityField;
        private Height[] heightField;
        private Width[] widthField;
        private Length[] lengthField;
        private Thickness[] thicknessField;
        private Gloss[] glossField;
        private Opacity[] opacityField;
        private CustomAttributeString[] customAttributeStringField;
        private CustomAttributeValue[] customAttributeValueField;
        private ImageType[] imageField;

        [XmlElement("TargetType")]
        public TargetType[] TargetType
        {
            get { return targetTypeField; }
            set { targetTypeField = value; }
        }

        [XmlElement("FinishType")]
        public FinishType[] FinishType
        {
            get { return finishTypeField; }
            set { finishTypeField = value; }
        }

        [XmlElement("SubstrateType")]
        public SubstrateType[] SubstrateType
        {
            get { return substrateTypeField; }
            set { substrateTypeField = value; }
        }

        [XmlElement("Quantity")]
        public Quantity[] Quantity
        {
            get { return quantityField; }
            set { quantityField = value; }
        }

        [XmlElement("Height")]
        public Height[] Height
        {
            get { return heightField; }
            set { heightField = value; }
        }

        [XmlElement("Width")]
        public Width[] Width
        {
            get { return widthField; }
            set { widthField = value; }
        }

        [XmlElement("Length")]
        public Length[] Length
        {
            get { return lengthField; }
            set { lengthField = value; }
        }

        [XmlElement("Thickness")]
        public Thickness[] Thickness
        {
            get { return thicknessField; }
            set { thicknessField = value; }
        }

        [XmlElement("Gloss")]
        public Gloss[] Gloss
        {
            get { return glossField; }
            set { glossField = value; }
        }

        [XmlElement("Opacity")]
        public Opacity[] Opacity
        {
            get { return opacityField; }
            set { opacityField = value; }
        }

        [XmlElement("CustomAttributeString")]
        public CustomAttributeString[] CustomAttributeString
        {
            get { return customAttributeStringField; }
            set { customAttributeStringField = value; }
        }

        [XmlElement("CustomAttributeValue")]
        public CustomAttributeValue[] CustomAttributeValue
        {
            get { return customAttributeValueField; }
            set { customAttributeValueField = value; }
        }

        [XmlElement("Image")]
        public ImageType[] Image
        {
            get { return imageField; }
            set { imageField = value; }
        }
    }
}
