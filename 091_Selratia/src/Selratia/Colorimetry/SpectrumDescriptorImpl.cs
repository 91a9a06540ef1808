/*
 * Describes a spectrum by three settings: sample type, colorimetry sample type and whether gloss
 * is included. Many constructors fill these from dataset rows, reading geometry and specular from
 * the row's spectrum conditions and letting SpectrumConverterDS.Gloss decide the gloss flag. A
 * null colorimetry sample type in a sample row becomes ColorimetrySampleType.DEFAULT. All three
 * values stay settable afterwards, and GetChangedCopy gives a variant with a different gloss flag.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Utils.Converters;

namespace Selratia.Colorimetry
{
	public class SpectrumDescriptorImpl : ISpectrumDescriptor
	{
		private SAMPLE_TYPE sampleType;
		private ColorimetrySampleType colorimetrySampleType;
		private bool glossIncluded;

		/// <summary>
		/// Sample type 0 is the enum's default value; no gloss.
		/// </summary>
		public SpectrumDescriptorImpl() : this(0, ColorimetrySampleType.DEFAULT, false)
		{
		}

		public SpectrumDescriptorImpl(SpectrumDescriptorImpl other)
		{
			sampleType = other.sampleType;
			colorimetrySampleType = other.colorimetrySampleType;
			glossIncluded = other.glossIncluded;
		}

		public SpectrumDescriptorImpl(bool glossIncluded) : this(0, ColorimetrySampleType.DEFAULT, glossIncluded)
		{
		}

		public SpectrumDescriptorImpl(bool glossIncluded, ColorimetrySampleType colorimetrySampleType) : this(0, colorimetrySampleType, glossIncluded)
		{
		}

		public SpectrumDescriptorImpl(SAMPLE_TYPE sampleType, ColorimetrySampleType colorimetrySampleType, bool glossIncluded)
		{
			this.sampleType = sampleType;
			this.colorimetrySampleType = colorimetrySampleType;
			this.glossIncluded = glossIncluded;
		}

		public SpectrumDescriptorImpl(SpectrumDS.SpectrumRow spectrumRow)
		{
			// This row type gives no sample, so the sample type is always 0.
			var geometryType = GeometryType.GetGeometryType(spectrumRow.SpectrumConditionsRow.Geometry);
			sampleType = 0;
			colorimetrySampleType = ColorimetrySampleType.DEFAULT;
			glossIncluded = SpectrumConverterDS.Gloss(geometryType, spectrumRow.SpectrumConditionsRow.Specular, spectrumRow);
		}

		public SpectrumDescriptorImpl(SampleDS.SpectrumRow spectrumRow)
		{
			GeometryType geometryType = GeometryType.GetGeometryType(spectrumRow.SpectrumConditionsRow.Geometry);
			// Reads the sample through the spectrum's SampleSpectrumRow link.
			SampleDS.SampleRow sampleRow = spectrumRow.SampleSpectrumRow.SampleRow;
			sampleType = (SAMPLE_TYPE) sampleRow.SampleType;
			colorimetrySampleType = sampleRow.IsColorimetrySampleTypeNull() ? ColorimetrySampleType.DEFAULT : ColorimetrySampleType.GetColorimetrySampleType((COLORIMETRY_SAMPLE_TYPE) sampleRow.ColorimetrySampleType);
			glossIncluded = SpectrumConverterDS.Gloss(geometryType, spectrumRow.SpectrumConditionsRow.Specular, spectrumRow);
		}

		public SpectrumDescriptorImpl(SampleDS.SpectrumRow spectrumRow, ColorimetrySampleType colorimetrySampleType)
		{
			// When the spectrum has no sample link of its own, the parent spectrum's link supplies
			// the sample type. A null specular is replaced by the wildcard code before the gloss
			// check.
			sampleType = (SAMPLE_TYPE) (spectrumRow.Sample_SpectrumRow == null ? spectrumRow.SpectrumRowParent.Sample_SpectrumRow.SampleRow.SampleType : spectrumRow.Sample_SpectrumRow.SampleRow.SampleType);
			this.colorimetrySampleType = colorimetrySampleType;
			GeometryType geometryType = GeometryType.GetGeometryType(spectrumRow.SpectrumConditionsRow.Geometry);
			string specular = spectrumRow.SpectrumConditionsRow.IsSpecularNull() ? SpecularType.Wildcard.SpecularTypeCode : spectrumRow.SpectrumConditionsRow.Specular;
			glossIncluded = SpectrumConverterDS.Gloss(geometryType, specular, spectrumRow);
		}
		
		/// <summary>
		/// Uses the spectrum's own colorimetry sample type; the next constructor overrides it.
		/// </summary>
		public SpectrumDescriptorImpl(ISpectrumLegacy spectrum) : this(spectrum.SpectrumRow, spectrum.ColorimetrySampleType)
		{
		}

		public SpectrumDescriptorImpl(ISpectrumLegacy spectrum, ColorimetrySampleType colorimetrySampleType) : this(spectrum.SpectrumRow, colorimetrySampleType)
		{
		}

		/// <summary>
		/// Gloss comes from the first spectrum of the first sample-spectrum link and stays false
		/// when either list is empty.
		/// </summary>
		public SpectrumDescriptorImpl(SampleDS.SampleRow sampleRow)
		{
			sampleType = (SAMPLE_TYPE) sampleRow.SampleType;
			colorimetrySampleType = sampleRow.IsColorimetrySampleTypeNull() ? ColorimetrySampleType.DEFAULT : ColorimetrySampleType.GetColorimetrySampleType((COLORIMETRY_SAMPLE_TYPE) sampleRow.ColorimetrySampleType);
			glossIncluded = false;
			SampleDS.Sample_SpectrumRow[] sampleSpectrumRows = sampleRow.GetSample_SpectrumRows();
			if (sampleSpectrumRows.Length > 0)
			{
				SampleDS.SpectrumRow[] spectrumRows = sampleSpectrumRows[0].GetSpectrumRows();
				if (spectrumRows.Length > 0)
				{
					GeometryType geometryType = GeometryType.GetGeometryType(spectrumRows[0].SpectrumConditionsRow.Geometry);
					glossIncluded = SpectrumConverterDS.Gloss(geometryType, spectrumRows[0].SpectrumConditionsRow.Specular, spectrumRows[0]);
				}
			}
		}

		/// <summary>
		/// Uses only the first Sample row, so the table needs at least one row.
		/// </summary>
		public SpectrumDescriptorImpl(SampleDS sampleDs) : this(sampleDs.Sample[0])
		{
		}

		public SpectrumDescriptorImpl(ISample sample, bool glossIncluded, ColorimetrySampleType colorimetrySampleType)
		{
			sampleType = sample.SampleType;
			this.glossIncluded = glossIncluded;
			this.colorimetrySampleType = colorimetrySampleType;
		}

		/// <summary>
		/// Here the gloss flag is read straight from the coordinate row instead of from geometry
		/// and specular.
		/// </summary>
		public SpectrumDescriptorImpl(ExportQCJobDS.ColorCoordinateRow colorCoordinateRow)
		{
			sampleType = (SAMPLE_TYPE) colorCoordinateRow.SampleRowParent.SampleType;
			glossIncluded = colorCoordinateRow.Gloss;
			colorimetrySampleType = colorCoordinateRow.SampleRowParent.IsColorimetrySampleTypeNull() ? ColorimetrySampleType.DEFAULT : ColorimetrySampleType.GetColorimetrySampleType((COLORIMETRY_SAMPLE_TYPE) colorCoordinateRow.SampleRowParent.ColorimetrySampleType);
		}

		/// <summary>
		/// Returns this same instance when the flag already matches, so changing the result can
		/// change the original.
		/// </summary>
		public ISpectrumDescriptor GetChangedCopy(bool newGlossIncluded)
		{
			if (glossIncluded == newGlossIncluded)
			{
				return this;
			}
			var result = new SpectrumDescriptorImpl(this) {GlossIncluded = newGlossIncluded};
			return result;
		}

		/// <summary>
		/// Each access builds a new instance, so changing one does not affect later reads.
		/// </summary>
		public static ISpectrumDescriptor DEFAULT_NO_GLOSS => new SpectrumDescriptorImpl();

		public static ISpectrumDescriptor DEFAULT_GLOSS => new SpectrumDescriptorImpl(true);

		public SAMPLE_TYPE SampleType
		{
			get { return sampleType; }
			set { sampleType = value; }
		}

		public bool GlossIncluded
		{
			get { return glossIncluded; }
			set { glossIncluded = value; }
		}

		public ColorimetrySampleType ColorimetrySampleType
		{
			get { return colorimetrySampleType; }
			set { colorimetrySampleType = value; }
		}
	}
}
