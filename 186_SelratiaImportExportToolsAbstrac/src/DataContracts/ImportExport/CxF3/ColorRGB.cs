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
    public class ColorRGB
    {
        private short maxRangeField;
        private bool maxRangeFieldSpecified;
        private short rField;
        private short gField;
        private short bField;
        private string nameField;
        private string colorSpecificationField;

        public short MaxRange
        {
            get { return maxRangeField; }
            set { maxRangeField = value; }
        }

        [XmlIgnore]
        public bool MaxRangeSpecified
        {
            get { return maxRangeFieldSpecified; }
            set { maxRangeFieldSpecified = value; }
        }

        public short R
        {
            get { return rField; }
            set { rField = value; }
        }

        public short G
        {
            get { return gField; }
            set { gField = value; }
        }

        public short B
        {
            get { return bField; }
            set { bField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string ColorSpecification
        {
            get { return colorSpecificationField; }
            set { colorSpecificationField = value; }
        }
    }
}
