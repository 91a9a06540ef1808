/*
 * Wraps either a transmittance or a reflectance spectrum in one read-only shape, so both can be
 * handled by the same import code. Each constructor copies the shared fields and records the
 * source class in Type, which is the only way to tell the two apart afterwards.
 */
using System;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.ImportExportTools.Infrastructure.Cxf
{
    // Helper class for importing transmittance and reflectance spectrums from the CxF
    public class GenericCxFSpectrum
    {
        /// <summary>
        /// A null spectrum throws NullReferenceException on the first field access.
        /// </summary>
        public GenericCxFSpectrum(TransmittanceSpectrum s)
        {
            Name = s.Name;
            MeasureDate = s.MeasureDate;
            StartWl = s.StartWL;
            StartWlSpecified = s.StartWLSpecified;
            ColorSpecification = s.ColorSpecification;
            // Value stays the raw text, which CxF3SpectrumConverter.Read can split into numbers.
            Value = s.Value;
            Type = typeof(TransmittanceSpectrum);
        }

        public GenericCxFSpectrum(ReflectanceSpectrum s)
        {
            Name = s.Name;
            MeasureDate = s.MeasureDate;
            StartWl = s.StartWL;
            StartWlSpecified = s.StartWLSpecified;
            ColorSpecification = s.ColorSpecification;
            Value = s.Value;
            Type = typeof(ReflectanceSpectrum);
        }

        public string Name { get; }

        public string MeasureDate { get; }

        public short StartWl { get; }

        /// <summary>
        /// When false, StartWl holds its default of zero rather than a value read from the file.
        /// </summary>
        public bool StartWlSpecified { get; }

        public string ColorSpecification { get; }

        public string Value { get; }

        public Type Type { get; }
    }
}
