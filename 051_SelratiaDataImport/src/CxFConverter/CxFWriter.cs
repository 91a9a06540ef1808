/*
 * Builds one CxF document in memory and serializes it to a TextWriter. The constructor sets up a
 * single sample set and the timestamps. Each WriteSamples call picks one over-white spectrum per
 * sample and adds a conditions entry for any spectrum conditions not compatible with one already
 * added in that call. It then appends a CxF sample whose spectrum refers to its entry by ID and
 * writes the whole document. Conditions, samples, geometry and device description accumulate in
 * instance fields, so a second call on the same writer serializes the earlier samples again
 * together with the new ones.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Linq;
using System.Xml;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Attribute = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1.Attribute;
using ISpectrum = Selratia.Biz.Interfaces.ISpectrumLegacy;

#nullable enable

namespace Selratia.DataImport.CxFConverter
{
	public class CxFWriter
	{
		/// <summary>
		/// Creates a writer whose document name is empty.
		/// </summary>
		public CxFWriter() : this("") { }

		public bool AppendGeometryAndDescription { get; set; } = true;

		public CxFWriter(string name)
		{
			_dtfi = new DateTimeFormatInfo();
			// Maps the "d" standard format to yyyy-MM-dd/HH:mm:ss, so each ToString("d", _dtfi) in
			// this class produces that layout, which CxFReader later splits at the '/'.
			_dtfi.SetAllDateTimePatterns(["yyyy-MM-dd/HH:mm:ss"], 'd');
			// Fixed at construction and reused as the Modified stamp of the document, the sample
			// set and every sample.
			_now = DateTime.Now.ToString("d", _dtfi);

			_cxf.Version = "1.0";
			_cxf.Name = name;
			_cxf.Created = _now;
			_cxf.Modified = _now;

			_cxf.SampleSet = new SampleSet[1];
			_cxf.SampleSet[0] = new SampleSet
			{
				Name = SampleSetName,
				Created = _now,
				Modified = _now
			};
		}

		public bool AppendGeometry { get; set; } = true;

		public void WriteSample(TextWriter sw, ISample sample, ISlot slot)
		{
			var samples = new List<ISample> { sample };
			WriteSamples(sw, samples, slot);
		}

		public void WriteSamples(TextWriter sw, List<ISample> samples, ISlot slot) => WriteSamples(sw, samples, slot, null);

		/// <summary>
		/// Exports the job's dependent standards, choosing for each one the spectrum measurement
		/// compatible with the job's slot and the preferred instrument type.
		/// </summary>
		public void WriteJobStandards(TextWriter sw, IJob job, InstrumentType preferredInstrumentType)
		{
			var samples = new List<ISample>();
			var dss = job.DependentStandardEnum;
			while (dss.MoveNext())
				samples.Add(dss.Current);

			WriteSamples(sw, samples, job.Slot, preferredInstrumentType);
		}

		/// <summary>
		/// Uses each sample's first spectrum measurement and its first over-white spectrum, without
		/// slot matching; samples lacking either are left out.
		/// </summary>
		public void WriteSamples(TextWriter sw, IList<ISample> samples)
		{
			var scs = new List<ISpectrumConditions>();

			foreach (var sample in samples)
			{
				var sms = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;

				if (!sms.MoveNext()) continue;

				var oswe = sms.Current.OverWhiteSpectrum.SpectrumEnum;

				if (!oswe.MoveNext()) continue;
				var colibriSpectrum = oswe.Current;
				var actualSc = colibriSpectrum.SpectrumConditions;

				// Conditions IDs are 1-based positions in the writer's conditions, which earlier
				// write calls may already hold. A compatible entry of this call reuses its index,
				// otherwise the next index is taken and a new entry is added.
				var scIndex = _conditions.Count - scs.Count + 1;
				foreach (var sc in scs)
				{
					// Here compatibility is decided by the conditions object itself, whereas the
					// slot-based overload compares warning levels.
					if (sc.IsCompatibleWarningLevel(actualSc))
					{
						actualSc = null;
						break;
					}

					scIndex++;
				}

				if (actualSc != null)
				{
					scs.Add(actualSc);
					AddSpectrumConditions(actualSc, scIndex);
				}

				if (AppendGeometryAndDescription)
				{
					SetGeometryAndDescription(colibriSpectrum);
				}

				//Add sample
				var cxfSample = CreateCxFSample(sample);

				//Set Spectrum
				AddSpectrum(cxfSample, colibriSpectrum, scIndex);
				_cxfSamples.Add(cxfSample);
			}

			_cxf.Conditions = _conditions.ToArray();
			_cxf.SampleSet[0].Sample = _cxfSamples.ToArray();

			WriteCxF(sw);
		}

		public void WriteSamples(TextWriter sw, List<ISample> samples, ISlot? slot, InstrumentType? preferredInstrumentType)
		{
			var scs = new List<ISpectrumConditions>();

			foreach (var sample in samples)
			{
				// Samples without a compatible measurement or a default over-white spectrum are
				// skipped.
				var ism = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, preferredInstrumentType);
				var colibriSpectrum = ism?.DefaultOverWhiteSpectrum;
				if (colibriSpectrum is not null)
				{
					var actualSc = colibriSpectrum.SpectrumConditions;

					// Example: with 3 conditions held, one of them added earlier in this call, the
					// base index is 3. Matching that entry keeps 3; otherwise 4 is used and a new
					// entry with ID "4" is added.
					var scIndex = _conditions.Count - scs.Count + 1;
					foreach (var sc in scs)
					{
						// Conditions count as the same entry when their warning level is at most
						// LEVEL_1; InstrumentTypeService may be null when no object factory
						// exists.
						if (BusinessLayerHelper.GetSpectrumConditionsWarningLevel(actualSc, sc, InstrumentTypeService, false) <= Selratia.Domain.Constants.SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1)
						{
							actualSc = null;
							break;
						}
						scIndex++;
					}

					if (actualSc != null)
					{
						scs.Add(actualSc);
						AddSpectrumConditions(actualSc, scIndex);
					}

					if (AppendGeometryAndDescription)
					{
						SetGeometryAndDescription(colibriSpectrum);
					}

					//Add sample
					var cxfSample = CreateCxFSample(sample);

					//Set Spectrum
					AddSpectrum(cxfSample, colibriSpectrum, scIndex);
					_cxfSamples.Add(cxfSample);
				}
			}
			_cxf.Conditions = _conditions.ToArray();
			_cxf.SampleSet[0].Sample = _cxfSamples.ToArray();

			WriteCxF(sw);
		}

		public void WriteCxF(TextWriter sw)
		{
			var settings = new XmlWriterSettings
			{
				Indent = true,
				Encoding = new UTF8Encoding(false)
			};

			// Disposing the XmlWriter flushes its output into sw; with the default CloseOutput of
			// false, sw itself stays open.
			using var xmlWriter = XmlWriter.Create(sw, settings);
			var xs = new XmlSerializer(typeof(CXF));
			xs.Serialize(xmlWriter, _cxf);
		}

		private void AddSpectrumConditions(ISpectrumConditions actualSc, int scIndex)
		{
			var conditions = new Conditions();
			IList<Attribute> attributes = new List<Attribute>();

			// Filter reads "Polarizer" only when the cutoff equals the first filter ID of M3, and
			// CxFReader turns that value into a polarized conditions row.
			var argAttributes = new Attribute
			{
				Name = "Physical.Filter",
				Value = actualSc.SpectrumConditionsRow.CutOff == FilterType.M3.FilterId[0] ? "Polarizer" : "No"
			};

			attributes.Add(argAttributes);

			// Point count and wavelength range describe targetSpectrumFormat, not the source
			// conditions, because AddSpectrum resamples every spectrum into that format.
			argAttributes = new Attribute
			{
				Name = "Physical.NumberOfDataPointsSpectrum",
				Value = targetSpectrumFormat.ValuesCount.ToString(CultureInfo.InvariantCulture)
			};

			attributes.Add(argAttributes);

			if (actualSc.SpectrumConditionsRow.Mode != null)
			{
				argAttributes = new Attribute
				{
					Name = "Physical.SpectrumType",
					Value = actualSc.SpectrumConditionsRow.Mode.ToLower() == "reflectance" ? "Remission" : actualSc.SpectrumConditionsRow.Mode
				};

				attributes.Add(argAttributes);
			}

			argAttributes = new Attribute
			{
				Name = "Physical.WavelengthSpectrumMax",
				Value = targetSpectrumFormat.LastValue.ToString() + "nm"
			};

			attributes.Add(argAttributes);

			argAttributes = new Attribute
			{
				Name = "Physical.WavelengthSpectrumMin",
				Value = targetSpectrumFormat.FirstValue.ToString() + "nm"
			};

			attributes.Add(argAttributes);

			if (actualSc.SpectrumConditionsRow.Geometry != null)
			{
				argAttributes = new Attribute
				{
					Name = "Geometry",
					Value = actualSc.SpectrumConditionsRow.Geometry
				};
				attributes.Add(argAttributes);
			}

			if (actualSc.SpectrumConditionsRow.InstrumentSupplier != null)
			{
				argAttributes = new Attribute
				{
					Name = "InstrumentSupplier",
					Value = actualSc.SpectrumConditionsRow.InstrumentSupplier
				};
				attributes.Add(argAttributes);
			}
			if (actualSc.SpectrumConditionsRow.InstrumentType != null)
			{
				argAttributes = new Attribute
				{
					Name = "InstrumentType",
					Value = actualSc.SpectrumConditionsRow.InstrumentType
				};
				attributes.Add(argAttributes);
			}

			conditions.Attribute = attributes.ToArray();
			// The ID is the 1-based index that AddSpectrum stores in each sample's Conditions
			// reference.
			conditions.ID = scIndex.ToString();

			_conditions.Add(conditions);
		}

		private void AddSpectrum(Sample cxfSample, ISpectrum colibriSpectrum, int scIndex)
		{
			var fv = colibriSpectrum.SpectrumConditions.SpectrumConditionsRow.FirstValue;
			var step = colibriSpectrum.SpectrumConditions.SpectrumConditionsRow.Step;
			var cnt = colibriSpectrum.SpectrumConditions.SpectrumConditionsRow.ValuesCount;

			cxfSample.SampleAttribute = new SampleAttribute[1];
			cxfSample.SampleAttribute[0] = new SampleAttribute();
			cxfSample.SampleAttribute[0].Spectrum = new Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1.Spectrum();
			cxfSample.SampleAttribute[0].Spectrum.Name = "Spectrum";
			cxfSample.SampleAttribute[0].Spectrum.Creator = "";
			cxfSample.SampleAttribute[0].Spectrum.Conditions = scIndex.ToString(CultureInfo.InvariantCulture);
			cxfSample.SampleAttribute[0].Spectrum.Modified = "";

			// Resamples the stored YData from its own first value, step and count into the target
			// format before writing.
			var yData = SpectrumHelper.ConvertSpectrumFormat(fv, step, cnt, colibriSpectrum.YData, targetSpectrumFormat);

			cxfSample.SampleAttribute[0].Spectrum.Value = new Value[targetSpectrumFormat.ValuesCount];
			for (var i = 0; i < targetSpectrumFormat.ValuesCount; i++)
			{
				// Names advance 10 per point from the target's first value, e.g. 380, 390, 400 for
				// a first value of 380.
				var wl = targetSpectrumFormat.FirstValue + (10 * i);

				cxfSample.SampleAttribute[0].Spectrum.Value[i] = new Value();
				cxfSample.SampleAttribute[0].Spectrum.Value[i].Name = wl.ToString(CultureInfo.InvariantCulture);
				cxfSample.SampleAttribute[0].Spectrum.Value[i].Value1 = yData[i].ToString(CultureInfo.InvariantCulture);
			}
		}

		private void SetGeometryAndDescription(ISpectrum spectrum)
		{
			var geometryColibri = spectrum.SpectrumConditions.SpectrumConditionsRow.Geometry;
			// Geometry is replaced only by a non-empty, non-wildcard value, so a sample with
			// wildcard geometry keeps the previous sample's geometry in its name.
			if (geometryColibri != "" && geometryColibri != GeometryType.Wildcard.Code && geometryColibri != null)
				geometry = geometryColibri;

			var description = "";
			// A null InstrumentSupplier is skipped, like the null checks in
			// AddSpectrumConditions.
			if (!string.IsNullOrEmpty(spectrum.SpectrumConditions.SpectrumConditionsRow.InstrumentSupplier))
			{
				description = spectrum.SpectrumConditions.SpectrumConditionsRow.InstrumentSupplier;
				description = description + " " + spectrum.SpectrumConditions.SpectrumConditionsRow.InstrumentType;
			}
			// Appends rather than assigns, so the description grows over all samples written by
			// this writer, and each sample receives the text gathered so far with no separator
			// between entries.
			measurementDeviceDescription += description;
		}

		private Sample CreateCxFSample(ISample sample)
		{
			var createdString = sample.CreationDate.ToString("d", _dtfi);
			var nameSb = new StringBuilder();
			// The name is the sample name, a space and the geometry last set; a sample named A
			// with geometry G becomes "A G", and with no geometry yet it becomes "A " with a
			// trailing space.
			nameSb.Append(sample.Name).Append(" ").Append(geometry);


			return new Sample
			{
				Name = nameSb.ToString(),
				Created = createdString,
				Modified = _now,
				Description = measurementDeviceDescription
			};
		}

		private readonly DateTimeFormatInfo _dtfi;
		private readonly string _now;
		private const string SampleSetName = "Colibri";
		private readonly CXF _cxf = new();
		/// <summary>
		/// Resolved once for the type; null when the object factory is not available.
		/// </summary>
		private static readonly IInstrumentTypeService? InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();
		/// <summary>
		/// Both this field and measurementDeviceDescription persist across samples and across write
		/// calls.
		/// </summary>
		private string geometry = "";
		private string measurementDeviceDescription = "";
		private readonly SpectrumFormat targetSpectrumFormat = SpectrumFormat.R3801036;

		/// <summary>
		/// Both lists outlive a write call, and each call copies them into the CXF arrays before
		/// serializing.
		/// </summary>
		private readonly IList<Conditions> _conditions = new List<Conditions>();
		private readonly IList<Sample> _cxfSamples = new List<Sample>();
	}
}
