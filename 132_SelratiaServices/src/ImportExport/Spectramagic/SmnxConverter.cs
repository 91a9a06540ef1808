/*
 * Turns the records of a parsed SMNX list section into the values an import needs: a creation
 * date, a spectrum in a supported spectrum format, custom property types and a conditions model. A
 * spectrum comes from the measured values when the record has them. Otherwise it is rebuilt from
 * the primary XYZ values through CIELab and the artificial spectrum calculator. A standard without
 * a spectrum borrows the spectrum format and measurement conditions of the sample whose
 * TargetNumber equals the standard's Number. The static supplementary step compacts each record's
 * titles and returns the label-to-id map that CreatePropertyTypesInRepositoryIfNotAlreadyExists
 * persists, so it has to run before that call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.StringUtils;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Spectramagic.ConversionModels;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Exceptions;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Spectramagic
{
    /// <summary>
    /// Holds only injected collaborators and no per-import state, so one instance can convert any
    /// number of records; the static helpers need no instance at all.
    /// </summary>
    public class SmnxConverter
    {
        public SmnxConverter(
            IArtificialSpectrumCalculator artificialSpectrumCalculator,
            IPropertyTypeRepository propertyTypeRepository,
            IPropertyTypeFactory propertyTypeFactory,
            IColibriLoggerSingleton logger,
            ISpectrumHelper spectrumHelper)
        {
            this.artificialSpectrumCalculator = artificialSpectrumCalculator;
            this.propertyTypeRepository = propertyTypeRepository;
            this.propertyTypeFactory = propertyTypeFactory;
            this.logger = logger;
            this.spectrumHelper = spectrumHelper;
        }

        /// <summary>
        /// Fallbacks used when a record names no usable observer or illuminant, and as the fixed
        /// conditions of artificial spectra that have no associated sample.
        /// </summary>
        private static StdObserver DefaultStdObserver => StdObserver.TenDegree;
        private static StdIlluminant DefaultStdIlluminant => StdIlluminant.D65;

        /// <summary>
        /// Only the values 2 and 10 are passed to StdObserver.FromInt; any other value, for example
        /// 0 when the file stores none, falls back to the ten-degree observer.
        /// </summary>
        private static StdObserver GetObserver(SmnxBaseData sampleBaseData)
        {
            return (sampleBaseData.ColorData.PrimaryObserverOfXyz == 2 || sampleBaseData.ColorData.PrimaryObserverOfXyz == 10)
                ? StdObserver.FromInt(sampleBaseData.ColorData.PrimaryObserverOfXyz)
                : DefaultStdObserver;
        }

        /// <summary>
        /// A null ColorData gives D65. IDs outside the listed set, such as 6, 8, 9 or 11, also fall
        /// back to D65 instead of failing.
        /// </summary>
        private static StdIlluminant GetIlluminant(SmnxBaseData smnxBaseData)
        {
            var smnxColorData = smnxBaseData.ColorData;

            return smnxColorData == null
                ? DefaultStdIlluminant
                : smnxColorData.PrimaryIlluminantId switch
                {
                    1 => StdIlluminant.A,
                    2 => StdIlluminant.C,
                    3 => StdIlluminant.D50,
                    4 => StdIlluminant.D65,
                    5 => StdIlluminant.F2,
                    7 => StdIlluminant.F7,
                    10 => StdIlluminant.F11,
                    12 => StdIlluminant.D55,
                    13 => StdIlluminant.D75,
                    _ => DefaultStdIlluminant
                };
        }

        /// <summary>
        ///     Converts a date specified as a string to a DAteTime, using the specified cultureInfo
        /// </summary>
        /// <returns>Returns true if conversion successful. Else false and errorMessage is not null nor empty</returns>
        public bool GetCreationDate(SmnxBaseData sample,
            CultureInfo cultureInfoToUse, out DateTime creationDate, out string errorMessage)
        {
            // UtcNow is the result when the record carries no Timestamp attribute, and that case
            // counts as success.
            creationDate = DateTime.UtcNow;
            errorMessage = string.Empty;
            
            sample.InstrumentAttributeList.TryGetValue(
                SmnxInstrumentAttribute.InstrumentAttribute.Timestamp, out var instrumentAttribute);

            if (instrumentAttribute == null)
                return true;
                
            // Get string to convert:
            var stringToConvert = instrumentAttribute.SettingsString;
            // Convert string to date:
            if (GetCreationDate(stringToConvert, cultureInfoToUse, out creationDate))
                return true;
            
            // The returned message names the sample so the caller can report it, and the log entry
            // keeps the raw string for diagnosis.
            errorMessage = string.Format(LiteralsResx.SMNX_DATECONVERSION_FAILED, sample.Name);
            logger.ErrorFormat("Cannot convert stringToConvert {0} CultureInfo.CurrentCulture: {1}", stringToConvert, CultureInfo.CurrentCulture);
            return false;    
            
        }

        /// <summary>
        ///     Converts a date specified as a string to a DAteTime, using the specified cultureInfo
        /// </summary>
        public bool GetCreationDate(string stringToConvert, CultureInfo cultureInfoToUse, out DateTime creationDate)
        {
            logger.DebugFormat("Trying to convert datetime string '{0}' with culture '{1}'.",stringToConvert, cultureInfoToUse);
            // DateTimeStyles.None means the string is read in the given culture's formats with no
            // assumed UTC or local adjustment.
            if(DateTime.TryParse(stringToConvert, cultureInfoToUse, DateTimeStyles.None,out creationDate))
                return true;
            logger.WarnFormat("Could not convert datetime string '{0}' with culture '{1}'.",stringToConvert, cultureInfoToUse);
            return false;
            
        }

        /// <summary>
        ///     Returns the converted spectrum. If the spectrum is null, an artificial spectrum will be created from the xyz-Values.
        ///     If no xyz-Values exist, null is returned.
        /// </summary>
        public double[]? GetConvertedSpectrum(
            SmnxBaseData sampleBaseData, SmnxListSection currentSamplesAndStandards, bool isStandard,
            SpectrumFormat defaultTargetSpectrumFormat, bool useHundredFormat, out SpectrumFormat? targetSpectrumFormat, out string errorMessage)
        {
            errorMessage = string.Empty;
            
            // Wavelength spacing derived from the range and the value count. For example, 400 to
            // 700 with 31 values gives 300 / 30 = 10.
            var step = (sampleBaseData.MaximumWaveLength - sampleBaseData.MinimumWaveLength) / (sampleBaseData.ColorData.RefCount - 1);
            
            SpectrumFormat? sourceSpectrumFormat = null;
            // A range, step and count that SpectrumFormat cannot describe is not an error here:
            // the source format stays null and the record takes the XYZ path below.
            try
            {
                sourceSpectrumFormat = SpectrumFormat.GetSpectrumFormat(sampleBaseData.MinimumWaveLength, step, sampleBaseData.ColorData.RefCount);
            }
            catch (SpectrumFormatException)
            {
            }

            // A null source format gives a null target, and that is what sends a record without a
            // recognised spectrum to the artificial spectrum path.
            targetSpectrumFormat = GetClosestColibriSpectrumFormat(sourceSpectrumFormat);

            // if spectrum measured, convert spectrum in colibri formats
            if (targetSpectrumFormat != null && sampleBaseData.ColorData?.RefTraValues != null)
            {
                // Resamples the measured values from the source layout into the supported target
                // layout.
                var convertedSpectrum = SpectrumHelper.ConvertSpectrumFormat(sampleBaseData.ColorData.RefTraValues!, sourceSpectrumFormat!,targetSpectrumFormat);
                // The measured path rescales only when the hundred format is not wanted, while the
                // artificial path multiplies by 100 only when it is wanted, so the two paths
                // adjust scale in opposite cases.
                if(!useHundredFormat)
                    spectrumHelper.RescaleFromHundred(convertedSpectrum);
                return convertedSpectrum;
            }

            // if only xyz values, calculate the closest artificial spectrum (simplified model)
            if (sampleBaseData.ColorData != null && sampleBaseData.ColorData.HasPrimaryXyz)
            {
                // this is a bug and will not work until later when all values are determined.
                // correct way  would be to set correct format in outer loop and pass it here already
                // it could work for standard (isStandard) but not for samples; therefore this workaround:
                if (isStandard)
                {
                    // get associated sample:
                    var associatedSample = currentSamplesAndStandards.SampleBaseDataList.Find(s => s.TargetNumber == sampleBaseData.Number);
                    // The recursive call runs with isStandard false, so it cannot recurse again.
                    // Its spectrum is discarded; it is made only to set targetSpectrumFormat and
                    // errorMessage from the associated sample.
                    if (associatedSample != null)
                    {
                        GetConvertedSpectrum(associatedSample, currentSamplesAndStandards, false,
                            defaultTargetSpectrumFormat, useHundredFormat, out targetSpectrumFormat, out errorMessage);
                    }
                }

                
                // Used when the record is a sample, when no associated sample exists, or when that
                // sample's own format was null.
                targetSpectrumFormat ??= defaultTargetSpectrumFormat;

                StdObserver observer = GetObserver(sampleBaseData);

                StdIlluminant illuminant = GetIlluminant(sampleBaseData);
                var illuminantCode = illuminant.ToString();

                // The light uses the same value count as the target format, so the Lab values and
                // the spectrum built from them refer to one wavelength grid.
                var light = Light.GetInstance(targetSpectrumFormat.ValuesCount, 
                    observer.Observer, illuminantCode,
                    BandpassCorrectedState.NotCorrected);
                // The XYZ values become CIELab under the record's illuminant and observer, because
                // the artificial spectrum calculator takes Lab triples as input.
                var colorCoord = ColorCoordinateCalculator.ColorCoordFromXYZxy(
                    new Selratia.Domain.Interfaces.Computation.ColorCoordXYZxy(sampleBaseData.ColorData.PrimaryXyz.X, sampleBaseData.ColorData.PrimaryXyz.Y, sampleBaseData.ColorData.PrimaryXyz.Z, 0, 0), light);
                
                var colorCoordinatesArray = new List<double[]>(1);
                colorCoordinatesArray.Add(new double[] { colorCoord.L, colorCoord.a, colorCoord.b });
                
                // A single Lab triple with a single illuminant yields one spectrum with
                // ValuesCount values.
                var artificialSpectrum = this.artificialSpectrumCalculator.GetArtificialSpectrum(
                    colorCoordinatesArray, new List<StdIlluminant>(1) {illuminant}, observer,
                    targetSpectrumFormat.ValuesCount, BandpassCorrectedState.NotCorrected);
                    
                    
                // Check if artificial spectrum has identical CIELab values:
                var artificialSpectrumCopy = new double[artificialSpectrum.Length];
                // The check works on a copy, so the array returned below is the calculator's own
                // output.
                Array.Copy(artificialSpectrum, artificialSpectrumCopy, artificialSpectrum.Length);
                var artificialSpectrumColorCoord = ColorCoordinateCalculator.LabChFromSpectrum(artificialSpectrumCopy, light);
                // A difference above 0.1 in L, a or b only sets a warning message. The spectrum is
                // still returned, so callers should treat a non-empty errorMessage together with a
                // non-null result as a warning.
                if((Math.Abs(colorCoord.L - artificialSpectrumColorCoord.L) > 0.1) || 
                   (Math.Abs(colorCoord.b - artificialSpectrumColorCoord.b) > 0.1) ||
                   (Math.Abs(colorCoord.a - artificialSpectrumColorCoord.a) > 0.1))
                    errorMessage = string.Format(LiteralsResx.SMNX_IMPORT_ARTIFICIAL_SPECTRUM_DOES_NOT_MATCH, sampleBaseData.Name);    
                
                
                if (useHundredFormat)
                {
                    for (var i = 0; i < artificialSpectrum.Length; i++)
                    {
                        artificialSpectrum[i] *= 100;
                    }
                }
                return artificialSpectrum;
            }
            // Reached when there is no usable measured spectrum and no primary XYZ values; the
            // null result tells the caller to skip the record.
            errorMessage = string.Format(LiteralsResx.SAMPLE_NOT_IMPORTED, sampleBaseData.Name);
            return null;
        }

        /// <summary>
        /// Picks one of the supported target formats from the step and the covered range. Step 5,
        /// 360 to 780 gives R3801036. Step 10, 400 to 700 gives R4001031 because it does not start
        /// at or below 380. Step 20 gives R4002016. Any other step, such as 15, also gives
        /// R4001031.
        /// </summary>
        public static SpectrumFormat? GetClosestColibriSpectrumFormat(SpectrumFormat? sourceSpectrumFormat)
        {
            if (sourceSpectrumFormat == null)
                return null;

            if (sourceSpectrumFormat.Step <= 10)
            {
                if (sourceSpectrumFormat.FirstValue <= 380 && sourceSpectrumFormat.LastValue >= 730)
                    return SpectrumFormat.R3801036;

                return SpectrumFormat.R4001031;
            }

            if (sourceSpectrumFormat.Step == 20)
                return SpectrumFormat.R4002016;

            return SpectrumFormat.R4001031;
        }

        /// <summary>
        /// Changes the records in place: blank supplementary titles are dropped and the rest are
        /// moved down. The method returns a map from cleaned title (the default label) to a
        /// whitespace-free property id. A title seen in several records is added once and keeps its
        /// first id.
        /// </summary>
        public static IDictionary<string, string>
            ManageSmnxBaseDataSupplementaryAndCollectCustomProperties(IList<SmnxBaseData> smnxBaseDataList)
        {
            IDictionary<string, string> customPropertyDefaultLabelIds = new Dictionary<string, string>();

            foreach (var sample in smnxBaseDataList)
            {
                var supplementaryCount = sample.SupplementaryCount;
                var newSupplementaryIndex = 0;

                // Reads at the original index and writes at newSupplementaryIndex, which never
                // runs ahead of it, so no entry is overwritten before it is read. For example,
                // titles A, blank, B with count 3 leave A and B in the first two slots and a count
                // of 2.
                for (var supplementaryIndex = 0; supplementaryIndex < sample.SupplementaryCount; supplementaryIndex++)
                {
                    var supplementaryTitle = sample.Title[supplementaryIndex];
                    var numericTitle = sample.NumericTitle[supplementaryIndex];

                    if (string.IsNullOrWhiteSpace(supplementaryTitle))
                    {
                        supplementaryCount--;
                    }
                    else
                    {
                        supplementaryTitle.RemoveSpecialCharacters();
                        numericTitle.RemoveSpecialCharacters();
                        // The property id is the title without whitespace, so titles that differ
                        // only in spacing share one id.
                        var customPropertyId = supplementaryTitle.RemoveWhitespaces();

                        if (customPropertyId.Length > 20)
                        {
                            customPropertyId = customPropertyId.Substring(0, 19);
                        }

                        if (!customPropertyDefaultLabelIds.ContainsKey(supplementaryTitle))
                            customPropertyDefaultLabelIds.Add(supplementaryTitle, customPropertyId);
                        sample.Title[newSupplementaryIndex] = supplementaryTitle;
                        sample.NumericTitle[newSupplementaryIndex] = numericTitle;
                        sample.Numeric[newSupplementaryIndex] = sample.Numeric[supplementaryIndex];
                        newSupplementaryIndex++;
                    }
                }

                // Entries beyond the new count are left as they were; readers should trust only
                // the first SupplementaryCount slots.
                sample.SupplementaryCount = supplementaryCount;
            }

            return customPropertyDefaultLabelIds;
        }

        public void CreatePropertyTypesInRepositoryIfNotAlreadyExists(
            IDictionary<string, string> customPropertyDefaultLabelIds)
        {
            // Map keys are default labels and values are property ids, which is why Value and Key
            // are passed in that order.
            foreach (var customPropertyDefaultKv in customPropertyDefaultLabelIds)
                CreatePropertyTypeInRepositoryIfNotAlreadyExists(customPropertyDefaultKv.Value,
                    customPropertyDefaultKv.Key);
        }

        public void CreatePropertyTypeInRepositoryIfNotAlreadyExists(string propertyTypeId, string defaultLabel)
        {
            var propertyTypeFilterSet = new PropertyTypeFilterSet();
            propertyTypeFilterSet.AddPropertyTypeIds(propertyTypeId);

            // A nonzero count for this id means the property type exists already; it is never
            // updated, even when the label differs.
            if (propertyTypeRepository.Count(propertyTypeFilterSet, CancellationToken.None) != 0)
                return;
            // New types are created as string properties usable on both standards and samples,
            // with the title as default label.
            var newPropertyType = propertyTypeFactory.Create(
                propertyTypeId,
                new List<CustomPropertiesType> { CustomPropertiesType.STANDARD, CustomPropertiesType.SAMPLE },
                PropertyDataType.STRING,
                string.Empty, string.Empty, string.Empty, defaultLabel, 0, false, false, null,
                string.Empty, string.Empty);

            propertyTypeRepository.Save(newPropertyType, CancellationToken.None);
        }

        /// <summary>
        /// Builds the measurement conditions for one record. Records with XYZ but no measured
        /// spectrum get artificial-origin conditions copied from an associated sample or from the
        /// defaults. All other records read instrument attributes, and each field falls back from
        /// the attribute, to the mapping entry for the record's TargetName, to the defaults.
        /// </summary>
        public static ConditionsModel GetConditionsModel(SmnxBaseData sampleBaseData,
            SmnxListSection currentSamplesAndStandards, bool isStandard, string spectrumConditionsPrefix,
            ConditionsModel defaultConditionsModel,
            IDictionary<string, ConditionsModel> spectrumConditionsTargetMapping)
        {
            var conditionsModel = new ConditionsModel();

            // This matches the cases where GetConvertedSpectrum builds an artificial spectrum, so
            // origin and spectrum agree.
            if (sampleBaseData.ColorData != null && sampleBaseData.ColorData.HasPrimaryXyz == true && sampleBaseData.ColorData.RefTraValues == null)
            {
                conditionsModel.Origin = SpectrumOriginType.Artificial;
                ConditionsModel? associatedConditionsModel = null;
                if (isStandard)
                {
                    var associatedSample = currentSamplesAndStandards.SampleBaseDataList.Find(s => s.TargetNumber == sampleBaseData.Number);
                    if (associatedSample != null)
                    {
                        // The same association as in GetConvertedSpectrum, so a standard gets the
                        // conditions of the sample whose format it borrowed.
                        associatedConditionsModel = GetConditionsModel(associatedSample, currentSamplesAndStandards, false,
                            spectrumConditionsPrefix, defaultConditionsModel, spectrumConditionsTargetMapping);

                        conditionsModel.Mode = associatedConditionsModel.Mode;
                        conditionsModel.Geometry = associatedConditionsModel.Geometry;
                        conditionsModel.Specular = associatedConditionsModel.Specular;
                        conditionsModel.InstrumentSupplier = associatedConditionsModel.InstrumentSupplier;
                        // The prefix marks the instrument type of conditions that belong to an
                        // artificial spectrum.
                        conditionsModel.InstrumentType = spectrumConditionsPrefix + associatedConditionsModel.InstrumentType;
                        conditionsModel.InstrumentSerialNumber = associatedConditionsModel.InstrumentSerialNumber;
                        conditionsModel.Aperture = associatedConditionsModel.Aperture;
                        conditionsModel.CutOff = associatedConditionsModel.CutOff;
                        conditionsModel.Illuminant = associatedConditionsModel.Illuminant;
                        conditionsModel.Observer = associatedConditionsModel.Observer;
                    }
                }

                if (associatedConditionsModel == null)
                {
                    conditionsModel.Mode = defaultConditionsModel.Mode;
                    conditionsModel.Geometry = defaultConditionsModel.Geometry;
                    conditionsModel.Specular = defaultConditionsModel.Specular;
                    conditionsModel.InstrumentSupplier = defaultConditionsModel.InstrumentSupplier;
                    conditionsModel.InstrumentType = spectrumConditionsPrefix + defaultConditionsModel.InstrumentType;
                    conditionsModel.InstrumentSerialNumber = defaultConditionsModel.InstrumentSerialNumber;
                    conditionsModel.Aperture = defaultConditionsModel.Aperture;
                    conditionsModel.CutOff = defaultConditionsModel.CutOff;
                    // With no associated sample, the illuminant and observer are the fixed
                    // fallbacks, not the defaults model's values.
                    conditionsModel.Illuminant = DefaultStdIlluminant;
                    conditionsModel.Observer = DefaultStdObserver;
                }
            }
            else
            {
                // In this branch a field whose attribute is absent keeps the value of a fresh
                // ConditionsModel; the mapping and default fallbacks apply only when the attribute
                // exists.
                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.InstrumentName, out var instrumentAttribute);

                // Computed once because every attribute block below uses the same fallback.
                var containsTargetName = spectrumConditionsTargetMapping.ContainsKey(sampleBaseData.TargetName);

                if (instrumentAttribute != null)
                {
                    conditionsModel.InstrumentType = instrumentAttribute.SettingsString;
                    // An empty attribute string is replaced by the mapping value, and an empty
                    // mapping value by the default.
                    if (string.IsNullOrEmpty(conditionsModel.InstrumentType) && containsTargetName)
                    {
                        conditionsModel.InstrumentType =
                            spectrumConditionsTargetMapping[sampleBaseData.TargetName].InstrumentType;
                    }

                    if (string.IsNullOrEmpty(conditionsModel.InstrumentType))
                    {
                        conditionsModel.InstrumentType = defaultConditionsModel.InstrumentType;
                    }
                }

                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.Otherinformation, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    conditionsModel.InstrumentSerialNumber = instrumentAttribute.SettingsString;
                    if (string.IsNullOrEmpty(conditionsModel.InstrumentSerialNumber) && containsTargetName)
                    {
                        conditionsModel.InstrumentSerialNumber =
                            spectrumConditionsTargetMapping[sampleBaseData.TargetName].InstrumentSerialNumber;
                    }

                    if (string.IsNullOrEmpty(conditionsModel.InstrumentSerialNumber))
                    {
                        conditionsModel.InstrumentSerialNumber = defaultConditionsModel.InstrumentSerialNumber;
                    }
                }

                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.Targetreading, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    // 0 means not stated and takes the mapping or default geometry. 1, 2 and 6 map
                    // to d/8; 3 and 7 to 45/0; 4 to circular multi-angle; 5 to transmission. Any
                    // other value stops the import with an exception.
                    switch (instrumentAttribute.Settings)
                    {
                        case 0:
                            conditionsModel.Geometry = containsTargetName
                                ? spectrumConditionsTargetMapping[sampleBaseData.TargetName].Geometry
                                : defaultConditionsModel.Geometry;
                            break;
                        case 1:
                        case 2:
                        case 6:
                            conditionsModel.Geometry = GeometryType.GEOMETRY_D8.Code;
                            break;
                        case 3:
                        case 7:
                            conditionsModel.Geometry = GeometryType.GEOMETRY_45_0.Code;
                            break;
                        case 4:
                            conditionsModel.Geometry = GeometryType.GEOMETRY_MA3_Circular.Code;
                            break;
                        case 5:
                            conditionsModel.Geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
                            break;
                        default:
                            throw new Exception(
                                string.Format(LiteralsResx.SMNX_UNSUPPORTED_GEOMETRY, instrumentAttribute.SettingsString));
                    }   
                }
                

                // Runs after the geometry block, so the specular setting 3 replaces whatever
                // geometry Targetreading chose with the combined SCI/SCE geometry.
                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    // 0 takes the mapping or default specular, 1 gives SPIN and 2 gives SPEX.
                    // Values with no branch leave Specular unset, without an error.
                    if (instrumentAttribute.Settings == 0)
                    {
                        conditionsModel.Specular = containsTargetName
                            ? spectrumConditionsTargetMapping[sampleBaseData.TargetName].Specular
                            : defaultConditionsModel.Specular;
                    }
                    else if (instrumentAttribute.Settings == 1)
                    {
                        conditionsModel.Specular = SpecularType.SPIN.SpecularTypeCode;
                    }
                    else if (instrumentAttribute.Settings == 2)
                    {
                        conditionsModel.Specular = SpecularType.SPEX.SpecularTypeCode;
                    }
                    else if (instrumentAttribute.Settings == 3)
                    {
                        conditionsModel.Geometry = GeometryType.GEOMETRY_D8_SCI_SCE.Code;

                        sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent,
                            out instrumentAttribute);
                        if (instrumentAttribute != null && instrumentAttribute.Settings == 101)
                            conditionsModel.Specular = SpecularType.SPIN.SpecularTypeCode;
                        else if (instrumentAttribute != null && instrumentAttribute.Settings == 102)
                            conditionsModel.Specular = SpecularType.SPEX.SpecularTypeCode;
                    }
                }
                
                // Some exceptions, where there is no separation between spin and spex variants:
                if (conditionsModel.Geometry == GeometryType.GEOMETRY_TRANSMISSION.Code)
                {
                    // Transmission carries no SCI/SCE distinction, so the wildcard replaces any
                    // specular code chosen above.
                    conditionsModel.Specular = SpecularType.Wildcard.SpecularTypeCode;
                }

                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.MeasurementArea, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    conditionsModel.Aperture = instrumentAttribute.SettingsString;
                    if (string.IsNullOrEmpty(conditionsModel.Aperture) && containsTargetName)
                    {
                        conditionsModel.Aperture = spectrumConditionsTargetMapping[sampleBaseData.TargetName].Aperture;
                    }

                    if (string.IsNullOrEmpty(conditionsModel.Aperture))
                    {
                        conditionsModel.Aperture = defaultConditionsModel.Aperture;
                    }
                }

                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.UvSetting, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    // 0 takes the mapping cutoff when TargetName is mapped and that cutoff has a
                    // value, otherwise 0. If TargetName is not mapped, the default cutoff is used.
                    if (instrumentAttribute.Settings == 0)
                    {
                        if (containsTargetName)
                        {
                            var invalidCutOff = false;
                            // A null mapping entry or a missing cutoff, including a failure while
                            // reading them, counts as invalid and yields a cutoff of 0.
                            try
                            {
                                if (spectrumConditionsTargetMapping[sampleBaseData.TargetName] == null ||
                                    !spectrumConditionsTargetMapping[sampleBaseData.TargetName].CutOff.HasValue)
                                    invalidCutOff = true;
                            }
                            catch
                            {
                                invalidCutOff = true;
                            }

                            conditionsModel.CutOff = invalidCutOff
                                ? 0
                                : spectrumConditionsTargetMapping[sampleBaseData.TargetName].CutOff;
                        }
                        else
                        {
                            conditionsModel.CutOff =
                                defaultConditionsModel.CutOff;
                        }
                    }
                    else if (instrumentAttribute.Settings == 1)
                    {
                        conditionsModel.CutOff = 0;
                    }
                    else if (instrumentAttribute.Settings == 2 || instrumentAttribute.Settings == 4 ||
                             instrumentAttribute.Settings == 5 || instrumentAttribute.Settings == 8 ||
                             instrumentAttribute.Settings == 12)
                    {
                        conditionsModel.CutOff = 400;
                    }
                    else if (instrumentAttribute.Settings == 3 || instrumentAttribute.Settings == 6 ||
                             instrumentAttribute.Settings == 7 ||
                             instrumentAttribute.Settings == 13)
                    {
                        conditionsModel.CutOff = 420;
                    }
                    else if ((instrumentAttribute.Settings == 14 || instrumentAttribute.Settings == 15
                                                                 || instrumentAttribute.Settings == 18 || instrumentAttribute.Settings == 16 || instrumentAttribute.Settings == 17))
                    {
                        // For these settings the cutoff depends on the group code stored in the
                        // SpecularComponent attribute: 301 gives 0, 302 and 303 give 400. The
                        // original UV setting is kept because instrumentAttribute is reused for
                        // that lookup.
                        var settings = instrumentAttribute.Settings;
                        sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent, out instrumentAttribute);
                        if (instrumentAttribute != null && instrumentAttribute.Settings == 301)
                            conditionsModel.CutOff = 0;
                        else if (instrumentAttribute != null && instrumentAttribute.Settings == 302)
                            conditionsModel.CutOff = 400;
                        else if (instrumentAttribute != null && instrumentAttribute.Settings == 303)
                            conditionsModel.CutOff = 400;

                        // Settings 16 and 17 lift a 400 cutoff to 420. For example, setting 16
                        // with group code 302 ends at 420, while setting 14 with 302 stays at 400.
                        if (conditionsModel.CutOff == 400)
                        {
                            if (settings == 16 || settings == 17) conditionsModel.CutOff = 420;
                        }
                    }
                }


                // Read last among the attributes, so a transmission measurement type overrides any
                // geometry and specular set above.
                sampleBaseData.InstrumentAttributeList.TryGetValue(SmnxInstrumentAttribute.InstrumentAttribute.MeasurementType, out instrumentAttribute);
                if (instrumentAttribute != null)
                {
                    switch (instrumentAttribute.Settings)
                    {
                        // 0 means not stated: the mapping mode is used when present, otherwise the
                        // default mode.
                        case 0:
                            conditionsModel.Mode = "";
                            if (string.IsNullOrEmpty(conditionsModel.Mode) && containsTargetName)
                            {
                                conditionsModel.Mode = spectrumConditionsTargetMapping[sampleBaseData.TargetName].Mode;
                            }

                            if (string.IsNullOrEmpty(conditionsModel.Mode))
                            {
                                conditionsModel.Mode = defaultConditionsModel.Mode;
                            }

                            break;
                        case 1: // target
                        case 4:
                        case 6:
                        case 7:
                            conditionsModel.Mode = "Reflectance";
                            break;
                        case 2: // transmission
                        case 5:
                            conditionsModel.Mode = "Transmission";
                            conditionsModel.Geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
                            conditionsModel.Specular = SpecularType.Wildcard.SpecularTypeCode;
                            break;
                        default:
                            // Unknown measurement types stop the import rather than guessing a
                            // mode.
                            throw new Exception(string.Format(LiteralsResx.SMNX_UNSUPPORTED_MEASUREMENT_TYPE,instrumentAttribute.SettingsString));
                    }
                }
                
                // Illuminant and observer always come from the record's own color data here, with
                // the same fallbacks as the spectrum conversion.
                conditionsModel.Illuminant = GetIlluminant(sampleBaseData);
                conditionsModel.Observer = GetObserver(sampleBaseData);
            }

            return conditionsModel;
        }

        #region Private fields

        /// <summary>
        /// Supplies the artificial spectrum built from Lab values for records without a measured
        /// spectrum.
        /// </summary>
        private readonly IArtificialSpectrumCalculator artificialSpectrumCalculator;

        /// <summary>
        /// Used together with the factory to look up property types by id and create the missing
        /// ones.
        /// </summary>
        private readonly IPropertyTypeRepository propertyTypeRepository;
        private readonly IPropertyTypeFactory propertyTypeFactory;
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Used only to rescale converted measured spectra when the hundred format is off.
        /// </summary>
        private readonly ISpectrumHelper spectrumHelper;
        #endregion

        /// <summary>
        /// GroupTraits settings of the records that form one measurement group (SCI/SCE pair, white/black
        /// pair, multi-angle and UV three-phase triples), the first record of a group first. SCI/SCE
        /// (101, 102) and UV three-phase (301, 302, 303) are the codes GetConditionsModel reads; white/black
        /// and multi-angle follow the same numbering by group.
        /// </summary>
        public enum OperatingModeEnum
        {
            /// <summary>
            /// The two SCI/SCE codes that GetConditionsModel checks after a specular setting of 3.
            /// </summary>
            SCI_SCE = 101,
            SCI_SCE_STD = 102,
            WHITE_BLACK = 201,
            BLACK = 202,
            /// <summary>
            /// Group codes that set the cutoff for UV settings 14 to 18: the first gives 0, the
            /// other two give 400.
            /// </summary>
            UV_3PHASE = 301,
            UV_3PHASE_0UV = 302,
            UV_3PHASE_UV_ADJ = 303,
            MULTIANGLE = 401,
            MULTIANGLE_3 = 402,
            MULTIANGLE_9 = 403,
        }

        /// <summary>
        /// Targetreading settings as GetConditionsModel maps them to a geometry.
        /// </summary>
        public enum TargetreadingEnum
        {
            /// <summary>
            /// The Targetreading value that GetConditionsModel maps to the circular multi-angle
            /// geometry.
            /// </summary>
            MULTIANGLE = 4,
        }
    }
}
