/*
 * Holds the fields shared by transmittance and reflectance spectra in one read-only shape, so both
 * kinds can be handled alike. Each constructor copies name, date, start wavelength with its
 * specified flag, color specification and value string, and records the source type in Type so the
 * kind can still be told apart.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.DataImport.CxF3Converter
{
	#region helper classes

	class GenericCxFSpectrum
	{
		public GenericCxFSpectrum(TransmittanceSpectrum s)
		{
			Name = s.Name;
			MeasureDate = s.MeasureDate;
			StartWl = s.StartWL;
			StartWlSpecified = s.StartWLSpecified;
			ColorSpecification = s.ColorSpecification;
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

		public bool StartWlSpecified { get; }

		public string ColorSpecification { get; }

		public string Value { get; }

		public Type Type { get; }
	}

	#endregion
    
}
