/*
 * Parses a CxF XML document into a new SampleDS dataset. The text is deserialized into the CXF
 * contract, and each sample of each sample set is then matched to its conditions entry by ID. Its
 * wavelength range and point count are read and checked, and a sample row, a sample-spectrum row
 * and a spectrum row are added. Spectrum-conditions rows are created only while reading the first
 * sample set, and later samples attach their spectra to the most recent one. With ConvertSpectrum
 * set, spectra are resampled into a fixed 400 to 700 nm, 31-point layout; otherwise later sets
 * must match the first set's layout.
 */
#nullable disable

using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Selratia.Spectrometer.Abstractions.Constants;

using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

#nullable enable

namespace Selratia.DataImport.CxFConverter;

public class CxFReader
{

	/// <summary>
	/// When true, spectra are resampled to R4001031 and stored under conditions with a fixed start
	/// of 400, step of 10 and 31 points, instead of the file's own wavelength layout.
	/// </summary>
	public bool ConvertSpectrum { get; set; }

	/// <summary>
	/// Wraps the text in a StringReader and discards the sample count that the stream overload
	/// reports.
	/// </summary>
	public SampleDS? ReadSamples(string cxfString, SAMPLE_TYPE sampleType = SAMPLE_TYPE.Unspecified)
	{
		var stringReader = new StringReader(cxfString);

		var noSamples = 0;
		return ReadSamples(stringReader, ref noSamples, sampleType);
	}

	/// <summary>
	/// Deserializes the whole stream into one CXF object whose root element must be named CXF. DTDs
	/// are ignored rather than processed, and a null result becomes an exception.
	/// </summary>
	private CXF? ReadFromStream(TextReader xmlStream)
	{
		if (xmlStream == null)
			throw new ArgumentNullException(nameof(xmlStream));

		var readerSettings = new XmlReaderSettings
		{
			DtdProcessing = DtdProcessing.Ignore
		};
		var xmlReader = XmlReader.Create(xmlStream, readerSettings);
		var root = new XmlRootAttribute(nameof(CXF));

		var serializer = new XmlSerializer(typeof(CXF), root);
		var cxf = serializer.Deserialize(xmlReader) as CXF;

		// ReSharper disable once HeuristicUnreachableCode
		if (cxf == null)
			throw new Exception("CxF was null!");

		return cxf;
	}

