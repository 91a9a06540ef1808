using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A profile resource (e.g. an ICC profile) referenced by Id, its data kept as the element's text.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class ProfileType
    {
        private string valueField;
        private string idField;
        private string nameField;

        [XmlText]
        public string Value
        {
            get { return valueField; }
            set { valueField = value; }
        }

        [XmlAttribute]
        public string Id
        {
            get { return idField; }
            set { idField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }
    }
}
