/*
 * Holds one sample's ISO 12642 tag values as a string dictionary in the public Values field and
 * exposes typed views over it. The identity, CMYK, RGB, Lab and XYZ properties parse their tag on
 * every read through Iso12642ParsingService, returning null when the tag is missing or malformed.
 * The Has methods for those groups only check that every tag of the group is present. The spectrum
 * and its format are instead extracted lazily on the first read of either property and then
 * cached. Values must therefore be complete before Spectrum, SpectrumFormat or HasSpectrum is
 * first read.
 */
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selratia.Services.ImportExport.Iso12642
{
	public class Iso1264DataSet : IIso1264DataSet
	{
		/// <summary>
		/// Readonly fixes only the reference; the dictionary contents stay writable from outside
		/// the class.
		/// </summary>
		public readonly IDictionary<string, string> Values;

		/// <summary>
		/// Set after first parse
		/// </summary>
		private bool spectrumDataAlreadyExtracted = false;

		private List<double>? spectrum;

		private SpectrumFormat? spectrumFormat;

		public Iso1264DataSet()
		{
			Values = new Dictionary<string, string>();
		}

		public int? SampleId => GetValueAsInt("SAMPLE_ID");

		public string? SampleName => GetValueAsString("SAMPLE_NAME");

		public string? SampleLoc => GetValueAsString("SAMPLE_LOC");

		/// <summary>
		/// Checks presence only: a group whose text fails to parse still reports true while its
		/// properties return null.
		/// </summary>
		public bool HasComposition()
		{
			return Values.ContainsKey("CMYK_C") && Values.ContainsKey("CMYK_M") && Values.ContainsKey("CMYK_Y") && Values.ContainsKey("CMYK_K");
		}

		public double? CmykC => GetValueAsDouble("CMYK_C");

		public double? CmykM => GetValueAsDouble("CMYK_M");

		public double? CmykY => GetValueAsDouble("CMYK_Y");

		public double? CmykK => GetValueAsDouble("CMYK_K");

		public bool HasRgbValues()
		{
			return Values.ContainsKey("RGB_R") && Values.ContainsKey("RGB_G") && Values.ContainsKey("RGB_B");
		}

		public int? R => GetValueAsInt("RGB_R");

		public int? G => GetValueAsInt("RGB_G");

		public int? B => GetValueAsInt("RGB_B");

		public bool HasLabValues()
		{
			return Values.ContainsKey("LAB_L") && Values.ContainsKey("LAB_A") && Values.ContainsKey("LAB_B");
		}

		public double? LabL => GetValueAsDouble("LAB_L");

		public double? LabA => GetValueAsDouble("LAB_A");

		public double? LabB => GetValueAsDouble("LAB_B");

		public bool HasXyzValues()
		{
			return Values.ContainsKey("XYZ_X") && Values.ContainsKey("XYZ_Y") && Values.ContainsKey("XYZ_Z");
		}

		public double? XyzX => GetValueAsDouble("XYZ_X");

		public double? XyzY => GetValueAsDouble("XYZ_Y");

		public double? XyzZ => GetValueAsDouble("XYZ_Z");

		public bool HasSpectrum()
		{
			// Reading Spectrum here triggers extraction, so this call also fixes the cached
			// spectrum and format.
			return Spectrum != null && Spectrum.Any();
		}

		public IReadOnlyList<double>? Spectrum
		{
			get
			{
				if (!spectrumDataAlreadyExtracted)
				{
					ExtractSpectrumData();
				}

				return spectrum;
			}
		}

		public SpectrumFormat? SpectrumFormat
		{
			get
			{
				if (!spectrumDataAlreadyExtracted)
				{
					ExtractSpectrumData();
				}

				return spectrumFormat;
			}
		}

		private void ExtractSpectrumData()
		{
			if (spectrumDataAlreadyExtracted)
			{
				return;
			}

			// The flag is set before any parsing, so extraction is tried at most once per
			// instance, and keys added afterwards are ignored.
			spectrumDataAlreadyExtracted = true;
			var spectrumValues = new List<double>();

			string[] unofficialStartsOfSpectrumKeyword =
			{
				"SPECTRAL_NM_",
				"nm",
				"NM_",
				"R_"
			};
			// Each prefix is tried in turn, and a prefix counts only if its key for 500 exists,
			// for example "NM_500".
			foreach (var unofficialStartOfSpectrumKeyword in unofficialStartsOfSpectrumKeyword)
			{
				//Unofficial spectrum tags
				if (Values.Keys.Contains(unofficialStartOfSpectrumKeyword + "500"))
				{
					var spectrumKeywords = Values.Keys.Where(k => k.StartsWith(unofficialStartOfSpectrumKeyword)).ToList();
					// Keys are sorted as strings, which matches numeric order only while all
					// wavelengths have the same number of digits.
					spectrumKeywords.Sort();

					int numberOfValues = spectrumKeywords.Count;

					int startWaveLength = RemoveSpectrumKeywordAtBeginningAndConvert(spectrumKeywords[0], unofficialStartOfSpectrumKeyword);
					int secondWaveLength = RemoveSpectrumKeywordAtBeginningAndConvert(spectrumKeywords[1], unofficialStartOfSpectrumKeyword);

					// Example: keys NM_400, NM_410 through NM_700 give a start of 400, a second
					// wavelength of 410, an interval of 10 and 31 values, which GetSpectrumFormat
					// maps to a format.
					int interval = secondWaveLength - startWaveLength;

					spectrumFormat = Spectrometer.Abstractions.Constants.SpectrumFormat.GetSpectrumFormat(startWaveLength, interval, numberOfValues);

					foreach (string key in spectrumKeywords)
					{
						// double.Parse with the invariant culture means malformed text throws out
						// of the property getter rather than returning null.
						double value = double.Parse(Values[key], CultureInfo.InvariantCulture);
						spectrumValues.Add(value);
					}
				}
			}

			// When no prefix matched, the spectrum stays null, so HasSpectrum reports false.
			if (spectrumValues.Count > 0)
			{
				spectrum = spectrumValues;
			}
		}

		/// <summary>
		/// Strips the prefix and parses the rest: "NM_410" with prefix "NM_" gives 410.
		/// </summary>
		private static int RemoveSpectrumKeywordAtBeginningAndConvert(string spectrumString, string startTagToRemove)
		{
			return int.Parse(spectrumString.Substring(startTagToRemove.Length), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Uses the single-string overloads, so no multiple-value check applies here.
		/// </summary>
		private string? GetValueAsString(string tag)
		{
			return Iso12642ParsingService.GetValueAsStringOrNull(Values, tag);
		}

		private int? GetValueAsInt(string tag)
		{
			return Iso12642ParsingService.GetValueAsIntOrNull(Values, tag);
		}

		private double? GetValueAsDouble(string tag)
		{
			return Iso12642ParsingService.GetValueAsDoubleOrNull(Values, tag);
		}
	}
}
