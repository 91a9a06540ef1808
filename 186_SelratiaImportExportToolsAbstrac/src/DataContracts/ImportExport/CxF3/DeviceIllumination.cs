using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// The instrument's illumination condition (M0 to M3 or custom).
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class DeviceIllumination
    {
        private EDeviceIlluminationType valueField;

        [XmlText]
        public EDeviceIlluminationType Value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}
