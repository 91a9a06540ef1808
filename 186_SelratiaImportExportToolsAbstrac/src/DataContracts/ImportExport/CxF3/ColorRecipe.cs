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
    public class ColorRecipe
    {
        private string creationDateField;
        private Tag[] tagField;
        private string substrateField;
        private string processField;
        private Colorant[] colorantField;
        private string unitsField;
        private string nameField;
        private string commentsField;
        private string colorSpecificationField;

        public string CreationDate
        {
            get { return creationDateField; }
            set { creationDateField = value; }
        }

        [XmlElement("Tag")]
        public Tag[] Tag
        {
            get { return tagField; }
            set { tagField = value; }
        }

        public string Substrate
        {
            get { return substrateField; }
            set { substrateField = value; }
        }

        public string Process
        {
            get { return processField; }
            set { processField = value; }
        }

        [XmlElement("Colorant")]
        public Colorant[] Colorant
        {
            get { return colorantField; }
            set { colorantField = value; }
        }

        [XmlAttribute]
        public string Units
        {
            get { return unitsField; }
            set { unitsField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string Comments
        {
            get { return commentsField; }
            set { commentsField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string ColorSpecification
        {
            get { return colorSpecificationField; }
            set { colorSpecificationField = value; }
        }
    }
}
