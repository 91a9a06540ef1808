using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// First wavelength and step (nm) of the spectral values.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class WavelengthRange
    {
        private short startWLField;
        private short incrementField;

        [XmlAttribute]
        public short StartWL
        {
            get { return startWLField; }
            set { startWLField = value; }
        }

        [XmlAttribute]
        public short Increment
        {
            get { return incrementField; }
            set { incrementField = value; }
        }
    }
}
