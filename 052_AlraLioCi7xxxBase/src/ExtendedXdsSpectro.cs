/*
 * Wraps the text command channel inherited from XdsSpectro in typed helpers, each of which sends
 * one command through Execute and turns the reply into a value. Numbers are parsed with the
 * invariant culture and yield null on an unparsable reply. Lists are split on spaces and converted
 * all or nothing, and setters report success whenever the reply is non-empty. GetMeasurements
 * gathers the readings for a measurement mode, passes each through a SpectrumHelper scaling step
 * and then calls GetSpectralData. Reference green readings are fetched per aperture and converted
 * to the device's default spectrum format when their length does not match it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using GalsaTia;

namespace AlraLioCi7xxxBase
{
    /// <summary>
    /// Adds text-command helpers for AlraLioCi7510, AlraLioCi7610, AlraLioCi7810 and AlraLioCi7861 on top
    /// of XdsSpectro. Several helpers throw NotImplementedException for any other instrument type.
    /// </summary>
    public class ExtendedXdsSpectro : XdsSpectro
    {
        public ExtendedXdsSpectro(IObjectFactory objectFactory, InstrumentType instrumentType, string dllName) : base(objectFactory, instrumentType, dllName)
        {
        }

        /// <summary>
        /// Only the lens, flash, humidity, temperature and reference-green helpers call this guard.
        /// The spectral reads, illumination commands and wavelength-resolution commands send their
        /// command for any instrument type.
        /// </summary>
        private bool IsASupportedInstrument()
        {
            return InstrumentType.Equals(InstrumentType.AlraLioCi7510)
                   || InstrumentType.Equals(InstrumentType.AlraLioCi7610)
                   || InstrumentType.Equals(InstrumentType.AlraLioCi7810)
                   || InstrumentType.Equals(InstrumentType.AlraLioCi7861);
        }
        
        private bool IsANotSupportedInstrument()
        {
            return !IsASupportedInstrument();
        }

        /// <summary>
        /// AlraLioCi7510 and AlraLioCi7610 use R3601040, while AlraLioCi7810 and AlraLioCi7861 use
        /// R3601043. Any other instrument type throws.
        /// </summary>
        public SpectrumFormat DeviceDefaultSpectrumFormat()
        {
            if (InstrumentType.Equals(InstrumentType.AlraLioCi7510) ||
                InstrumentType.Equals(InstrumentType.AlraLioCi7610))
            {
                return SpectrumFormat.R3601040;
            }

            if (InstrumentType.Equals(InstrumentType.AlraLioCi7810) ||
                InstrumentType.Equals(InstrumentType.AlraLioCi7861))
            {
                return SpectrumFormat.R3601043;
            }

            throw new ArgumentOutOfRangeException(nameof(InstrumentType));
        }

        public string GetLensPosition()
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // Takes the last space-separated token of the reply, so a reply of "name A" gives "A"
            // and a reply with no spaces is returned whole.
            return base.Execute("pickup get name").Split(' ').Last();
        }

        public bool SetLensPosition(string position)
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // Success means only that the reply was non-empty; its content is not inspected.
            return !string.IsNullOrEmpty(base.Execute("pickup set " + position));
        }

        public int? GetFlashesPerMeasurement()
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // An empty or non-numeric reply returns null instead of throwing.
            if (int.TryParse(base.Execute("flashespermeasurement get"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }
            
            return null;
        }
        
        public bool SetFlashesPerMeasurement(int numberOfFlashes)
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // Accepts 1 through 4, so 3 passes here as well as the 1, 2 and 4 that
            // FlashesPerMeasurementMode defines.
            if ((1 > numberOfFlashes) || (4 < numberOfFlashes))
            {
                throw new ArgumentOutOfRangeException();
            }
            
            return !string.IsNullOrEmpty(base.Execute("flashespermeasurement set " + numberOfFlashes));
        }

        public double? MeasGetHumidity()
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // Humidity here and temperature below follow the same pattern: null for an empty or
            // non-numeric reply.
            if (double.TryParse(base.Execute("meas get humidity"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }
            
            return null;
        }

        public double? MeasGetTemperature()
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            if (double.TryParse(base.Execute("meas get tempinstrument"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }
            
            return null;
        }
        
        public double[] MeasGetWavelengths()
        {
            // There is no instrument guard here. Like the other spectral reads below, this returns
            // null on an empty reply or when any token fails to parse.
            return ListOfDoubleValues(base.Execute("meas get wavelengths"));
        }
        
        public double[] MeasGetSci()
        {
            return ListOfDoubleValues(base.Execute("meas get SPIN"));
        }
        
        public double[] MeasGetSce()
        {
            return ListOfDoubleValues(base.Execute("meas get SPEX"));
        }

        public double[] MeasGetDirect()
        {
            return ListOfDoubleValues(base.Execute("meas get DIRECT"));
        }

        public double[] MeasGetTotal()
        {
            return ListOfDoubleValues(base.Execute("meas get TOTAL"));
        }

        public double[] MeasGetHaze()
        {
            return ListOfDoubleValues(base.Execute("meas get HAZE"));
        }

        public Dictionary<MeasurementMode, double[]> GetMeasurements(MeasurementMode measurementMode)
        {
            // Holds only modes whose reading came back non-null, so a failed read leaves its key
            // out rather than adding null.
            var measurements = new Dictionary<MeasurementMode, double[]>();
            
            if (measurementMode == MeasurementMode.SciSce)
            {
                // SciSce is never a key in the result; it is split into separate Sci and Sce
                // entries.
                AddMeasurement(measurements, MeasurementMode.Sci, MeasGetSci());
                AddMeasurement(measurements, MeasurementMode.Sce, MeasGetSce());
            }
            else if (measurementMode == MeasurementMode.Sci)
            {
                AddMeasurement(measurements, MeasurementMode.Sci, MeasGetSci());
            } 
            else if (measurementMode == MeasurementMode.Sce)
            {
                AddMeasurement(measurements, MeasurementMode.Sce, MeasGetSce());
            } 
            else if (measurementMode == MeasurementMode.Total)
            {
                AddMeasurement(measurements, MeasurementMode.Total, MeasGetTotal());
            }
            else if (measurementMode == MeasurementMode.Direct)
            {
                AddMeasurement(measurements, MeasurementMode.Direct, MeasGetDirect());
            }
            else if (measurementMode == MeasurementMode.Haze)
            {
                AddMeasurement(measurements, MeasurementMode.Haze, MeasGetHaze());
            }
            else
            {
                // Any mode other than the six handled above throws before GetSpectralData runs.
                throw new ArgumentOutOfRangeException(nameof(measurementMode), measurementMode, SpectroLiteralsResx.ERROR);
            }
            
            // Runs after all requested readings have been fetched; nothing it returns goes into
            // the result.
            base.GetSpectralData(0, 0);
            
            // The check keeps the extra wavelengths command from being sent when debug logging is
            // off.
            if (Logger.IsDebugLogLevelEnabled())
            {
                Logger.LogDebug("wavelength: {0}", MeasGetWavelengths());
                
                foreach (var measurement in measurements)
                {
                    Logger.LogDebug("{0}: {1}", measurement.Key.Specular, measurement.Value);
                }
            }
            
            return measurements;
        }

        private static void AddMeasurement(IDictionary<MeasurementMode, double[]> measurements, MeasurementMode measurementMode, double[] measurement)
        {
            if (measurement != null)
            {
                // Null readings are skipped here, which is why GetMeasurements can return fewer
                // keys than the mode asks for. The indexer assignment replaces a repeated key
                // rather than throwing.
                measurements[measurementMode] = SpectrumHelper.ScaleSpectrumValuesFromRange0_100toRange0_1(measurement);
            }
        }

        public Dictionary<MeasurementMode, double[]> GetCurrentReferenceGreenData(string aperture, MeasurementMode measurementMode)
        {
            // Unlike GetMeasurements, a failed fetch is stored as a null value under its key.
            // Total and Direct data are stored under the Sci key, and Haze is not handled, so it
            // throws.
            var measurements = new Dictionary<MeasurementMode, double[]>();

            if (measurementMode.Equals(MeasurementMode.Sci))
            {
                measurements[MeasurementMode.Sci] = GetReferenceGreenDataFor(aperture, MeasurementMode.Sci);
            }
            else if (measurementMode.Equals(MeasurementMode.Sce))
            {
                measurements[MeasurementMode.Sce] = GetReferenceGreenDataFor(aperture, MeasurementMode.Sce);
            }
            else if (measurementMode.Equals(MeasurementMode.SciSce))
            {
                measurements[MeasurementMode.Sci] = GetReferenceGreenDataFor(aperture, MeasurementMode.Sci);
                measurements[MeasurementMode.Sce] = GetReferenceGreenDataFor(aperture, MeasurementMode.Sce);
            }
            else if (measurementMode.Equals(MeasurementMode.Total))
            {
                measurements[MeasurementMode.Sci] = GetReferenceGreenDataFor(aperture, MeasurementMode.Total);
            }
            else if (measurementMode.Equals(MeasurementMode.Direct))
            {
                measurements[MeasurementMode.Sci] = GetReferenceGreenDataFor(aperture, MeasurementMode.Direct);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(measurementMode));
            }

            return measurements;
        }

        private double[] GetReferenceGreenDataFor(string aperture, MeasurementMode measurementMode)
        {
            if (IsANotSupportedInstrument())
            {
                throw new NotImplementedException();
            }
            
            // The aperture is appended directly to GREEN, so aperture "10" produces "calplaque get
            // GREEN10 " followed by the mode's XdsCode.
            string executeString = "calplaque get GREEN" + aperture + " " + measurementMode.XdsCode;
            
            try
            {
                string executionResult = base.Execute(executeString);
                double[] references = ListOfDoubleValues(executionResult);

                if (references == null)
                {
                    return null;
                }
                
                // When the reply length differs from the device format's Step, the data is treated
                // as R3601043 and converted to the device format. For example, on AlraLioCi7510 a
                // reply whose length is not R3601040's Step is converted from R3601043.
                return DeviceDefaultSpectrumFormat().Step != references.Length ? SpectrumHelper.ConvertSpectrumFormat(references, SpectrumFormat.R3601043, DeviceDefaultSpectrumFormat()) : references;
            }
            catch (Exception ex)
            {
                // Any exception, including one from Execute or from the format conversion, is
                // logged at debug level and turned into null.
                Logger.LogDebug("Exception {0} for command {1}", ex, executeString);
                return null;
            }
        }

        public bool IsSphereillumLightOn()
        {
            // Ordinal, case-sensitive comparison, so a reply of "on", or "ON" with a trailing
            // space, gives false.
            return base.Execute("sphereillum get").Equals("ON");
        }

        public bool SphereillumLightOn()
        {
            return !string.IsNullOrEmpty(base.Execute("sphereillum set on"));
        }

        public bool SphereillumLightOff()
        {
            return !string.IsNullOrEmpty(base.Execute("sphereillum set off"));
        }

        /// <summary>
        /// Returns true without sending anything on instruments other than AlraLioCi7810 and
        /// AlraLioCi7861.
        /// </summary>
        public bool UseExtendedWlRangeIfPossible()
        {
            if (!InstrumentType.Equals(InstrumentType.AlraLioCi7810) &&
                !InstrumentType.Equals(InstrumentType.AlraLioCi7861))
            {
                return true;
            }

            // As with the other setters, any non-empty reply counts as success.
            return !string.IsNullOrEmpty(base.Execute("param set UseExtendedWLRange 1"));
        }

        /// <summary>
        /// Only AlraLioCi7810 and AlraLioCi7861 are queried. The setting counts as on only when the
        /// reply parses to exactly 1.
        /// </summary>
        public bool IsExtendedWlRangeUsed()
        {
            if (!InstrumentType.Equals(InstrumentType.AlraLioCi7810) &&
                !InstrumentType.Equals(InstrumentType.AlraLioCi7861))
            {
                return false;
            }

            var result = base.Execute("param get UseExtendedWLRange");

            if (string.IsNullOrEmpty(result))
            {
                return false;
            }

            return (int.TryParse(result, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var intResult) && 1 == intResult);
        }

        public bool SetWavelengthResolutionTo10Nm()
        {
            return SetWavelengthResolution(10);
        }

        public bool SetWavelengthResolution(int resolution)
        {
            // The value is sent as given with no range check, and success means a non-empty reply.
            return !string.IsNullOrEmpty(base.Execute("param set wlresolution " + resolution));
        }

        public int? GetWavelengthResolution()
        {
            var result = base.Execute("param get wlresolution");

            // Null covers both an empty reply and one that does not parse as an integer.
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            
            if (int.TryParse(result, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var intResult))
            {
                return intResult;
            }
            
            return null;
        }
        
        public double[] ListOfDoubleValues(string inputString)
        {
            return ListOfValues(inputString, ConvertToDouble);
        }

        /// <summary>
        /// Throws InvalidCastException at the first token that is not a number. ListOfValues
        /// catches it, so one bad token turns the whole reply into null; for example, "1.5 2.5 x"
        /// gives null.
        /// </summary>
        private static double[] ConvertToDouble(IEnumerable<string> array)
        {
            var resultList = new List<double>();
            
            foreach (string item in array)
            {
                if (double.TryParse(item, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result))
                {
                    resultList.Add(result);
                }
                else
                {
                    throw new InvalidCastException();
                }
            }

            return resultList.ToArray();
        }

        private T[] ListOfValues<T>(string inputString, Func<string[], T[]> conversionFunction)
        {
            try
            {
                // A null or empty reply gives null, not an empty array, so callers must check for
                // null.
                if (string.IsNullOrEmpty(inputString))
                {
                    return null;
                }
                
                // Only the space character separates values, and runs of spaces are collapsed. A
                // tab or newline between values stays inside a token, so that token fails to parse
                // and the result is null.
                string[] inputStringArr = inputString.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                return conversionFunction(inputStringArr);
            }
            catch (Exception ex)
            {
                Logger.LogDebug("Exception during conversion of {0}: {1}", inputString, ex);
                return null;
            }
        }

        public void GetFullErrorMessage(out string message)
        {
            // The code's text and LastErrorString are joined with a colon; for example, a code
            // that prints as 5 and the string Timeout give "5:Timeout".
            message = base.LastErrorCode.ToString() + ":" + base.LastErrorString;
        }
    }
}
