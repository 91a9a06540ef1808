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
    public class ColorHTML
    {
        private string nameField;
        private string hTMLField;
        private string colorSpecificationField;

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string HTML
        {
            get { return hTMLField; }
            set { hTMLField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string ColorSpecification
        {
            get { return colorSpecificationField; }
            set { colorSpecificationField = value; }
        }
    }
}