	/// <summary>
	/// Any deserialization failure surfaces as an ApplicationException carrying the inner message,
	/// and a rejected spectrum layout throws. A sample whose value count or first wavelength does
	/// not match its conditions makes the whole call return null, discarding rows already added.
	/// </summary>
	public SampleDS? ReadSamples(TextReader sr, ref int noSamples, SAMPLE_TYPE sampleType = SAMPLE_TYPE.Unspecified)
	{
		var sampleDs = new SampleDS();

		SampleDS.SpectrumConditionsRow? spectrumConditionsToConvert = null;

		CXF cxf;
		try
		{
			cxf = ReadFromStream(sr)!;
		}
		catch (XmlException ex)
		{
			throw new ApplicationException("File Reading Error " + ex.Message);
		}
		catch (Exception ex)
		{
			throw new ApplicationException("File Reading Error " + ex.Message);
		}

		noSamples = 0;
		var scSize1 = 0;
		var scIncLambda1 = 0;
		var scBegLambdaFirst = 0;
		var scNoSpecFirst = 0;
		// These hold the values of the last conditions parsed. A sample whose conditions lack a
		// wavelength or point-count attribute inherits the previous sample's value.
		var scBegLambda1 = 0;
		var scEndLambda1 = 0;
		var scNoSpec1 = 0;
		var scPolarizer1 = 0;

		for (var iSampleSet = 0;
		     iSampleSet < cxf.SampleSet.Length;
		     iSampleSet++)
		{
			foreach (var sample in cxf.SampleSet[iSampleSet].Sample)
			{
				// Get id of samples spectrum conditions
				var samplesConditionsId = sample.SampleAttribute[0].Spectrum.Conditions;
				// Stays 0 when no conditions entry has the sample's ID, so such a sample falls
				// back to the first conditions entry.
				var conditionsIndex = 0;
				for (var iConditions = 0;
				     iConditions < cxf.Conditions.Length;
				     iConditions++)
				{
					if (cxf.Conditions[iConditions].ID == samplesConditionsId)
					{
						conditionsIndex = iConditions;
						break;
					}
				}

				scPolarizer1 = 0;
				foreach (var attr in cxf.Conditions[conditionsIndex].Attribute)
				{
					switch (attr.Name)
					{
						case "Physical.WavelengthSpectrumMin":
							// Drops the two characters starting at index 3, so a value like
							// "380nm" parses as 380; the value is expected to hold a three-digit
							// wavelength followed by the unit.
							scBegLambda1 = int.Parse(attr.Value.Remove(3, 2));
							break;
						case "Physical.WavelengthSpectrumMax":
							scEndLambda1 = int.Parse(attr.Value.Remove(3, 2));
							break;
						case "Physical.NumberOfDataPointsSpectrum":
							// The point count gives the integer step (max - min) / (count - 1).
							// For example, 380 to 730 over 36 points gives 350 / 35 = 10, while a
							// count of 1 divides by zero.
							scNoSpec1 = int.Parse(attr.Value);
							break;
						case "Physical.Filter":
							if (attr.Value.ToLower() == "polarizer")
							{
								// This is reset to 0 for each sample, so only samples whose
								// conditions use a polarizer read as polarized.
								scPolarizer1 = -2;
							}
							break;
						default:
							break;
					}
				}

				// Calc increment
				scSize1 = (scEndLambda1 - scBegLambda1) / (scNoSpec1 - 1);

				// Check Values
				if (!SpectrumHelper.CheckSpectrumFormat(scBegLambda1, scEndLambda1, scSize1))
				{
					// Raised when SpectrumHelper rejects the begin, end and step combination,
					// before any row for this sample is added.
					throw new ApplicationException("Wrong Spectrum Format");
				}

				if (ConvertSpectrum)
				{
					// True for every sample of the first set, so each of those samples adds its
					// own conditions row, and spectrumConditionsToConvert ends as the last one
					// added.
					if (iSampleSet == 0)
					{
						spectrumConditionsToConvert = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
							SequentialGuidCreator.NewGuid(),
							"Reflectance",
							GeometryType.Wildcard.Code,
							"NA",
							400,
							10,
							31,
							"nm",
							"",
							"",
							"",
							"",
							"",
							"",
							"",
							scPolarizer1,
							0
						);

						// The bandpass-corrected state is guessed from the row's instrument type,
						// falling back to UNKNOWN when none is set.
						var bandpassCorrectionState = (spectrumConditionsToConvert.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
						spectrumConditionsToConvert.BandpassCorrectedState = (int)bandpassCorrectionState;
					}
				}
				else
				{
					if (iSampleSet == 0)
					{
						// Set Values
						scBegLambdaFirst = scBegLambda1;
						scIncLambda1 = scSize1;
						scNoSpecFirst = scNoSpec1;

						spectrumConditionsToConvert = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
							SequentialGuidCreator.NewGuid(),
							"Reflectance",
							GeometryType.Wildcard.Code,
							"NA",
							scBegLambda1,
							scSize1,
							scNoSpec1,
							"nm",
							"",
							"",
							"",
							"",
							"",
							"",
							"",
							scPolarizer1,
							0
						);

						var bandpassCorrectionState = (spectrumConditionsToConvert.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
						spectrumConditionsToConvert.BandpassCorrectedState = (int)bandpassCorrectionState;
					}
					else
					{
						// Compares against the layout of the last sample read in the first set;
						// for example, a later sample starting at 400 when that one started at 380
						// throws.
						if (scBegLambdaFirst != scBegLambda1 || scIncLambda1 != scSize1 || scNoSpecFirst != scNoSpec1)
						{
							throw new ApplicationException("Different Spectrum Formats");
						}
					}
				}

				// Create time
				DateTime dt;
				if (sample.SampleAttribute[0].Spectrum.Created != null)
				{
					var dts = sample.SampleAttribute[0].Spectrum.Created;
					if (dts == "")
					{
						dt = DateTime.UtcNow;
					}
					else
					{
						// A '/' past index 6 separates date and time, as in the writer's
						// yyyy-MM-dd/HH:mm:ss pattern, where it sits at index 10. Replacing it
						// with a space lets DateTime.TryParse read both parts.
						if (dts.IndexOf('/') > 6)
						{
							dts = dts.Replace('/', ' ');
						}
						// On failure TryParse leaves dt as DateTime.MinValue, and the sample is
						// still added.
						DateTime.TryParse(dts, out dt);
					}
				}
				else
				{
					dt = DateTime.UtcNow;
				}

				var utcNow = DateTime.UtcNow;

				var sampleRow = sampleDs.Sample.AddSampleRow(
					SequentialGuidCreator.NewGuid(),
					(int)sampleType,
					Guid.Empty,
					Guid.Empty,
					sample.Name,
					"",
					1,
					1,
					1,
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					0,
					dt,
					utcNow,
					0,
					0.0m,
					false,
					0,
					false,
					0,
					"",
					0,
					utcNow,
					0,
					0,
					0,
					"",
					0,
					0,
					false,
					"");

				// The related-sample references start as null rather than Guid.Empty.
				sampleRow.SetBacking_Sample_OIDNull();
				sampleRow.SetWhitebase_SampleOIDNull();
				sampleRow.SetFulltone_Sample_OIDNull();
				sampleRow.SetGrouping_Sample_OIDNull();
				sampleRow.SetMaster_Sample_OIDNull();

				// Get YData
				var scVal = sample.SampleAttribute[0].Spectrum.Value;
				if (scNoSpec1 != scVal.Length)
				{
					// A value count that differs from the conditions' point count aborts the whole
					// import.
					return null;
				}

				var yData = new double[scNoSpec1];

				// The first value's Name must equal the start wavelength as invariant text, e.g.
				// "380" for a start of 380; after that, values are taken by position, not by their
				// names.
				if (scVal[0].Name != scBegLambda1.ToString(CultureInfo.InvariantCulture))
				{
					return null;
				}

				for (var i = 0; i < scNoSpec1; i++)
				{
					yData[i] = double.Parse(scVal[i].Value1, CultureInfo.InvariantCulture);
				}

				// Create SampleSpectrum
				var sampleSpectrum = sampleDs.Sample_Spectrum.AddSample_SpectrumRow(
					SequentialGuidCreator.NewGuid(),
					sampleRow,
					Guid.Empty,
					1,
					"",
					0,
					utcNow,
					ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),
					0,
					0,
					0);

				sampleSpectrum.SetSurfaceTemperatureNull();
				sampleSpectrum.SetUnitTemperatureNull();
				sampleSpectrum.SetHumidityNull();
				sampleSpectrum.SetSpectrum_OIDNull();

				// Fill Spectrum
				if (ConvertSpectrum)
				{
					// Resamples from the file's start, step and count into R4001031, matching the
					// fixed conditions row created for this mode.
					var convYData = SpectrumHelper.ConvertSpectrumFormat(scBegLambda1, scSize1, scNoSpec1, yData, SpectrumFormat.R4001031);


					sampleDs.Spectrum.AddSpectrumRow(
						SequentialGuidCreator.NewGuid(),
						spectrumConditionsToConvert,
						1,
						"",
						"",
						"",
						SpectrumHelper.SpectrumArrayToString(convYData),
						"",
						"",
						1,
						sampleSpectrum,
						null);
				}
				else
				{
					sampleDs.Spectrum.AddSpectrumRow(
						SequentialGuidCreator.NewGuid(),
						spectrumConditionsToConvert,
						1,
						"",
						"",
						"",
						SpectrumHelper.SpectrumArrayToString(yData),
						"",
						"",
						1,
						sampleSpectrum,
						null);
				}
			}
		}

		return sampleDs;
	}
}
