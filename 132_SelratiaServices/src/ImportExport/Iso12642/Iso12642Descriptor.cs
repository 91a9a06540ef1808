/*
 * Holds the header tags and lists read from an ISO 12642 file, and works out the lighting and
 * filter settings from them when first asked. Raw tag values build up in the multi-valued Metadata
 * dictionary through AddToMetadata. Weighting-function lines, the data format and the data sets
 * each have their own list. The descriptor and count properties read Metadata on every access.
 * Illumination, observer angle and filter type are worked out once, on first read, and cached
 * behind flags, so metadata added after that first read does not change them.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.ImportExport.Iso12642
{
    public class Iso12642Descriptor : IIso12642Descriptor
    {
        /// <summary>
        /// Any value that contains this text, in any letter case, is treated as absent rather than
        /// stored.
        /// </summary>
        private const string Unknown = "Unknown";
        
        private readonly IColibriLoggerSingleton logger;

        public Iso12642Descriptor(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
            Metadata = new Dictionary<string, IList<string>>();
            WeightingFunctions = new List<string>();
            DataFormat = new List<string>();
            DataSets = new List<IIso1264DataSet>();
            DataFormatKeyword = new List<string>();
        }
        
        //
        // File Descriptor
        //

        public string? FileStandard { get; set; }
        /// <summary>
        /// Uses the FILE_DESCRIPTOR tag first and falls back to DESCRIPTOR only when the first
        /// gives null.
        /// </summary>
        public string? FileDescriptor => GetMetadataAsString("FILE_DESCRIPTOR") ?? GetMetadataAsString("DESCRIPTOR");

        //
        // Non Assembled fields
        //

        public IDictionary<string, IList<string>> Metadata { get; }
        public IList<string> WeightingFunctions { get; }
        /// <summary>
        /// SetDataFormat replaces this whole list; the list object passed in is stored by
        /// reference.
        /// </summary>
        public IList<string> DataFormat { get; private set; }
        public IList<string> DataFormatKeyword { get; }
        public IList<IIso1264DataSet> DataSets { get; }

        // 
        // Assembled fields
        //

        public int? NumberOfFields => GetMetadataAsInt("NUMBER_OF_FIELDS");
        public int? NumberOfDataSet => GetMetadataAsInt("NUMBER_OF_SETS");
        public int? NumberOfRows => GetMetadataAsInt("LGOROWLENGTH");

        //
        // Lighting conditions
        //

        private bool illuminationAndObserverAngleAlreadyExtracted;
        private String? illumination;
        public string? Illumination
        {
            get
            {
                ExtractIlluminationAndObserverAngleIfNotAlreadyExtracted();
                return illumination;
            }
        }

        private int? observerAngle;
        public int? ObserverAngle
        {
            get
            {
                ExtractIlluminationAndObserverAngleIfNotAlreadyExtracted();
                return observerAngle;
            }
        }

        /// <summary>
        /// Checks three sources in order: the ILLUMINATION_NAME and OBSERVER_ANGLE tags, then the
        /// weighting-function lines, then the key=value pairs in MEASUREMENT_SOURCE. Each setter
        /// keeps the first accepted value, so earlier sources win and later ones only fill gaps.
        /// </summary>
        private void ExtractIlluminationAndObserverAngleIfNotAlreadyExtracted()
        {
            if (illuminationAndObserverAngleAlreadyExtracted)
            {
                return;
            }

            // The flag is set before any parsing. If a later step throws, further reads do not
            // retry and return whatever was set so far.
            illuminationAndObserverAngleAlreadyExtracted = true;

            // Illumination
            illumination = GetMetadataAsString("ILLUMINATION_NAME");

            // Observer angle
            string? obsAngle = GetMetadataAsString("OBSERVER_ANGLE");
            SetObserverAngleIfNotAlreadySetAndNewValueIsNotUnknown(obsAngle);

            // Stops as soon as both values are known, so later sources are never read.
            if(illumination != null && observerAngle != null)
            {
                return;
            }
            foreach (string weightingFunction in WeightingFunctions)
            {
                // Dots, commas, "degree" and the degree sign become spaces. For example, "Observer
                // 2°" becomes "Observer 2", which splits into a label and a value.
                List<string> data = Iso12642ParsingService.SplitString(weightingFunction.Replace(".", " ").Replace(",", " ").Replace("degree", " ").Replace("°", " ").Trim(), " ");
                // Only lines that give exactly two tokens, a label and a value, are used; other
                // lines are logged and skipped.
                if (2 != data.Count)
                {
                    this.logger.ErrorFormat("wrong weightingFunction line size {0} skip it", weightingFunction);
                    continue;
                }

                // The label match is a case-insensitive substring test, and illuminant is checked
                // first, so a label containing both words sets the illumination.
                if (data[0].Contains("ILLUMINANT", StringComparison.OrdinalIgnoreCase))
                {
                    SetIlluminationIfNotAlreadySetAndNewValueIsNotUnknown(data[1]);
                    continue;
                }

                if (data[0].Contains("OBSERVER", StringComparison.OrdinalIgnoreCase))
                {
                    SetObserverAngleIfNotAlreadySetAndNewValueIsNotUnknown(data[1]);
                    continue;
                }
            }
            if (illumination != null && observerAngle != null)
            {
                return;
            }

            // MEASUREMENT_SOURCE is the last fallback; if the tag is absent, any value still
            // unknown stays null.
            if (!Metadata.ContainsKey("MEASUREMENT_SOURCE"))
            {
                return;
            }

            Iso12642ParsingService.ThrowExceptionIfMultipleValuesDefinedForThisTag(Metadata, "MEASUREMENT_SOURCE");
            // Only the first value of the tag is used; it is split on spaces into tokens, and each
            // token must split on "=" into exactly two parts, such as "ObserverAngle=10".
            List<string> measurementSources = Iso12642ParsingService.SplitLineUsingSpaceAsSeparator(Metadata["MEASUREMENT_SOURCE"][0]);
            foreach (string measurementSource in measurementSources)
            {
                List<string> data = Iso12642ParsingService.SplitString(measurementSource, "=");
                if (2 != data.Count)
                {
                    this.logger.ErrorFormat("wrong measurementSource line size {0} skip it", measurementSource);
                    continue;
                }

                // Keys must match exactly, including letter case. Any other key goes to the
                // default branch and moves on to the next token.
                switch (data[0])
                {
                    case "Illumination":
                        SetIlluminationIfNotAlreadySetAndNewValueIsNotUnknown(data[1]);
                        break;
                    case "ObserverAngle":
                        SetObserverAngleIfNotAlreadySetAndNewValueIsNotUnknown(data[1]);
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Keeps the first accepted value: calls made once a value is set, with null, or with text
        /// containing Unknown change nothing.
        /// </summary>
        private void SetIlluminationIfNotAlreadySetAndNewValueIsNotUnknown(String? value)
        {
            if (illumination != null)
            {
                return;
            }

            if (value == null)
            {
                return;
            }

            if (value.Contains(Unknown, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            illumination = value;
        }

        private void SetObserverAngleIfNotAlreadySetAndNewValueIsNotUnknown(String? value)
        {
            if (observerAngle != null)
            {
                return;
            }

            if (value == null)
            {
                return;
            }

            if (value.Contains(Unknown, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The whole string must parse as an int. A raw OBSERVER_ANGLE value such as "2°" fails
            // here, because only weighting-function lines have the degree sign stripped. The
            // failure is logged and the angle stays null, so a later source can still fill it.
            if (int.TryParse(value, out int actualObsAngle))
            {
                observerAngle = actualObsAngle;
                return;
            }

            this.logger.ErrorFormat("cannot parse {0} as int", value);
        }

        //
        // Filter
        //

        private bool filterTypeAlreadyExtracted;
        /// <summary>
        /// Stays at the enum's default value when no source points to M1.
        /// </summary>
        private FilterType filterType;
        public FilterType FilterType
        {
            get
            {
                ExtractFilterTypeIfNotAlreadyExtracted();
                return filterType;
            }
        }
        /// <summary>
        /// The FILTER tag is checked first: exactly "M1" or "D50", case-sensitive, gives M1 and
        /// returns. Otherwise INSTRUMENTATION and MEASUREMENT_GEOMETRY are checked, and any "M1"
        /// inside them sets M1. No branch ever resets the value, so any single match is enough.
        /// </summary>
        private void ExtractFilterTypeIfNotAlreadyExtracted()
        {
            if (filterTypeAlreadyExtracted)
            {
                return;
            }
            // As with the lighting values, the flag is set first, so an exception below is not
            // retried on the next read.
            filterTypeAlreadyExtracted = true;

            if (Metadata.TryGetValue("FILTER", out IList<string>? filterTags))
            {
                Iso12642ParsingService.ThrowExceptionIfMultipleValuesDefinedForThisTag(Metadata, "FILTER");
                string filter = filterTags[0];
                // A FILTER value that is unknown or does not match still lets the checks below
                // run.
                if (!filter.Contains(Unknown, StringComparison.OrdinalIgnoreCase))
                {
                    if (filter == "M1" || filter == "D50")
                    {
                        filterType = FilterType.M1;
                        return;
                    }
                }
            }

            if (Metadata.TryGetValue("INSTRUMENTATION", out IList<string>? instrumentationTags))
            {
                Iso12642ParsingService.ThrowExceptionIfMultipleValuesDefinedForThisTag(Metadata, "INSTRUMENTATION");
                string instrumentation = instrumentationTags[0];
                if (instrumentation.Contains("M1"))
                {
                    filterType = FilterType.M1;
                }
            }

            if (Metadata.TryGetValue("MEASUREMENT_GEOMETRY", out IList<string>? measurementGeometryTags))
            {
                Iso12642ParsingService.ThrowExceptionIfMultipleValuesDefinedForThisTag(Metadata, "MEASUREMENT_GEOMETRY");
                string measurementGeometry = measurementGeometryTags[0];
                if (measurementGeometry.Contains("M1"))
                {
                    filterType = FilterType.M1;
                }
            }
        }

        public void SetDataFormat(List<string> dataFormat)
        {
            DataFormat = dataFormat;
        }

        /// <summary>
        /// Appends instead of overwriting, so a repeated tag keeps all its values in arrival order.
        /// The readers above that take a single value from such a tag only use its first entry.
        /// </summary>
        public void AddToMetadata(string key, string value)
        {
            if (!Metadata.ContainsKey(key))
            {
                Metadata[key] = new List<string>();
            }
            Metadata[key].Add(value);
        }

        private string? GetMetadataAsString(string tag) => Iso12642ParsingService.GetValueAsStringOrNull(Metadata, tag);
        private int? GetMetadataAsInt(string tag) => Iso12642ParsingService.GetValueAsIntOrNull(Metadata, tag);

    }
}
