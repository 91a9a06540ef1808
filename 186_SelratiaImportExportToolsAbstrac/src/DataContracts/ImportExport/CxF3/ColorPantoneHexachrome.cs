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
    public class ColorPantoneHexachrome
    {
        private double cyanField;
        private double magentaField;
        private double yellowField;
        private double blackField;
        private double orangeField;
        private double greenField;
        private string profileSpecificationField;
        private string nameField;
        private string colorSpecificationField;

        public double Cyan
        {
            get { return cyanField; }
            set { cyanField = value; }
        }

        public double Magenta
        {
            get { return magentaField; }
            set { magentaField = value; }
        }

        public double Yellow
        {
            get { return yellowField; }
            set { yellowField = value; }
        }

        public double Black
        {
            get { return blackField; }
            set { blackField = value; }
        }

        public double Orange
        {
            get { return orangeField; }
            set { orangeField = value; }
        }

        public double Green
        {
            get { return greenField; }
            set { greenField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string ProfileSpecification
        {
            get { return profileSpecificationField; }
            set { profileSpecificationField = value; }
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
