using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// Illuminant, observer and ASTM weighting table of a colour specification.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class TristimulusSpec
    {
        private object itemField;
        private Observer observerField;
        private EAstmTableType methodField;

        [XmlElement("Illuminant", typeof(Illuminant))]
        public object Item
        {
            get { return itemField; }
            set { itemField = value; }
        }

        public Observer Observer
        {
            get { return observerField; }
            set { observerField = value; }
        }

        public EAstmTableType Method
        {
            get { return methodField; }
            set { methodField = value; }
        }
    }
}
