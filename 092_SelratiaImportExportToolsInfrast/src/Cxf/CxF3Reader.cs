/*
 * Converts a deserialized CxF3 document into import samples, plus warnings for problems that do
 * not stop the import. ReadSamples picks a fallback date. ReadSamplesInternal then deserializes
 * any SpotInkCharacterisation elements from the custom resources and converts every object in the
 * resource collection. ConvertObject groups each object's spectra by color specification and turns
 * each group into a measurement, taking its conditions from the matching color specification or
 * from the caller's fallback conditions. It then adds either a substrate or a sample with limits
 * and recipes. ProcessSpotInks runs after all objects exist, because it looks up and edits the
 * finished samples, and every stage appends to one shared warnings list.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Microsoft.Extensions.Logging;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.ImportExportTools.Abstractions.Interfaces;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Object = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.Object;

namespace Selratia.ImportExportTools.Infrastructure.Cxf;

/// <summary>
/// Reads samples from CxF3 documents.
/// </summary>
public class CxF3Reader(
  ILogger<CxF3Reader> logger,
  IImportExportDateTimeProvider dateTimeProvider,
  CxF3SpectrumConverter cxF3SpectrumConverter
) : ICxF3Reader
{
  #region read and helper methods

  /// <summary>
  /// This method reads information part from Cxf file and returns the contained samples and warnings.
  /// </summary>
  /// <param name="cxf3">The Cxf object</param>
  /// <param name="factsConditionsFallback">The facts conditions predefined by the machine if the file does not contain any condition</param>
  /// <returns><see cref="ImportSampleResult"/> with the samples and warnings</returns>
  public ImportSampleResult ReadSamples(
    CxF cxf3,
    ImportExportFactsConditions factsConditionsFallback
  )
  {
    // When CxF does not have any creation date defined, we will use the current time
    var defaultDateTime = GetDefaultDateTime(cxf3);
    // The file-level date is computed once here and passed down, so every object without a usable
    // creation date of its own gets the same timestamp.
    return ReadSamplesInternal(defaultDateTime, cxf3, factsConditionsFallback);
  }

  /// <summary>
  /// Returns the file's creation date converted to UTC when it is present and parses. A missing
  /// FileInformation, a blank string or an unparseable value all fall back to DateTime.UtcNow, read
  /// from the system clock rather than from the injected dateTimeProvider.
  /// </summary>
  private static DateTime GetDefaultDateTime(CxF cxf)
  {
    var creationDate = cxf.FileInformation?.CreationDate ?? "";
    if (
      !string.IsNullOrWhiteSpace(creationDate)
      && ConvertDateTime(creationDate, out var dateTime)
    )
      return dateTime;

    // CxF does not have any creation date defined, let's use the current time
    return DateTime.UtcNow;
  }

  private static bool ConvertDateTime(string dateString, out DateTime parsedDateTime)
  {
    // Invariant culture keeps parsing independent of the server locale, and AdjustToUniversal
    // converts a value that carries an offset or zone to UTC. Returns false, with
    // DateTime.MinValue in the out value, for null, empty or unparseable input.
    return DateTime.TryParse(
      dateString,
      DateTimeFormatInfo.InvariantInfo,
      DateTimeStyles.AdjustToUniversal,
      out parsedDateTime
    );
  }

  private ImportSampleResult ReadSamplesInternal(
    DateTime defaultDateTime,
    CxF cxf,
    ImportExportFactsConditions factsConditionsFallback
  )
  {
    var spotInkCharacterisations =
      new List<SpotInkCharacterisation>();
    // Only elements whose local name is exactly SpotInkCharacterisation are considered. A missing
    // CustomResources gives an empty loop, so files without spot inks are read normally.
    foreach (
      var elem in
        cxf.CustomResources?.Any.Where(elem => elem.LocalName == "SpotInkCharacterisation")
          ?? []
    )
      try
      {
        var node = new XmlNodeReader(elem);
        // A new serializer is built for each element. An element that fails to deserialize, or
        // deserializes to another type, is logged and rethrown, so one bad spot ink entry aborts
        // the whole read instead of becoming a warning.
        var xmlSerializer = new XmlSerializer(
          typeof(SpotInkCharacterisation)
        );
        if (
          xmlSerializer.Deserialize(node) is not SpotInkCharacterisation
            spotInkCharacterisation
        )
          throw new Exception(
            "Found spotInkCharacterization but was not able to read it."
          );

        spotInkCharacterisations.Add(spotInkCharacterisation);
      }
      catch (Exception ex)
      {
        logger.LogError(ex, "Could not extract spot ink characterization in CxF3.");
        throw;
      }

    return ReadSamplesInternal(
      defaultDateTime,
      cxf,
      factsConditionsFallback,
      spotInkCharacterisations
    );
  }

  /// <summary>
  /// Converts objects in document order into one shared samples list, then runs spot ink processing
  /// over the finished list, because that step finds samples by id and changes them in place.
  /// </summary>
  private ImportSampleResult ReadSamplesInternal(
    DateTime defaultDateTime,
    CxF cxf,
    ImportExportFactsConditions factsConditionsFallback,
    IReadOnlyCollection<SpotInkCharacterisation> spotInkCharacterisations
  )
  {
    var samples = new List<ImportExportAbstractSample>();
    var warnings = new List<ImportExportWarning>();
    // Requires Resources and its ObjectCollection to be non-null, since both are dereferenced
    // directly.
    foreach (var obj in cxf.Resources.ObjectCollection)
      ConvertObject(
        defaultDateTime,
        cxf,
        factsConditionsFallback,
        obj,
        samples,
        warnings
      );

    // Extending with inks
    ProcessSpotInks(samples, spotInkCharacterisations, warnings);

    return new ImportSampleResult(samples, warnings);
  }

  /// <summary>
  /// Builds one sample from a CxF object and appends it to samples. Its spectra become
  /// measurements, one per color specification group, and the object type decides between a
  /// substrate and a full sample.
  /// </summary>
  private void ConvertObject(
    DateTime defaultDateTime,
    CxF cxf,
    ImportExportFactsConditions factsConditionsFallback,
    Object o,
    ICollection<ImportExportAbstractSample> samples,
    List<ImportExportWarning> warnings
  )
  {
    // An object date that is missing, unparseable or equal to DateTime.MinValue is replaced by the
    // file-level default.
    if (!ConvertDateTime(o.CreationDate, out var date) || date == DateTime.MinValue)
      // Some CxF objects do not have any creation date
      date = defaultDateTime;
    var type = CxF3ObjectType.GetSampleType(
      o.ObjectType
    );
    // uploadedDate comes from the injected provider, unlike the default date, which reads the
    // system clock.
    var uploadedDate = dateTimeProvider.UtcNow;
    #region Bundling spectra per color specification
    var id = o.Id;
    var name = o.Name;
    var globalUniqueId = o.GUID;
    // Maps each color specification id to the spectra measured with it; a new key is added on the
    // first spectrum that uses it.
    var colorSensorHash =
      new Dictionary<string, List<GenericCxFSpectrum>>();
    // evaluateNext and firstSpectraSet remember the most recently created group, so an "OL/OD"
    // spectrum that follows can join it.
    var evaluateNext = false;
    var firstSpectraSet = new List<GenericCxFSpectrum>();
    foreach (
      var spectrum in
        o.ColorValues ?? [])
    {
      GenericCxFSpectrum spectrum1;
      var hType = spectrum.GetType();
      // Exact type checks keep only reflectance and transmittance spectra; any other color value,
      // including a subclass of either, is skipped.
      if (hType == typeof(ReflectanceSpectrum))
        spectrum1 = new GenericCxFSpectrum(
          (ReflectanceSpectrum)spectrum
        );
      else if (hType == typeof(TransmittanceSpectrum))
        spectrum1 = new GenericCxFSpectrum(
          (TransmittanceSpectrum)spectrum
        );
      else
        continue;

      // An "OL/OD" spectrum joins the most recently created group, whatever its own color
      // specification, as long as that group has not already taken one this way. Example: spectra
      // A (spec1) followed by B named OL/OD (spec2) give one group, spec1 → [A, B], rather than
      // two groups.
      if (evaluateNext && spectrum1.Name == "OL/OD")
      {
        firstSpectraSet.Add(spectrum1);
        evaluateNext = false;
      }
      else if (
        colorSensorHash.TryGetValue(
          spectrum1.ColorSpecification,
          out var spectraSet
        )
      )
      {
        spectraSet.Add(spectrum1);
      }
      else
      {
        firstSpectraSet = new List<GenericCxFSpectrum> { spectrum1 };
        colorSensorHash.Add(
          spectrum1.ColorSpecification,
          firstSpectraSet
        );
        evaluateNext = true;
      }
    }
    #endregion

    var importExportMeasurements = new List<ImportExportMeasurement>();
    foreach (var (key, value) in colorSensorHash)
    {
      var colorSpecificationId = key;
      var list = value;
      // The first entry always matches, since it created the group; later entries, such as an
      // attached OL/OD spectrum, may carry a different id.
      var genericCxFSpectrum1 = list.FirstOrDefault(i =>
        i.ColorSpecification == colorSpecificationId
      );
      if (genericCxFSpectrum1 == null)
        throw new Exception(
          "Could not find spectrum for color specification '"
            + colorSpecificationId
            + "'."
        );

      var hType = genericCxFSpectrum1.Type;
      var firstReflectance = cxF3SpectrumConverter.Read(
        genericCxFSpectrum1.Value
      );
      IReadOnlyCollection<double>? secondReflectance = null;
      // Only a group of exactly two spectra supplies a second spectrum. A group of one has none,
      // and a group of three or more uses only its first entry.
      if (list.Count == 2)
      {
        var genericCxFSpectrum2 = list[index: 1];
        secondReflectance = cxF3SpectrumConverter.Read(
          genericCxFSpectrum2.Value
        );
      }

      // A spectrum without a parsable measure date inherits the object's date.
      if (!ConvertDateTime(genericCxFSpectrum1.MeasureDate, out var measureDate))
        measureDate = date;
      var instrumentId = "";
      // M0 stays as the filter when the color specification id is not found, because only the
      // found-specification path assigns a filter.
      var filter = ImportExportFilterType.M0;
      // Without a color specification collection, the group only produces a warning and an error
      // log; no measurement is created for it.
      if (cxf.Resources.ColorSpecificationCollection == null)
      {
        // Something is wrong, this field should be mandatory
        warnings.Add(
          new ImportExportWarning(
            "CxF3 file does not have any information about color specification."
          )
        );
        logger.LogError(
          "CxF3 file does not have any information about color specification."
        );
      }
      else
      {
        var bandpassCorrected = (ImportExportBandpassCorrectedState?)null;
        var colorSpecification =
          GetColorSpecification(cxf, colorSpecificationId);
        // The channel count comes from the converted first spectrum. For example, 31 values with a
        // start of 400 and an increment of 10 span 400 to 700.
        var channelNumber = firstReflectance.Count;
        ImportExportGeometryType? measurementGeometry;
        string instrumentTypeId;
        int startWl;
        int increment;
        string aperture;
        if (colorSpecification != null)
        {
          // Transmittance spectra always get Transmission geometry. For reflectance, the runtime
          // type of the geometry choice decides: a single angle gives FortyFiveZero, an ESphere
          // gives D8Sci when specular is included and D8Sce otherwise, and a missing, emissive or
          // multi-angle item gives Unknown.
          if (hType == typeof(TransmittanceSpectrum))
          {
            measurementGeometry = ImportExportGeometryType.Transmission;
          }
          else
          {
            var geometryItem =
              colorSpecification.MeasurementSpec.GeometryChoice?.Item;
            var geometryItemType = geometryItem?.GetType();
            if (geometryItemType == null)
              measurementGeometry = ImportExportGeometryType.Unknown;
            else if (geometryItemType == typeof(EmissiveSpectrum))
              measurementGeometry = ImportExportGeometryType.Unknown;
            else if (geometryItemType == typeof(MultiAngleType))
              measurementGeometry = ImportExportGeometryType.Unknown;
            else if (geometryItemType == typeof(SingleAngleType))
              measurementGeometry = ImportExportGeometryType.FortyFiveZero;
            else if (geometryItemType == typeof(ESphereType))
              measurementGeometry =
                geometryItem is
                  ESphereType
                    .Specular_Included
                  ? ImportExportGeometryType.D8Sci
                  : ImportExportGeometryType.D8Sce;
            else
            {
              // Not supported
              measurementGeometry = ImportExportGeometryType.Unknown;
              // Only an unrecognized geometry type adds a warning; null, emissive and multi-angle
              // items become Unknown silently.
              var message =
                $"Unknown geometry for object '{o.Name}'/'{o.Id}' ({o.GUID}).";
              warnings.Add(new ImportExportWarning(message));
              logger.LogWarning(message);
            }
          }

          // A transmittance spectrum whose geometry is not Transmission is reported only as a
          // warning; the measurement is still built.
          if (
            hType == typeof(TransmittanceSpectrum)
            && measurementGeometry != ImportExportGeometryType.Transmission
          )
          {
            var message =
              $"Inconsistent SpectrumType, spectrum said '{hType}', condition said '{measurementGeometry}'";
            warnings.Add(new ImportExportWarning(message));
            logger.LogWarning(message);
          }

          // The device model becomes the instrument type id. When the model is empty,
          // InstrumentTypeId from the fallback conditions is used instead.
          var dX = colorSpecification.MeasurementSpec.Device?.Model ?? "";

          /* Some CxF don't F** give device model */
          if (
            string.IsNullOrEmpty(dX)
            && factsConditionsFallback != null
          )
            // Use the instrument cx4000, acc1 or eyeone is
            dX = factsConditionsFallback.InstrumentTypeId;
          instrumentTypeId = dX;
          // A non-empty serial number wins; otherwise the fallback serial is used. instrumentId
          // stays empty only when there is no fallback.
          if (
            colorSpecification.MeasurementSpec.Device?.SerialNumber
            is {
              Length: > 0
            }
          )
            instrumentId =
              colorSpecification.MeasurementSpec.Device.SerialNumber;
          else if (factsConditionsFallback != null)
            instrumentId = factsConditionsFallback.InstrumentSerialNumber;
          bandpassCorrected = GetImportExportBandpassCorrectedState(
            colorSpecification
          );
          filter = Cxf3FilterType.Get(colorSpecification).SelratiaFilter;
          // Without a WavelengthRange, the start wavelength comes from the spectrum itself and the
          // increment is assumed to be 10.
          if (colorSpecification.MeasurementSpec.WavelengthRange != null)
          {
            increment =
              colorSpecification.MeasurementSpec.WavelengthRange.Increment;
            startWl =
              colorSpecification.MeasurementSpec.WavelengthRange.StartWL;
          }
          else
          {
            startWl = genericCxFSpectrum1.StartWl;
            increment = 10;
          }

          aperture = colorSpecification.MeasurementSpec.Aperture ?? "";
        }
        else
        {
          // With neither a matching color specification nor fallback conditions, the group is
          // logged and skipped. An object can therefore end up with fewer measurements than
          // groups, or none at all.
          if (factsConditionsFallback == null)
          {
            logger.LogError(
              "Could not find spectrum conditions for '{0}' / '{1}'.",
              o.Name,
              o.GUID
            );
            continue;
          }

          // The fallback path sets geometry to Unknown, the increment to 10 and no bandpass state,
          // and takes aperture and instrument from the fallback conditions.
          measurementGeometry = ImportExportGeometryType.Unknown;
          startWl = genericCxFSpectrum1.StartWl;
          increment = 10;
          aperture = factsConditionsFallback.Aperture;
          instrumentTypeId = factsConditionsFallback.InstrumentTypeId;
          instrumentId = factsConditionsFallback.InstrumentSerialNumber;
        }

        var sampleSpectrumFormat = new ImportExportSpectrumFormat(
          startWl,
          increment,
          channelNumber
        );
        // Each measurement carries its own complete conditions, so groups within one object can
        // differ in instrument, filter and geometry.
        var importExportFactsConditions = new ImportExportFactsConditions(
          instrumentTypeId,
          measurementGeometry ??
            throw new Exception(
              $"Could not define geometry for CxF object '{o.Name}' / '{o.GUID}'."
            ),
          instrumentId,
          filter,
          aperture,
          sampleSpectrumFormat,
          bandpassCorrected
        );
        // Each spectrum is wrapped in a one-element list. An absent second spectrum becomes an
        // empty list rather than null.
        var radianceSpectrum = new List<double[]>
        {
          firstReflectance.ToArray()
        };
        var secondSpectra = secondReflectance == null
          ? new List<double[]>()
          : new List<double[]>
          {
            secondReflectance.ToArray()
          };
        var importExportMeasurement = new ImportExportMeasurement(
          importExportFactsConditions,
          radianceSpectrum,
          secondSpectra,
          measureDate
        );
        importExportMeasurements.Add(
          importExportMeasurement
        );
      }
    }

    var importExportSampleProperties =
      new ImportExportSampleProperties(
        id,
        name,
        type,
        globalUniqueId,
        date,
        uploadedDate
      );
    // Substrate and Target objects become ImportExportSubstrate, with physical attributes from the
    // first finish and substrate type values. They return before limits and recipes are read;
    // every other type becomes ImportExportSample.
    switch (type)
    {
      case ImportExportSampleType.Substrate:
      case ImportExportSampleType.Target:
      {
        var importExportSample = new ImportExportSubstrate(
          importExportSampleProperties,
          importExportMeasurements,
          CxFPhysicalAttributes.TryGetFromFinishAndSubstrateType(
            o.PhysicalAttributes?.FinishType?.FirstOrDefault()?.Value,
            o.PhysicalAttributes?.SubstrateType?.FirstOrDefault()?.Value
          )
        );
        samples.Add(
          importExportSample
        );
        return;
      }
    }

    // The as cast turns device color values that are not ColorRecipe into null, and
    // GetSolidRecipesExperimental skips those.
    var importExportRecipeComponentList =
      GetSolidRecipesExperimental(
        o.DeviceColorValues?.Select(d => d as ColorRecipe)
      );
    var importExportLimitConditionList =
      CreateLimits(cxf, o.ColorDifferenceValues);
    var importExportSample1 = new ImportExportSample(
      importExportSampleProperties,
      importExportMeasurements,
      importExportLimitConditionList,
      importExportRecipeComponentList,
      null
    );
    samples.Add(
      importExportSample1
    );
  }

  /// <summary>
  /// Maps the tristimulus method: table A gives Corrected, E gives Unknown and any other value
  /// gives NotCorrected. A missing color specification, tristimulus spec or method gives null.
  /// </summary>
  private static ImportExportBandpassCorrectedState?
    GetImportExportBandpassCorrectedState(
      ColorSpecification? colorSpecification
    )
  {
    if (colorSpecification?.TristimulusSpec?.Method is not { } method)
      return null;

    switch (method)
    {
      case EAstmTableType.A:
        return ImportExportBandpassCorrectedState.Corrected;
      case EAstmTableType.E:
        return
          ImportExportBandpassCorrectedState.Unknown;
    }

    return ImportExportBandpassCorrectedState.NotCorrected;
  }

  /// <summary>
  /// Flattens the colorants of all recipes into one list. Null recipes and recipes without
  /// colorants are skipped, and a null input yields an empty list.
  /// </summary>
  private List<ImportExportRecipeComponent>
    GetSolidRecipesExperimental(
      IEnumerable<ColorRecipe?>? colorRecipes
    )
  {
    var components = new List<ImportExportRecipeComponent>();
    if (colorRecipes == null)
      // No recipe
      return components;

    foreach (var colorRecipe in colorRecipes)
    {
      if ((colorRecipe?.Colorant?.Length ?? 0) == 0) continue;

      // Colorant values are scaled by 100, so 0.25 becomes 25.0.
      foreach (var colorant in colorRecipe!.Colorant!)
        components.Add(
          new ImportExportRecipeComponent(
            colorant.Name,
            colorant.Value * 100.0,
            colorant.ID,
            colorant.Density
          )
        );
    }

    return components;
  }

  /// <summary>
  /// Builds one limit condition per DeltaCIELab entry and ignores other color difference types. An
  /// entry with nothing specified still yields a condition, with an empty tolerance list.
  /// </summary>
  private List<ImportExportLimitCondition> CreateLimits(
    CxF cxf,
    IEnumerable<object>? colorDifferenceValues
  )
  {
    var importExportLimitConditions =
      new List<ImportExportLimitCondition>();
    if (colorDifferenceValues == null)
      return importExportLimitConditions;

    foreach (var colorDifferenceValue in colorDifferenceValues)
      if (colorDifferenceValue is DeltaCIELab deltaCielab)
      {
        // The evaluation condition uses the illuminant and observer of the referenced color
        // specification. An unknown id passes a null TristimulusSpec to
        // Cxf3IlluminantObserver.Get.
        var ev =
          GetCoordCalcCondition(
            cxf,
            deltaCielab.ColorSpecification
          );
        var name = deltaCielab.Name;
        var tolerances = new List<ImportExportTolerance>();
        // dL, dA, dB, dC and dH are added only when their Specified flag is set, and each is
        // passed together with its negation. For example, dL 1.5 also supplies -1.5.
        if (deltaCielab.dLSpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaL.AttributeOid,
              deltaCielab.dL,
              null,
              null,
              -deltaCielab.dL,
              null
            )
          );
        if (deltaCielab.dASpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaA
                .AttributeOid,
              deltaCielab.dA,
              null,
              null,
              -deltaCielab.dA,
              null
            )
          );
        if (deltaCielab.dBSpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaB
                .AttributeOid,
              deltaCielab.dB,
              null,
              null,
              -deltaCielab.dB,
              null
            )
          );
        if (deltaCielab.dCSpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaC
                .AttributeOid,
              deltaCielab.dC,
              null,
              null,
              -deltaCielab.dC,
              null
            )
          );
        if (deltaCielab.dHSpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaH
                .AttributeOid,
              deltaCielab.dH,
              null,
              null,
              -deltaCielab.dH,
              null
            )
          );
        // The CIEDE2000, CMC and dE94 tolerances are added whenever their element is present,
        // using the file's lightness ratio; the remaining CIEDE2000 and CMC weights are fixed at
        // 1.0. Plain dE depends on its Specified flag and has no parameters.
        if (deltaCielab.dE2000 is { } dE2000Type)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaE2000DeltaE
                .AttributeOid,
              dE2000Type.Value,
              null,
              null,
              null,
              new ImportExportToleranceParametersDeltaE2000(
                dE2000Type.LRatio,
                1.0,
                1.0
              )
            )
          );
        if (deltaCielab.dEcmc is { } dEcmcType)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaECmc
                .AttributeOid,
              dEcmcType.Value,
              null,
              null,
              null,
              new ImportExportToleranceParametersDeltaECmc(
                dEcmcType.LRatio,
                1.0
              )
            )
          );
        if (deltaCielab.dESpecified)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaE
                .AttributeOid,
              deltaCielab.dE,
              null,
              null,
              null,
              null
            )
          );
        if (deltaCielab.dE94 is { } dE94Type)
          tolerances.Add(
            new ImportExportTolerance(
              AttributeTypeCore.DeltaE94DeltaE
                .AttributeOid,
              dE94Type.Value,
              null,
              null,
              null,
              new ImportExportToleranceParametersDeltaE94(
                dE94Type.LRatio
              )
            )
          );
        importExportLimitConditions.Add(
          new ImportExportLimitCondition(
            name,
            ev,
            tolerances
          )
        );
      }

    return importExportLimitConditions;
  }

  private static ImportExportEvaluationCondition GetCoordCalcCondition(
    CxF cxf,
    string id
  )
  {
    return new ImportExportEvaluationCondition(
      Cxf3IlluminantObserver.Get(
        GetColorSpecification(cxf, id)?.TristimulusSpec
      )
    );
  }

  /// <summary>
  /// Linear search that returns the first color specification with the given id. Returns null when
  /// the collection is missing or no id matches.
  /// </summary>
  private static ColorSpecification? GetColorSpecification(
    CxF cxf,
    string id
  )
  {
    if (cxf.Resources?.ColorSpecificationCollection == null)
      // There is nothing...
      return null;

    foreach (var colorSpecification in cxf.Resources
               .ColorSpecificationCollection)
      if (colorSpecification.Id == id)
        return colorSpecification;

    return null;
  }

  /// <summary>
  /// Links the samples referenced by one spot ink characterisation. Full-tone sets are ordered
  /// first (OrderBy is stable, so other sets keep document order), which puts their samples in the
  /// tuple list before tint sets look them up.
  /// </summary>
  private void ProcessSpotInks(
    IReadOnlyDictionary<string, ImportExportAbstractSample>
      sampleDict,
    SpotInkCharacterisation spotInkCharacterisation,
    List<ImportExportWarning> warnings
  )
  {
    var importExportAbstractSampleTupleList =
      new List<Tuple<double, ImportExportAbstractSample>>();
    // Process the fulltone spot ink first, so it is in the list first
    foreach (
      var measurementSet in
        spotInkCharacterisation.MeasurementSet.OrderBy(set =>
          set.Background == Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.BackgroundType.FullTone ? 0 : 1
        ).ToList())
    {
      foreach (
        var measurement in
          measurementSet.Measurement
      )
      {
        // A reference missing from the dictionary only adds a warning; this includes a null
        // ObjectRef, which becomes the key "".
        var key = measurement.ObjectRef ?? "";
        if (!sampleDict.TryGetValue(key, out var importExportAbstractSample))
        {
          var message = "Sample reference with Id '" +
                        measurement.ObjectRef + "' not found.";
          warnings.Add(
            new ImportExportWarning(message)
          );
          logger.LogWarning(
            message
          );
        }
        else
        {
          if (measurementSet.Background ==
              Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.BackgroundType.Tint)
          {
            // For a tint measurement, the source is the first earlier entry whose tint is within
            // 0.1; tint 0.5 matches 0.55 but not 0.65. When the source's single measurement has
            // overblack spectra and this sample's has overwhite spectra, the overwhite spectra are
            // set as the source's overblack. SingleOrDefault throws if a sample has more than one
            // measurement.
            var source = importExportAbstractSampleTupleList.FirstOrDefault(t =>
              Math.Abs(t.Item1 -
                       measurement.TintLevel) < 0.1
            )?.Item2;
            var overwhiteSpectra = importExportAbstractSample.Measurements
              .SingleOrDefault()?.OverwhiteSpectra;
            if (source?.Measurements.SingleOrDefault()?.OverblackSpectra != null &&
                overwhiteSpectra != null)
              source.Measurements.Single().SetOverblack(overwhiteSpectra);
            importExportAbstractSampleTupleList.Add(
              new Tuple<double,
                ImportExportAbstractSample>(
                measurement.TintLevel,
                importExportAbstractSample
              )
            );
          }
          else
          {
            importExportAbstractSampleTupleList.Add(
              new Tuple<double,
                ImportExportAbstractSample>(
                measurement.TintLevel,
                importExportAbstractSample
              )
            );
          }
        }
      }

      // The tuple list accumulates across all sets, so it is filtered to this set's references and
      // sorted with the highest tint first.
      var measurementSetIds = new HashSet<string>(
        measurementSet.Measurement.Select(i =>
          i.ObjectRef ?? ""
        )
      );
      var list = importExportAbstractSampleTupleList
        .Where(i =>
          measurementSetIds.Contains(i.Item2.Properties.SampleId)
        ).OrderByDescending(t =>
          t.Item1
        ).ToList();
      // An empty set logs an error here, and the check below then also adds a warning, because
      // there is no first entry.
      if (list.Count == 0)
      {
        var message =
          $"No samples found for the measurement set '{measurementSet.Background}'.";
        warnings.Add(
          new ImportExportWarning(message)
        );
        logger.LogError(message);
      }

      // The highest-tint entry is treated as the full tone and renamed to the spot ink name. Every
      // ImportExportSample in the set then gets print info with its own id, its tint level and the
      // full tone's id; entries of other types get none.
      if (!(list.FirstOrDefault()?.Item2 is ImportExportSample
        exportAbstractSample))
      {
        var message = string.Format(
          "Fulltone sample reference for SpotInkCharacterization '{0}' could not be converted to a sample.",
          spotInkCharacterisation.SpotInkName
        );
        warnings.Add(
          new ImportExportWarning(message)
        );
        logger.LogWarning(
          message
        );
      }
      else
      {
        exportAbstractSample.Properties.Name =
          spotInkCharacterisation.SpotInkName;
        foreach (var (num, importExportAbstractSample1) in list)
          if (importExportAbstractSample1 is ImportExportSample
            exportAbstractSample1)
            exportAbstractSample1.PrintInfo =
              new ImportExportPrintInfo(
                exportAbstractSample1.Properties.SampleId,
                num,
                exportAbstractSample.Properties.SampleId
              );

        logger.LogDebug(
          "MeasurementSet '{set}' converted.",
          measurementSet.Background
        );
      }
    }

    // Adds a warning when no referenced sample was found in any of the characterisation's sets.
    if (importExportAbstractSampleTupleList.Count == 0)
    {
      var message = string.Format(
        "No samples found for SpotInkCharacterization '{0}'.",
        spotInkCharacterisation.SpotInkName
      );
      warnings.Add(
        new ImportExportWarning(message)
      );
      logger.LogWarning(
        message
      );
    }
  }

  /// <summary>
  /// Does nothing when there are no characterisations. Otherwise it indexes the samples by SampleId
  /// and processes each characterisation in order. ToDictionary throws ArgumentException when two
  /// samples share a SampleId.
  /// </summary>
  private void ProcessSpotInks(
    IReadOnlyCollection<ImportExportAbstractSample>
      allSamples,
    IReadOnlyCollection<SpotInkCharacterisation>?
      spotInkCharacterisations,
    List<ImportExportWarning> warnings
  )
  {
    if (
      spotInkCharacterisations == null
      || spotInkCharacterisations.Count == 0
    )
      return;

    // Build sample dictionary for fast lookup
    var sampleDict =
      allSamples.ToDictionary(
        sample => sample.Properties.SampleId, sample => sample);
    foreach (var spotInkCharacterisation in spotInkCharacterisations)
      ProcessSpotInks(sampleDict, spotInkCharacterisation, warnings);
  }

  #endregion
}
