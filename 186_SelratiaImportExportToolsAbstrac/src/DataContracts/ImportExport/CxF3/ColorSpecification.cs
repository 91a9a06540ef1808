using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// How colour values were obtained: measurement and tristimulus settings, referenced from values by Id.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class ColorSpecification
    {
        private TristimulusSpec tristimulusSpecField;
        private MeasurementSpec measurementSpecField;
        private string idField;

        public TristimulusSpec TristimulusSpec
        {
            get { return tristimulusSpecField; }
            set { tristimulusSpecField = value; }
        }

        public MeasurementSpec MeasurementSpec
        {
            get { return measurementSpecField; }
            set { measurementSpecField = value; }
        }

        [XmlAttribute]
        public string Id
        {
            get { return idField; }
            set { idField = value; }
        }
    }
}
