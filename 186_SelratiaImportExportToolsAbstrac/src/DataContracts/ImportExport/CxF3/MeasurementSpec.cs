using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// Measurement settings of a colour specification: type, geometry, wavelength range, aperture and device.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://colorexchangeformat.com/CxF3-core")]
    public class MeasurementSpec
    {
        private ESpectrumType measurementTypeField;
        private GeometryChoice geometryChoiceField;
        private WavelengthRange wavelengthRangeField;
        private string apertureField;
        private Device deviceField;

        public ESpectrumType MeasurementType
        {
            get { return measurementTypeField; }
            set { measurementTypeField = value; }
        }

        public GeometryChoice GeometryChoice
        {
            get { return geometryChoiceField; }
            set { geometryChoiceField = value; }
        }

        public WavelengthRange WavelengthRange
        {
            get { return wavelengthRangeField; }
            set { wavelengthRangeField = value; }
        }

        public string Aperture
        {
            get { return apertureField; }
            set { apertureField = value; }
        }

        public Device Device
        {
            get { return deviceField; }
            set { deviceField = value; }
        }
    }
}
