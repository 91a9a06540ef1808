using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// Application-defined resources of a CxF3 document, kept as raw XML elements (e.g. SpotInkCharacterisation, QualityControl).
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class CustomResources
    {
        private System.Xml.XmlElement[] anyField;

        [XmlAnyElement]
        public System.Xml.XmlElement[] Any
        {
            get { return anyField; }
            set { anyField = value; }
        }
    }
}
