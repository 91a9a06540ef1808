using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A standard illuminant of a tristimulus specification.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class Illuminant
    {
        private EIlluminantType valueField;

        [XmlText]
        public EIlluminantType Value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}
