using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// The measuring instrument and its illumination, polarization and filter.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class Device
    {
        private string modelField;
        private string serialNumberField;
        private string manufacturerField;
        private DeviceIllumination deviceIlluminationField;
        private bool devicePolarizationField;
        private bool devicePolarizationSpecifiedField;
        private DeviceFilterType deviceFilterField;

        public string Model
        {
            get { return modelField; }
            set { modelField = value; }
        }

        public string SerialNumber
        {
            get { return serialNumberField; }
            set { serialNumberField = value; }
        }

        public string Manufacturer
        {
            get { return manufacturerField; }
            set { manufacturerField = value; }
        }

        public DeviceIllumination DeviceIllumination
        {
            get { return deviceIlluminationField; }
            set { deviceIlluminationField = value; }
        }

        public bool DevicePolarization
        {
            get { return devicePolarizationField; }
            set { devicePolarizationField = value; }
        }

        [XmlIgnore]
        public bool DevicePolarizationSpecified
        {
            get { return devicePolarizationSpecifiedField; }
            set { devicePolarizationSpecifiedField = value; }
        }

        public DeviceFilterType DeviceFilter
        {
            get { return deviceFilterField; }
            set { deviceFilterField = value; }
        }
    }
}
