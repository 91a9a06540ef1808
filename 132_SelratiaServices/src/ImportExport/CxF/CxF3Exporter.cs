/*
 * Builds in-memory CxF3 documents from four kinds of input: samples, recipes, batch-correction
 * recipes and color-quality jobs. Each public entry point creates its own
 * CxF3ColorSpecificationFactory and turns each input into a CxF3 Object with InitCxfObject. It
 * then fills that object's ColorValues through the CreateCxfColorValues overloads, which write
 * spectra first and Lab last. Finally it hands the objects and the factory's
 * ColorSpecificationCollection to WriteCxf, which adds the file header and tags. Samples may embed
 * a spot-ink characterisation, and ColorQuality always embeds a quality-control block, each
 * serialized into an XmlElement inside CustomResources. The instance keeps no per-call state; its
 * fields are readonly services set once by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Object = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.Object;
using Thickness = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.Thickness;
using IDeltaECmcCalculator = Selratia.Domain.Interfaces.Computation.IDeltaECmcCalculator;
using IDeltaE94Calculator = Selratia.Domain.Interfaces.Computation.IDeltaE94Calculator;

namespace Selratia.Services.ImportExport.CxF;

// The namespace of this file is also named CxF, so the CxF3 root type is named through an alias.
using CxF = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.CxF;
using Resources = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.Resources;

/// <summary>
/// Provider to export data to the CxF3 Format.
/// </summary>
public class CxF3Exporter : ICxF3Exporter
{
    /// <summary>
    /// The five calculators in this block are used only by CreateCxFDeltaCieLabValues, which
    /// derives the color differences written for recipes and batch corrections.
    /// </summary>
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IDeltaECmcCalculator deltaECmcCalculator;
    private readonly IDeltaE2000Calculator deltaE2000Calculator;
    private readonly IDeltaE94Calculator deltaE94Calculator;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly IApplicationHelper applicationHelper;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Used only to turn the chosen illuminant and observer into the compute-side type that the
    /// Delta E 2000 DTO conversion needs.
    /// </summary>
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    /// <summary>
    /// This service and slotFactory are used only when picking the compatible measurements of a
    /// sample in CreateCxfColorValues.
    /// </summary>
    private readonly IInstrumentTypeService instrumentTypeService;
    private readonly ISlotFactory slotFactory;
    /// <summary>
    /// Written as the Units of ink film Thickness entries and of every ColorRecipe, whose colorant
    /// values are derived from ingredient amounts divided by 100.
    /// </summary>
    private const string PercentUnit = "Percent";
    /// <summary>
    /// Used as the Name of over-black spectrum entries, which share the ColorSpecification id of
    /// their over-white entry and are told apart from it only by this name.
    /// </summary>
    private const string OverblackIdentifier = "OL/OD";


    /// <summary>
    /// Creates a new instance of <see cref="CxF3Exporter"/>.
    /// </summary>
    /// <param name="colorDifferenceCalculator">Instance of <see cref="IColorDifferenceCalculator"/>. Must not be null.</param>
    /// <param name="colorCoordinateCalculator">Instance of <see cref="IColorCoordinateCalculator"/>. Must not be null.</param>
    /// <param name="dateTimeAdapter">Instance of <see cref="IDateTimeAdapter"/>. Must not be null.</param>
    /// <param name="applicationHelper">Instance of <see cref="IApplicationHelper"/>. Must not be null.</param>
    /// <param name="deltaECmcCalculator">Instance of <see ref="IDeltaECmcCalculator"/>. Must not be null</param>
    /// <param name="deltaE2000Calculator">Instance of <see ref="IDeltaE2000Calculator"/>. Must not be null</param>
    /// <param name="deltaE94Calculator">Instance of <see ref="IDeltaE94Calculator"/>. Must not be null</param>
    /// <param name="logger">Instance of <see ref="IColibriLoggerSingleton"/>. Must not be null</param>
    /// <param name="stdIlluminantObserverMapper">Instance of <see cref="IStdIlluminantObserverMapper"/>. Must not be null.</param>
    /// <param name="instrumentTypeService">Instance of <see cref="IInstrumentTypeService"/>. Must not be null.</param>
    /// <param name="slotFactory">Instance of <see cref="ISlotFactory"/>. Must not be null.</param>
    public CxF3Exporter(IColorDifferenceCalculator colorDifferenceCalculator, IColorCoordinateCalculator colorCoordinateCalculator, IDateTimeAdapter dateTimeAdapter, IApplicationHelper applicationHelper, IDeltaECmcCalculator deltaECmcCalculator, IDeltaE2000Calculator deltaE2000Calculator, IDeltaE94Calculator deltaE94Calculator, IColibriLoggerSingleton logger, IStdIlluminantObserverMapper stdIlluminantObserverMapper, IInstrumentTypeService instrumentTypeService, ISlotFactory slotFactory)
    {
        // No null checks are made here, so a null dependency only surfaces as an exception when
        // the method that uses it first runs.
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.dateTimeAdapter = dateTimeAdapter;
        this.applicationHelper = applicationHelper;
        this.deltaECmcCalculator = deltaECmcCalculator;
        this.deltaE2000Calculator = deltaE2000Calculator;
        this.deltaE94Calculator = deltaE94Calculator;
        this.logger = logger;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.instrumentTypeService = instrumentTypeService;
        this.slotFactory = slotFactory;
    }

    /// <summary>
    /// Creates a <see cref="CxF"/> document based on a collection of <see cref="IExportAbstractSample"/>.
    /// </summary>
    /// <param name="cxF3ExportSettings">Settings to include.</param>
    /// <param name="samples">Samples which should to included in <see ref="CxF"/>. Must not be null.</param>
    /// <param name="tagsCollection">Tags which are included into the fileInformation. Can be null.</param>
    /// <param name="slot">Slot to filter the measurements.</param>
    /// <param name="preferredInstrumentType">Instrument Type to filter the measurements.</param>
    /// <returns>Filled <see cref="CxF"/> object.</returns>
    public CxF Samples(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportAbstractSample> samples, ICollection<KeyValuePair<string, string>> tagsCollection, IExportSlot slot, IExportInstrumentType preferredInstrumentType)
    {
        // Each export gets a fresh factory, so the ColorSpecificationCollection written at the end
        // holds the specifications created while building this document's color values.
        var cxfColorSpecFactory = new CxF3ColorSpecificationFactory();
        // Objects are appended in visiting order: each new sample, followed directly by its
        // substrate when that substrate has not been written yet.
        IList<Object> cxfObjects = new List<Object>();
        // Stays null unless a tint and a fulltone sample are exported. WriteCxf then leaves CustomResources unset.
        CustomResources customResources = null;
        // Becomes true once any sample is a tint, that is, a breakdown print with a non-empty
        // FulltonePrintId.
        var spotInkCharacterizationRequired = false;
        // Maps each written Oid to its CxF Object Id. The map serves both to write each Oid once
        // and to resolve ObjectRef values in the spot-ink characterisation.
        var guidConversion = new Dictionary<Guid, string>();

        foreach (var sample in samples)
        {
            // A sample whose Oid is already mapped, such as a substrate written earlier, is written once.
            if (guidConversion.ContainsKey(sample.Oid))
            {
                continue;
            }

            // Sample objects are created before their color values so that the object keeps its
            // list position even if color value creation throws later.
            var cxfObject = this.InitCxfObject(sample);
            cxfObjects.Add(cxfObject);


            // With this flag set, the overload without Lab passes null for all three components,
            // so WriteLab adds no ColorCIELab entry. This applies to every exported sample, not
            // only to standards.
            if (cxF3ExportSettings.ExcludeLabOfStandards)
            {
                cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, sample, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer,
                    cxF3ExportSettings.ExcludeOverBlackSpectra, slot, preferredInstrumentType).ToArray();
            }
            else
            {
                // The sample's stored CieL, CieA and CieB values are written as the Lab entry
                // attached to the default spectrum condition's color specification.
                cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, sample, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer,
                    cxF3ExportSettings.ExcludeOverBlackSpectra, slot, preferredInstrumentType, sample.CieL, sample.CieA, sample.CieB).ToArray();
            }

            // Oids already in the map were skipped above, so Add does not meet a repeated Oid.
            guidConversion.Add(sample.Oid, cxfObject.Id);

            // Only a sample whose PrintInfo is an IExportBreakdownInfo with a non-empty
            // FulltonePrintId counts here. A fulltone sample whose PrintInfo is not a breakdown
            // leaves the flag unchanged.
            var isSampleWithPrintInfo = !string.IsNullOrEmpty((sample as IExportSample)?.PrintInfo is IExportBreakdownInfo breakdownInfo ? breakdownInfo.FulltonePrintId : null);
            spotInkCharacterizationRequired |= isSampleWithPrintInfo;

            // The substrate is written right after the first sample that references it. Later
            // samples with the same substrate only log that it is already present.
            if (!cxF3ExportSettings.ExcludeSubstrateOfSamples)
            {
                var substrate = (sample as IExportSample)?.Substrate;
                if (substrate != null)
                {
                    // The Oid can already be mapped because an earlier sample shared this
                    // substrate, or because the substrate itself appeared earlier in the samples
                    // list.
                    if (guidConversion.ContainsKey(substrate.Oid))
                    {
                        this.logger.DebugFormat("Substrate '{0}' ({1}) is already in the list.", substrate.Name, substrate.Oid);
                    }
                    else
                    {
                        var substrateCxfObj = this.InitCxfObject(substrate);
                        cxfObjects.Add(substrateCxfObj);

                        // Unlike the sample itself, the substrate always carries its own Lab,
                        // whatever ExcludeLabOfStandards says.
                        substrateCxfObj.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, substrate, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer,
                            cxF3ExportSettings.ExcludeOverBlackSpectra, slot, preferredInstrumentType, substrate.CieL, substrate.CieA, substrate.CieB).ToArray();
                        // Mapping the substrate Oid here also makes the outer loop skip the
                        // substrate if it appears later in the samples list as a sample of its
                        // own.
                        guidConversion.Add(substrate.Oid, substrateCxfObj.Id);
                    }
                }
            }
        }

        if (spotInkCharacterizationRequired)
        {
            // CreateSpotInkCharacterization builds one characterisation per fulltone sample, but
            // only the first one returned is embedded in the document.
            var spotInkCharacterisation = CreateSpotInkCharacterization(samples, guidConversion).FirstOrDefault();
            if (spotInkCharacterisation != null)
            {
                customResources = new CustomResources();
                // Serialized into a detached XmlElement so that it can sit in CustomResources.Any
                // next to the standard CxF3 resources.
                var wxmlNode = WriteSpotInkCharacterisationXml(spotInkCharacterisation);
                customResources.Any = new[] { wxmlNode };
            }
        }

        // customResources is still null when no tint was found or no characterisation was
        // produced, and WriteCxf then leaves CustomResources unset.
        return this.WriteCxf(tagsCollection, cxfObjects, cxfColorSpecFactory.ColorSpecificationCollection, customResources);
    }

    /// <summary>
    /// Builds one SpotInkCharacterisation per fulltone sample, meaning a sample with PrintInfo that
    /// is not a breakdown. Each is keyed by its PrintId, or by its Oid text when PrintId is null.
    /// For each key it lists the breakdown samples whose FulltonePrintId equals the key, then
    /// appends the fulltone itself. oidToObjectId must contain every sample Oid, which the Samples
    /// loop ensures.
    /// </summary>
    private static IReadOnlyCollection<SpotInkCharacterisation> CreateSpotInkCharacterization(IReadOnlyCollection<IExportAbstractSample> samples, Dictionary<Guid, string> oidToObjectId)
    {
        var fulltoneIdToCharacterisation = new Dictionary<string, SpotInkCharacterisation>();

        // Samples without PrintInfo play no part in the characterisation, neither as fulltones nor
        // as tints.
        foreach (var sample in samples.Where(s => (s as IExportSample)?.PrintInfo != null))
        {
            if ((sample as IExportSample)?.PrintInfo is not IExportBreakdownInfo)
            {
                var spotInkCharacterisation = new SpotInkCharacterisation
                {
                    SpotInkName = sample.Name,
                    InventoryID = sample.Id
                };
                // Dictionary.Add throws ArgumentException when two fulltone samples produce the
                // same key. Because PrintInfo is non-null at this point, the Oid fallback is used
                // only when PrintId itself is null.
                fulltoneIdToCharacterisation.Add((sample as IExportSample)?.PrintInfo?.PrintId ?? sample.Oid.ToString(), spotInkCharacterisation);
            }
        }

        foreach (var kvp in fulltoneIdToCharacterisation)
        {
            var fulltoneId = kvp.Key;
            var spotInkCharacterisation = kvp.Value;

            // Each characterisation holds exactly one measurement set, and its background is
            // always written as white.
            var measurementSet = new MeasurementSet
            {
                Background = BackgroundType.White
            };

            var measurements = new List<Measurement>();
            // The default of 100 in the ordering key is never reached, because the filter only
            // lets breakdown samples through. Example: tints at levels 75, 25 and 50 are listed as
            // 25, 50 and 75, and the fulltone is then appended at 100.
            foreach (var sample in samples.Where(i => (i as IExportSample)?.PrintInfo is IExportBreakdownInfo breakdownInfo && breakdownInfo.FulltonePrintId == fulltoneId).ToArray().OrderBy(b => (b as IExportSample)?.PrintInfo is IExportBreakdownInfo breakdownInfo ? breakdownInfo.BreakdownLevel : 100))
            {
                // The ObjectRef lookup succeeds for any sample of this collection, because the
                // Samples loop either mapped its Oid or skipped it since the Oid was already
                // mapped.
                var measurement = new Measurement
                {
                    TintLevel = (sample as IExportSample)?.PrintInfo is IExportBreakdownInfo breakdownInfo ? breakdownInfo.BreakdownLevel : 100,
                    ObjectRef = oidToObjectId[sample.Oid]
                };

                measurements.Add(measurement);
            }

            // Single finds at least one match, since the key came from a sample. It throws
            // InvalidOperationException when more than one sample, fulltone or tint, yields the
            // same PrintId-or-Oid text.
            var fulltoneSample = samples.Single(i => ((i as IExportSample)?.PrintInfo?.PrintId ?? i.Oid.ToString()) == fulltoneId);
            var fulltoneMeasurement = new Measurement
            {
                TintLevel = 100d,
                ObjectRef = oidToObjectId[fulltoneSample.Oid]
            };

            // The fulltone is always the last measurement, with TintLevel fixed at 100 whatever
            // its own print data says.
            measurements.Add(fulltoneMeasurement);

            measurementSet.Measurement = measurements.ToArray();
            spotInkCharacterisation.MeasurementSet = new[] { measurementSet };
        }

        // Characterisations whose fulltone has no tints are returned too; they then contain only
        // the 100 percent measurement.
        return fulltoneIdToCharacterisation.Values;
    }

    private static XmlElement WriteSpotInkCharacterisationXml(SpotInkCharacterisation spotInkCharacterisation)
    {
        var settings = new XmlWriterSettings
        {
            Indent = true,
            Encoding = new UTF8Encoding(false)
        };
        // These prefix declarations are passed to the serializer, so the emitted element uses the
        // sic prefix and declares xsi.
        var ns = new XmlSerializerNamespaces();
        ns.Add("sic", "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation");
        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

        // Serializing through the writer that the navigator's AppendChild returns builds nodes
        // directly inside this empty XmlDocument. No XML text has to be produced and parsed again.
        var doc = new XmlDocument();
        // CreateNavigator is annotated as possibly null, so a null writer is turned into an
        // explicit exception instead of failing later.
        var writer = doc.CreateNavigator()?.AppendChild();

        if (writer == null)
        {
            throw new Exception("Could not create navigator.");
        }

        // The AppendChild writer inserts its nodes into the document when it is closed, so
        // DocumentElement is read only after this using block has disposed the writer.
        using (writer)
        {
            var serializer = new XmlSerializer(typeof(SpotInkCharacterisation));
            serializer.Serialize(writer, spotInkCharacterisation, ns);
        }


        // The returned element still belongs to this XmlDocument; it is placed into
        // CustomResources.Any as it is.
        return doc.DocumentElement;
    }

    /// <summary>
    /// Creates a <see cref="CxF"/> document based on a collection of <see cref="IExportRecipe"/>.
    /// </summary>
    /// <param name="cxF3ExportSettings">Settings to include.</param>
    /// <param name="recipes">Recipes which should to included in <see ref="CxF"/>. Must not be null.</param>
    /// <param name="tagsCollection">Tags which are included into the fileInformation. Can be null.</param>
    /// <returns>Filled <see cref="CxF"/> object.</returns>
    public CxF Recipes(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportRecipe> recipes, ICollection<KeyValuePair<string, string>> tagsCollection)
    {
        // A fresh factory per export, as in Samples; its collected specifications become the
        // document's ColorSpecificationCollection.
        var cxfColorSpecFactory = new CxF3ColorSpecificationFactory();
        IList<Object> cxfObjects = new List<Object>();
        // HashSet.Add returns false for an Oid already seen, so each target substrate is written
        // once across all recipes.
        var exportedSubstrateOids = new HashSet<Guid>();
        foreach (var recipe in recipes)
        {
            // Only the last sequence of each recipe is exported. Last throws
            // InvalidOperationException for a recipe without sequences.
            var lastSequence = recipe.Sequences.Last();
            var cxfObject = this.InitCxfObject(recipe);
            cxfObjects.Add(cxfObject);
            // When the solid recipe is excluded, the object is typed Standard instead of Recipe,
            // and it then carries no DeviceColorValues.
            cxfObject.ObjectType = cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport ? CxF3ObjectType.Standard : CxF3ObjectType.Recipe;

            // The physical sample is preferred over the prediction. Its ingredients feed the
            // ColorRecipe, its Lab feeds the color values, and its spectrum feeds the color
            // differences.
            var sample = lastSequence.Physical ?? lastSequence.Predicted;

            // Only the first measurement of the sample and of the target is used for color values
            // and differences.
            var sampleMeasurmementFromRecipe = sample.Measurements.FirstOrDefault();
            var targetMeasurmementFromRecipe = lastSequence.Target.Measurements.FirstOrDefault();

            // If either side has no measurement, the recipe object is still listed, but without
            // color values, recipe, differences or substrate.
            if (sampleMeasurmementFromRecipe != null && targetMeasurmementFromRecipe != null)
            {
                if (!cxF3ExportSettings.ExcludeSpectralValuesInRecipeExport)
                {
                    if (cxF3ExportSettings.ExcludeLabOfStandards)
                    {
                        // Same spectra as below, but without a Lab entry.
                        cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, sampleMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
                    }
                    else
                    {
                        cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, sampleMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra, sample.CieL, sample.CieA, sample.CieB).ToArray();
                    }
                }

                if (!cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport)
                {
                    // The single ColorRecipe lists the chosen sample's ingredients, each with its
                    // amount divided by 100.
                    cxfObject.DeviceColorValues = new[] { this.CreateCxfColorRecipe(cxfColorSpecFactory, sample, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer) };
                }

                if (!cxF3ExportSettings.ExcludeColorDifferencesInRecipeExport)
                {
                    // The target is written as a separate Standard object after the recipe object,
                    // and its Id becomes StandardRef in the difference entry. Targets are not
                    // deduplicated, so a target shared by several recipes is written once per
                    // recipe.
                    var targetObject = this.InitCxfObject(lastSequence.Target);
                    targetObject.ObjectType = CxF3ObjectType.Standard;

                    if (cxF3ExportSettings.ExcludeLabOfStandards)
                    {
                        targetObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, targetMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
                    }
                    else
                    {
                        targetObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, targetMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra, lastSequence.Target.CieL, lastSequence.Target.CieA, lastSequence.Target.CieB).ToArray();
                    }

                    cxfObjects.Add(targetObject);

                    var standardId = targetObject.Id;
                    // Differences compare the default spectra of target and sample. Both sides are
                    // converted under the chosen illuminant and observer with the sample's default
                    // spectrum condition.
                    cxfObject.ColorDifferenceValues = new[]
                        {
                            this.CreateCxFDeltaCieLabValues(cxfColorSpecFactory, targetMeasurmementFromRecipe.GetDefaultSpectrum(), sampleMeasurmementFromRecipe.GetDefaultSpectrum(), standardId, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, sample.GetDefaultSpectrumCondition())
                        }
                        .ToArray();
                }

                if (!cxF3ExportSettings.ExcludeSubstrateOfRecipes)
                {
                    var substrate = lastSequence.Target?.Substrate;
                    // The substrate comes from the target, not from the sample, and is skipped
                    // when the target is null or the substrate was already written.
                    if (substrate != null && exportedSubstrateOids.Add(substrate.Oid))
                    {
                        var sampleObject = this.InitCxfObject(substrate);
                        cxfObjects.Add(sampleObject);

                        if (cxF3ExportSettings.ExcludeLabOfStandards)
                        {
                            // Passing null for slot and instrument type makes the sample overload
                            // use the list form of GetCompatibleSpectrumMeas, so all compatible
                            // measurements are written.
                            sampleObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, substrate, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra, null, null).ToArray();
                        }
                        else
                        {
                            // Here the substrate's own Lab is written as well, attached to each
                            // compatible measurement's color values.
                            sampleObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, substrate, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra, null, null, substrate.CieL, substrate.CieA, substrate.CieB).ToArray();
                        }
                    }
                }
            }

        }

        // Recipe exports carry no CustomResources.
        return this.WriteCxf(tagsCollection, cxfObjects, cxfColorSpecFactory.ColorSpecificationCollection);
    }

    /// <summary>
    /// Creates a <see cref="CxF"/> document for batch correction based on instance of <see cref="IExportRecipe"/>.
    /// </summary>
    /// <param name="cxF3ExportSettings">Settings to include.</param>
    /// <param name="recipes">Recipes which should to included in <see ref="CxF"/> for preview correction. Must not be null.</param>
    /// <param name="tagsCollection">Tags which are included into the fileInformation. Can be null.</param>
    /// <returns>Filled <see cref="CxF"/> object.</returns>
    public CxF BatchCorrection(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportRecipe> recipes, ICollection<KeyValuePair<string, string>> tagsCollection)
    {
        // Batch corrections export the prediction of the last sequence against its target. The
        // colorants are written as amounts to add on top of the physical recipe.
        var cxfColorSpecFactory = new CxF3ColorSpecificationFactory();
        IList<Object> cxfObjects = new List<Object>();
        foreach (var recipe in recipes)
        {
            // The object's GUID, Id, name and creation date come from the recipe's last sequence
            // through InitCxfObject.
            var cxfObject = this.InitCxfObject(recipe);
            var lastSequence = recipe.Sequences.Last();
            cxfObjects.Add(cxfObject);
            // Overrides the type set by InitCxfObject, so every batch-correction object is typed
            // Predicted.
            cxfObject.ObjectType = CxF3ObjectType.Predicted;
            // Unlike Recipes, this requires a prediction and a target measurement in the last
            // sequence; First throws InvalidOperationException when one is missing.
            var sampleMeasurmementFromRecipe = lastSequence.Predicted.Measurements.First();
            var targetMeasurmementFromRecipe = lastSequence.Target.Measurements.First();

            if (lastSequence.CreationDate.HasValue)
            {
                cxfObject.CreationDate = GetXmlFormattedDateTime(lastSequence.CreationDate.Value);
            }

            if (!cxF3ExportSettings.ExcludeSpectralValuesInRecipeExport)
            {
                // Only spectra are written here; ExcludeLabOfStandards is not consulted, and no
                // Lab entry is written.
                cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, sampleMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
            }

            if (!cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport)
            {
                // Colorant values are differences between predicted and physical amounts, computed
                // in CreateCxfColorRecipeForBatchCorrectionRecipe.
                cxfObject.DeviceColorValues = new[] { this.CreateCxfColorRecipeForBatchCorrectionRecipe(cxfColorSpecFactory, lastSequence.Physical, lastSequence.Predicted, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer) };
            }

            if (!cxF3ExportSettings.ExcludeColorDifferencesInRecipeExport)
            {
                var standardObject = this.InitCxfObject(lastSequence.Target);
                standardObject.ObjectType = CxF3ObjectType.Standard;
                // The standard object carries spectra only, never Lab, whatever the settings say.
                standardObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecFactory, targetMeasurmementFromRecipe, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
                cxfObjects.Add(standardObject);

                var standardId = standardObject.Id;
                // Unlike Recipes, the spectrum condition used for the difference comes from the
                // target, not from the sample.
                cxfObject.ColorDifferenceValues = new[]
                        {
                            this.CreateCxFDeltaCieLabValues(cxfColorSpecFactory, targetMeasurmementFromRecipe.GetDefaultSpectrum(), sampleMeasurmementFromRecipe.GetDefaultSpectrum(), standardId, cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, lastSequence.Target.GetDefaultSpectrumCondition())
                        }
                    .ToArray();

            }
        }

        return this.WriteCxf(tagsCollection, cxfObjects, cxfColorSpecFactory.ColorSpecificationCollection);
    }

    /// <summary>
    /// Creates a <see cref="CxF"/> document for color quality based on instance of <see cref="ColorQuality"/>.
    /// </summary>
    /// <param name="cxF3ExportSettings">Settings to include.</param>
    /// <param name="colorQuality">Color quality job to export.</param>
    /// <returns>Filled <see cref="CxF"/> object.</returns>
    public CxF ColorQuality(CxF3ExportSettings cxF3ExportSettings, ColorQuality colorQuality)
    {
        // Color-quality jobs write the target measurements as standards and the sequence
        // measurements as samples. A QualityControl block then ties them together by object Id.
        var cxfColorSpecFactory = new CxF3ColorSpecificationFactory();
        IList<Object> cxfObjects = new List<Object>();

        var qualityControl = new QualityControl
        {
            Name = colorQuality.Name
        };

        // Both dictionaries are keyed by the target measurement Id and are filled together, so
        // every QC set has a matching sample list.
        var qcSets = new Dictionary<int, QCSet>();
        var sampleSets = new Dictionary<int, List<Obj>>();

        var jobType = colorQuality.JobType;
        var jobCondition = colorQuality.DefaultCondition;


        // Target measurements classified as Substrate take the substrate path, which also writes
        // the substrate's PhysicalAttributes. All others become plain sample objects.
        foreach (var jobMeasurement in colorQuality.Target.Measurements)
        {
            var cxfObject = jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataPrint>()?.Classification == PrintMeasurementClassification.Substrate ? this.CreateCxFObjectFromSubstrateJobMeasurement(jobMeasurement, jobCondition, cxfColorSpecFactory, cxF3ExportSettings) : this.CreateCxFObjectFromJobMeasurement(jobMeasurement, jobCondition, cxfColorSpecFactory, cxF3ExportSettings);
            cxfObjects.Add(cxfObject);

            var qcSet = new QCSet
            {
                Name = jobMeasurement.Name,
                StandardRef = cxfObject.Id
            };
            // Dictionary.Add throws ArgumentException when two target measurements share an Id.
            qcSets.Add(jobMeasurement.Id, qcSet);
            sampleSets.Add(jobMeasurement.Id, new List<Obj>());
        }

        foreach (var sequence in colorQuality.JobSequences)
        {
            foreach (var jobMeasurement in sequence.Measurements)
            {
                // A sequence measurement is matched to its QC set by Id. Unmatched ones are logged
                // and left out of the document entirely, not only out of the QC block.
                if (!sampleSets.TryGetValue(jobMeasurement.Id, out var sampleSet))
                {
                    this.logger.DebugFormat("Could not find a QC set for measurement ID '{0}' so we skip it.", jobMeasurement.Id);
                    continue;
                }

                // Sequence measurements always take the non-substrate path, whatever their
                // classification.
                var cxfObject = this.CreateCxFObjectFromJobMeasurement(jobMeasurement, jobCondition, cxfColorSpecFactory, cxF3ExportSettings);
                cxfObjects.Add(cxfObject);
                var cxfObjectReference = new Obj
                {
                    Id = cxfObject.Id
                };
                sampleSet.Add(cxfObjectReference);
            }
        }

        // For jobs that are not CMYK, the job's substrate measurement is appended as an object. No
        // QC set references it.
        if (!jobType.IsCmyk() && colorQuality.Substrate != null)
        {
            var cxfObject = this.CreateCxFObjectFromSubstrateJobMeasurement(colorQuality.Substrate.Measurement, jobCondition, cxfColorSpecFactory, cxF3ExportSettings);
            cxfObjects.Add(cxfObject);
        }

        // One tolerance set per job condition; every QC set receives the same array of all these
        // sets.
        var toleranceSets = new List<ToleranceSet>();
        foreach (var jobCondition1 in colorQuality.Conditions)
        {
            var toleranceSet = new ToleranceSet
            {
                Name = jobCondition1.Name,
                CIELabTolerances = this.CreateLimits(jobCondition1.GetAllAndGroupJobLimits())
            };
            toleranceSets.Add(toleranceSet);
        }

        foreach (var qualityControlSubstrate in qcSets)
        {
            // The lookup cannot miss, because sampleSets got an entry for every key added to
            // qcSets.
            qualityControlSubstrate.Value.SampleSet = sampleSets[qualityControlSubstrate.Key].ToArray();
            qualityControlSubstrate.Value.ToleranceSet = toleranceSets.ToArray();
        }

        qualityControl.QCSet = qcSets.Values.ToArray();
        var settings = new XmlWriterSettings
        {
            Indent = true,
            Encoding = new UTF8Encoding(false)
        };
        var ns = new XmlSerializerNamespaces();
        // Declares the qc prefix for the serialized QualityControl element.
        ns.Add("qc", "http://colorexchangeformat.com/CxF3-qualitycontrol");

        var doc = new XmlDocument();

        // Same pattern as the spot-ink block: the writer builds nodes in the empty document, and
        // disposing it commits them before DocumentElement is read.
        using (var writer = (doc.CreateNavigator() ?? throw new Exception("Could not create XML navigator.")).AppendChild())
        {
            var serializer = new XmlSerializer(typeof(QualityControl));
            serializer.Serialize(writer, qualityControl, ns);
        }

        var customResources = new CustomResources
        {
            Any = new[] { doc.DocumentElement }
        };

        // Null tags leave FileInformation without a Tag array.
        return this.WriteCxf(null, cxfObjects, cxfColorSpecFactory.ColorSpecificationCollection, customResources);
    }

    /// <summary>
    /// Wraps a job measurement as an export sample evaluated under the job's default condition.
    /// Only its first measurement is written, as spectra without Lab.
    /// </summary>
    private Object CreateCxFObjectFromJobMeasurement(JobMeasurement jobMeasurement, IEvaluation evaluation, CxF3ColorSpecificationFactory cxfColorSpecificationFactory, CxF3ExportSettings cxF3ExportSettings)
    {
        var sample = new ExportSample(jobMeasurement, null, evaluation, null);
        var cxfObject = this.InitCxfObject(sample);
        cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecificationFactory, sample.Measurements.First(), cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
        return cxfObject;
    }


    /// <summary>
    /// Substrate variant: the default technology type makes InitCxfObject fill the substrate and
    /// finish types from that technology.
    /// </summary>
    private Object CreateCxFObjectFromSubstrateJobMeasurement(JobMeasurement jobMeasurement, IEvaluation evaluation, CxF3ColorSpecificationFactory cxfColorSpecificationFactory, CxF3ExportSettings cxF3ExportSettings)
    {
        var sample = new ExportSubstrate(jobMeasurement, evaluation, SampleTechnologyType.Default());
        var cxfObject = this.InitCxfObject(sample);
        cxfObject.ColorValues = this.CreateCxfColorValues(cxfColorSpecificationFactory, sample.Measurements.First(), cxF3ExportSettings.StdIlluminantObserver.Illuminant, cxF3ExportSettings.StdIlluminantObserver.Observer, cxF3ExportSettings.ExcludeOverBlackSpectra).ToArray();
        return cxfObject;
    }

    private Object InitCxfObject(IExportRecipe recipe)
    {
        // The object's Id, Name and CreationDate come from the last sequence, while its GUID comes
        // from the recipe's ResultOid.
        var result = recipe.Sequences.Last();

        var recipeObject = new Object
        {
            GUID = recipe.ResultOid.ToString()
        };
        try
        {
            // VerifyNCName throws XmlException when the text is not a valid XML NCName, for
            // example if it starts with a digit or contains a space, and ArgumentNullException when
            // the text is null or empty. The object id then falls back to the result Oid.
            recipeObject.Id = XmlConvert.VerifyNCName(string.IsNullOrEmpty(result.Id) ? result.Name : result.Id);
        }
        catch (Exception e) when (e is XmlException or ArgumentNullException)
        {
            recipeObject.Id = recipe.ResultOid.ToString();
        }

        // The name is kept as it is, even when the Id fell back to the Oid text.
        recipeObject.Name = result.Name;
        // Without a creation date on the last sequence, CreationDate stays unset on the object.
        if (result.CreationDate.HasValue)
        {
            recipeObject.CreationDate = GetXmlFormattedDateTime(result.CreationDate.Value);
        }

        return recipeObject;
    }

    /// <summary>
    /// Inits an object based on <see cref="IExportAbstractSample"/> and fills properties which are equal.
    /// </summary>
    /// <param name="abstractSample">BaseSample which the object is Init with. Must not be null.</param>
    /// <returns>Initiated object.</returns>
    private Object InitCxfObject(IExportAbstractSample abstractSample)
    {
        // GUID is always the Oid text; Id is the sample's Id, else its Name, when that text is a
        // valid NCName, and otherwise falls back to the Oid text too.
        var result = new Object
        {
            GUID = abstractSample.Oid.ToString()
        };

        try
        {
            // With both texts empty, the Oid text is used directly, so VerifyNCName below only
            // ever receives a non-empty string and only XmlException needs catching.
            if (string.IsNullOrEmpty(abstractSample.Name) && string.IsNullOrEmpty(abstractSample.Id))
            {
                result.Id = abstractSample.Oid.ToString();
            }
            else
            {
                // Example: Id "R-01" is a valid NCName and is kept. With an empty Id and the Name
                // "Red 1", the space makes VerifyNCName throw, and the Id becomes the Oid text.
                result.Id = XmlConvert.VerifyNCName(string.IsNullOrEmpty(abstractSample.Id) ? abstractSample.Name ?? "" : abstractSample.Id);
            }

        }
        catch (XmlException)
        {
            result.Id = abstractSample.Oid.ToString();
        }

        result.Name = abstractSample.Name;
        // CreationDate is always written, formatted by GetXmlFormattedDateTime.
        result.CreationDate = GetXmlFormattedDateTime(abstractSample.CreationDate);
        // The object type follows the sample type, which callers such as Recipes and
        // BatchCorrection may override afterwards.
        result.ObjectType = CxF3ObjectType.GetCxFObjectType(abstractSample.SampleType.GetImportExportSampleType());

        // Substrates get substrate and finish types derived from their technology. Other samples
        // may get an ink film thickness instead.
        if (abstractSample is IExportSubstrate substrate)
        {
            result.PhysicalAttributes = new PhysicalAttributes();
            var technologyType = substrate.TechnologyType.GetImportExportTechnologyType();
            result.PhysicalAttributes.SubstrateType = new[] { new SubstrateType { Value = CxFPhysicalAttributes.SubstrateTypeFromTechnology(technologyType) } };
            result.PhysicalAttributes.FinishType = new[] { new FinishType { Value = CxFPhysicalAttributes.FinishTypeFromTechnology(technologyType) } };
        }
        else if (abstractSample is IExportSample sample)
        {
            // A lifted comparison with null is false, so a missing ThicknessInfo, a missing value,
            // or a value of zero or below writes no PhysicalAttributes.
            if (sample.ThicknessInfo?.RelativeInkFilmThickness > 0d)
            {
                result.PhysicalAttributes = new PhysicalAttributes
                {
                    Thickness = new[]
                    {
                        new Thickness { Value = (double)sample.ThicknessInfo.RelativeInkFilmThickness, Units = PercentUnit }
                    }
                };
            }
        }

        return result;
    }

    private DeltaCIELab CreateCxFDeltaCieLabValues(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IReadOnlyCollection<double> targetSpectrum, IReadOnlyCollection<double> sampleSpectrum, string targetId, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates, IExportSpectrumCondition spectrumCondition)
    {
        // The combined illuminant/observer is needed only to build the DTOs for the Delta E 2000
        // calculation.
        var illuminantObserver = StdIlluminantObserver.TryFromIllAndObs(illuminantForColorCoordinates, observerForColorCoordinates);
        var computeIlluminantObserver = this.stdIlluminantObserverMapper.ToCompute(illuminantObserver);

        // Both spectra are converted with the same illuminant, observer and bandpass flag, so they
        // differ only in their measured values.
        var labChTarget = this.colorCoordinateCalculator.LabChFromSpectrum(targetSpectrum.ToArray(), illuminantForColorCoordinates, observerForColorCoordinates, spectrumCondition.BandpassCorrected);
        var labChSample = this.colorCoordinateCalculator.LabChFromSpectrum(sampleSpectrum.ToArray(), illuminantForColorCoordinates, observerForColorCoordinates, spectrumCondition.BandpassCorrected);

        // Target goes first and sample second in every difference call below.
        var deltaValue = this.colorDifferenceCalculator.DeltaLabCH(labChTarget, labChSample);
        // The CMC call receives 2 and 1, the E94 and 2000 calls receive 1, 1 and 1. The LRatio
        // written for each comes back from its result.
        var cmcResult = this.deltaECmcCalculator.CalcCmc(labChTarget, labChSample, 2, 1);
        var deltaE94 = this.deltaE94Calculator.CalcE94(labChTarget, labChSample, 1, 1, 1);
        var deltaE2000 = this.deltaE2000Calculator.Calculate(labChTarget.ToLabChDto(computeIlluminantObserver), labChSample.ToLabChDto(computeIlluminantObserver), 1, 1, 1);

        // Every difference is rounded to three decimals, for example 1.23456 to 1.235; the LRatio
        // values are not rounded. The Specified flags make XmlSerializer emit these optional
        // elements.
        var result = new DeltaCIELab
        {
            dL = Math.Round(deltaValue.DeltaL, 3),
            dLSpecified = true,
            dA = Math.Round(deltaValue.DeltaA, 3),
            dASpecified = true,
            dB = Math.Round(deltaValue.DeltaB, 3),
            dBSpecified = true,
            dC = Math.Round(deltaValue.DeltaC, 3),
            dCSpecified = true,
            dH = Math.Round(deltaValue.DeltaH, 3),
            dHSpecified = true,
            dE = Math.Round(deltaValue.DeltaE, 3),
            dESpecified = true,
            dEcmc = new DEcmcType
            {
                Value = Math.Round(cmcResult.DeltaCMC, 3),
                LRatio = cmcResult.CmcL
            },
            dE94 = new DE94Type
            {
                Value = Math.Round(deltaE94.DeltaE94, 3),
                LRatio = deltaE94.Kl
            },
            dE2000 = new DE2000Type
            {
                Value = Math.Round(deltaE2000.DeltaE2000, 3),
                LRatio = deltaE2000.kL
            },
            ColorSpecification = this.CreateCxfColorSpecId(cxfColorSpecificationFactory, spectrumCondition, illuminantForColorCoordinates, observerForColorCoordinates),
            StandardRef = targetId
        };
        return result;
    }


    /// <summary>
    /// No Lab values are passed, so WriteLab adds no ColorCIELab entry.
    /// </summary>
    private IEnumerable<object> CreateCxfColorValues(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportAbstractSample sample, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates, bool excludeOverBlackSpectra, IExportSlot slot, IExportInstrumentType preferredInstrumentType)
    {
        return this.CreateCxfColorValues(cxfColorSpecificationFactory, sample, illuminantForColorCoordinates, observerForColorCoordinates, excludeOverBlackSpectra, slot, preferredInstrumentType, null, null, null);
    }

    /// <summary>
    /// Collects the sample's compatible measurements and concatenates their color values, writing
    /// the given Lab once per measurement.
    /// </summary>
    private IEnumerable<object> CreateCxfColorValues(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportAbstractSample sample, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates, bool excludeOverBlackSpectra, IExportSlot slot, IExportInstrumentType preferredInstrumentType, double? l, double? a, double? b)
    {
        List<IExportMeasurement> measuementList = new();
        if (preferredInstrumentType != null)
        {
            // With a preferred instrument type, at most one measurement is used, and a null result
            // is filtered out below.
            measuementList.Add(sample.GetCompatibleSpectrumMeas(slot, preferredInstrumentType, this.instrumentTypeService, this.slotFactory));
        }
        else
        {
            // Without a preferred instrument type, every measurement compatible with the slot is
            // written.
            measuementList.AddRange(sample.GetCompatibleSpectrumMeas(slot, this.instrumentTypeService));
        }

        IEnumerable<object> values = new List<object>();
        foreach (var measurement in measuementList.Where(i => i != null))
        {
            // Each new batch is placed in front of the earlier values, so with measurements M1
            // then M2, the values of M2 come first. Union also drops entries that compare equal to
            // ones already present.
            values = this.CreateCxfColorValues(cxfColorSpecificationFactory, measurement, illuminantForColorCoordinates, observerForColorCoordinates, excludeOverBlackSpectra, l, a, b).Union(values);
        }

        return values;
    }

    private IEnumerable<object> CreateCxfColorValues(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportMeasurement measurement, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates, bool excludeOverBlackSpectra)
    {
        return this.CreateCxfColorValues(cxfColorSpecificationFactory, measurement, illuminantForColorCoordinates, observerForColorCoordinates, excludeOverBlackSpectra, null, null, null);
    }

    /// <summary>
    /// Creates a list of different color values for one sample.
    /// For each different color condition of the sample a seperate color value gets created.
    /// The color value contains a list of all measurements taken for this sample.
    /// </summary>
    private IEnumerable<object> CreateCxfColorValues(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportMeasurement measurement, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates, bool excludeOverBlackSpectra, double? l, double? a, double? b)
    {
        // Values are collected in spectrum order, and the Lab entry is appended last.
        IList<object> colorValues = new List<object>();

        if (measurement == null)
        {
            // A null measurement yields an empty list rather than an exception.
            return colorValues;
        }

        foreach (var spectrum in measurement.Spectra)
        {
            // A white/black spectrum gets one color specification for its own condition.
            if (spectrum is IExportSingleWhiteAndBlackSpectrum exportSpectrum)
            {
                var colorSpecId = cxfColorSpecificationFactory.CreateCxfColorSpecification(exportSpectrum.SpectrumCondition, illuminantForColorCoordinates, observerForColorCoordinates);
                this.WriteSpectrum(measurement, excludeOverBlackSpectra, exportSpectrum.OverWhite, exportSpectrum.OverBlack, exportSpectrum.SpectrumCondition, colorSpecId, colorValues);
            }
            else if (spectrum is IExportSingleWhiteAndBlackWithSciAndSceSpectrum exportSpectrumSciSce)
            {
                // An SCI/SCE spectrum writes two groups, each with its own condition and
                // specification id, and SCI comes before SCE.
                var colorSpecId = cxfColorSpecificationFactory.CreateCxfColorSpecification(exportSpectrumSciSce.SpectrumConditionSci, illuminantForColorCoordinates, observerForColorCoordinates);
                this.WriteSpectrum(measurement, excludeOverBlackSpectra, exportSpectrumSciSce.OverWhiteSci, exportSpectrumSciSce.OverBlackSci, exportSpectrumSciSce.SpectrumConditionSci, colorSpecId, colorValues);

                var colorSpecIdSce = cxfColorSpecificationFactory.CreateCxfColorSpecification(exportSpectrumSciSce.SpectrumConditionSce, illuminantForColorCoordinates, observerForColorCoordinates);
                this.WriteSpectrum(measurement, excludeOverBlackSpectra, exportSpectrumSciSce.OverWhiteSce, exportSpectrumSciSce.OverBlackSce, exportSpectrumSciSce.SpectrumConditionSce, colorSpecIdSce, colorValues);
            }
            else
            {
                // dual and multi white spectra are not supported in CxF3 Export
                throw new NotSupportedException("Dual and multi white spectra are not supported in CxF3 export.");
            }
        }

        // add Lab
        var labColorSpecId = cxfColorSpecificationFactory.CreateCxfColorSpecification(measurement.GetDefaultSpectrumCondition(), illuminantForColorCoordinates, observerForColorCoordinates);
        // The Lab entry uses the specification of the measurement's default spectrum condition,
        // which may differ from the conditions of the spectra written above.
        this.WriteLab(l, a, b, colorValues, labColorSpecId);
        return colorValues;
    }

    private void WriteSpectrum(IExportMeasurement measurement, bool excludeOverBlackSpectra, IReadOnlyCollection<double> overWhite, IReadOnlyCollection<double> overBlack, IExportSpectrumCondition spectrumConditions, string colorSpecId, IList<object> colorValues)
    {
        // Values are joined in invariant culture with a space after each, so {0.5, 0.25} becomes
        // "0.5 0.25 ", trailing space included.
        var spectrumWhite = overWhite.Aggregate("", (current, t) => current + t.ToString(CultureInfo.InvariantCulture) + " ");

        string spectrumBlack = null;
        // The over-black entry is written only when it is not excluded and the spectrum actually
        // has over-black data.
        var addOverBlackSpectrum = !excludeOverBlackSpectra && overBlack != null;
        if (addOverBlackSpectrum)
        {
            spectrumBlack = overBlack.Aggregate("", (current, t) => current + t.ToString(CultureInfo.InvariantCulture) + " ");
        }

        SpectrumFormat spectrumFormat = spectrumConditions.SpectrumFormat;

        // Only the exact type text "Transmission" selects transmittance; any other type is written
        // as reflectance.
        if (spectrumConditions.SpectrumType.Type == "Transmission")
        {
            // MeasureDate is the measurement's creation date, or the current UTC time when it has
            // none.
            var spec = new TransmittanceSpectrum
            {
                MeasureDate = GetXmlFormattedDateTime(measurement.CreationDate ?? this.dateTimeAdapter.UtcNow),
                StartWLSpecified = true,
                StartWL = Convert.ToInt16(spectrumFormat.FirstValue),
                Value = spectrumWhite,
                ColorSpecification = colorSpecId
            };
            colorValues.Add(spec);

            if (addOverBlackSpectrum)
            {
                // The over-black copy reuses the white entry's MeasureDate, start wavelength and
                // specification id, and is marked only by its name.
                var specOverBlack = new TransmittanceSpectrum
                {
                    Name = OverblackIdentifier,
                    MeasureDate = spec.MeasureDate,
                    StartWL = Convert.ToInt16(spectrumFormat.FirstValue),
                    StartWLSpecified = true,
                    Value = spectrumBlack,
                    ColorSpecification = colorSpecId
                };

                colorValues.Add(specOverBlack);
            }
        }
        else
        {
            // Here the format is read with ?., and Convert.ToInt16 turns the resulting null into a
            // start wavelength of 0.
            var spec = new ReflectanceSpectrum
            {
                MeasureDate = GetXmlFormattedDateTime(measurement.CreationDate ?? this.dateTimeAdapter.UtcNow),
                StartWL = Convert.ToInt16(spectrumFormat?.FirstValue),
                StartWLSpecified = true,
                Value = spectrumWhite,
                ColorSpecification = colorSpecId
            };

            colorValues.Add(spec);


            if (addOverBlackSpectrum)
            {
                var specOverBlack = new ReflectanceSpectrum
                {
                    Name = OverblackIdentifier,
                    MeasureDate = spec.MeasureDate,
                    StartWL = Convert.ToInt16(spectrumFormat?.FirstValue),
                    StartWLSpecified = true,
                    Value = spectrumBlack,
                    ColorSpecification = colorSpecId
                };

                colorValues.Add(specOverBlack);
            }
        }
    }

    /// <summary>
    /// Each component is set only when given, and the entry is added when at least one is given.
    /// Example: l = 50 with a and b null adds an entry with L 50, while A and B keep their
    /// defaults.
    /// </summary>
    private void WriteLab(double? l, double? a, double? b, IList<object> colorValues, string labColorSpecId)
    {
        var cieLabSpecEntry = new ColorCIELab();
        if (l != null)
        {
            cieLabSpecEntry.L = (double)l;
        }

        if (a != null)
        {
            cieLabSpecEntry.A = (double)a;
        }

        if (b != null)
        {
            cieLabSpecEntry.B = (double)b;
        }

        if (l != null || a != null || b != null)
        {
            cieLabSpecEntry.ColorSpecification = labColorSpecId;
            colorValues.Add(cieLabSpecEntry);
        }
    }


    /// <summary>
    /// Builds the single ColorRecipe for Recipes from the sample's ordered ingredients, in that
    /// order, under the sample's default spectrum condition.
    /// </summary>
    private ColorRecipe CreateCxfColorRecipe(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportSample sample, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates)
    {
        var colorRecipe = new ColorRecipe
        {
            Units = PercentUnit,
            Name = sample.Name,
            CreationDate = GetXmlFormattedDateTime(sample.CreationDate),
            ColorSpecification = this.CreateCxfColorSpecId(cxfColorSpecificationFactory, sample.GetDefaultSpectrumCondition(), illuminantForColorCoordinates, observerForColorCoordinates)
        };

        IList<Colorant> colorants = new List<Colorant>();
        foreach (var ingredientData in sample.OrderedIngredients)
        {
            var ingredient = new Colorant();
            ingredient.Name = ingredientData.IngredientName;
            var amount = ingredientData.Amount;
            // The amount is divided by 100 and rounded to five decimals, so 12.345678 becomes
            // 0.12346.
            ingredient.Value = Math.Round(amount / 100, 5);

            ingredient.Density = ingredientData.IngredientDensity;
            // The product code is the colorant ID when present; otherwise the ingredient Oid text
            // is used.
            ingredient.ID = string.IsNullOrEmpty(ingredientData.ProductCode) ? ingredientData.IngredientOid.ToString() : ingredientData.ProductCode;

            colorants.Add(ingredient);
        }

        colorRecipe.Colorant = colorants.ToArray();

        return colorRecipe;
    }

    /// <summary>
    /// Lists the predicted ingredients with the amount to add over the physical recipe. Ingredients
    /// that occur only in the physical recipe are not listed.
    /// </summary>
    private ColorRecipe CreateCxfColorRecipeForBatchCorrectionRecipe(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportSample physical, IExportSample predicted, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates)
    {
        var colorRecipe = new ColorRecipe
        {
            Units = PercentUnit,
            Name = predicted.Name,
            CreationDate = GetXmlFormattedDateTime(predicted.CreationDate),
            ColorSpecification = this.CreateCxfColorSpecId(cxfColorSpecificationFactory, predicted.GetDefaultSpectrumCondition(), illuminantForColorCoordinates, observerForColorCoordinates)
        };

        IList<Colorant> colorants = new List<Colorant>();
        foreach (var ingredientData in predicted.OrderedIngredients)
        {
            var ingredient = new Colorant();
            var amount = ingredientData.Amount;
            // An ingredient missing from the physical recipe counts as 0, so its full predicted
            // amount is written.
            var prevAmount = physical.OrderedIngredients.FirstOrDefault(i => i.IngredientOid == ingredientData.IngredientOid)?.Amount ?? 0d;
            var difference = amount - prevAmount;
            ingredient.Name = ingredientData.IngredientName;
            // Example: predicted 30 and physical 25 give a difference of 5, written as 0.05. A
            // reduced amount gives a negative value.
            ingredient.Value = Math.Round(difference / 100, 5);

            ingredient.Density = ingredientData.IngredientDensity;
            ingredient.ID = string.IsNullOrEmpty(ingredientData.ProductCode) ? ingredientData.IngredientOid.ToString() : ingredientData.ProductCode;

            colorants.Add(ingredient);
        }

        colorRecipe.Colorant = colorants.ToArray();

        return colorRecipe;
    }
    /// <summary>
    /// The Z is literal text in the format: the value is written as it is, to whole seconds,
    /// without any conversion based on its Kind.
    /// </summary>
    private static string GetXmlFormattedDateTime(DateTime dt)
    {
        return XmlConvert.ToString(dt, "yyyy-MM-ddTHH:mm:ssZ");
    }

    /// <summary>
    /// A thin wrapper, so that ColorRecipe and DeltaCIELab get their specification ids the same way
    /// as the color values do.
    /// </summary>
    private string CreateCxfColorSpecId(CxF3ColorSpecificationFactory cxfColorSpecificationFactory, IExportSpectrumCondition spectrumCondition, StdIlluminant illuminantForColorCoordinates, StdObserver observerForColorCoordinates)
    {
        return cxfColorSpecificationFactory.CreateCxfColorSpecification(spectrumCondition, illuminantForColorCoordinates, observerForColorCoordinates);
    }

    /// <summary>
    /// Both sequences are materialized into arrays. CustomResources is assigned only when given, so
    /// a null leaves it unset.
    /// </summary>
    private CxF WriteCxf(ICollection<KeyValuePair<string, string>> tagsCollection, IEnumerable<Object> cxfObjects, IEnumerable<ColorSpecification> cxfColorSpecifications, CustomResources customResources = null)
    {
        var cxf = this.InitCxf(tagsCollection);
        cxf.Resources.ObjectCollection = cxfObjects.ToArray();
        cxf.Resources.ColorSpecificationCollection = cxfColorSpecifications.ToArray();
        if (customResources != null)
        {
            cxf.CustomResources = customResources;
        }

        return cxf;
    }

    /// <summary>
    /// The header takes the application name as creator and the current UTC time as creation date.
    /// </summary>
    private CxF InitCxf(ICollection<KeyValuePair<string, string>> tagsCollection = null)
    {
        var utcNow = this.dateTimeAdapter.UtcNow;
        var cxF = new CxF
        {
            FileInformation = new FileInformation
            {
                Creator = this.applicationHelper.ApplicationName,
                CreationDate = GetXmlFormattedDateTime(utcNow)
            },
            Resources = new Resources()
        };


        // A null tag collection leaves Tag unset, while an empty one produces an empty Tag array.
        if (tagsCollection == null)
        {
            return cxF;
        }

        IList<Tag> cxfTags = new List<Tag>();
        // Tags are copied in the collection's order, with Key as Name and Value as Value.
        foreach (var tag in tagsCollection)
        {
            var cxfTag = new Tag
            {
                Name = tag.Key,
                Value = tag.Value
            };
            cxfTags.Add(cxfTag);
        }

        cxF.FileInformation.Tag = cxfTags.ToArray();
        return cxF;
    }

    /// <summary>
    /// max is the upper limit, and min is the smallest of the upper limit and all additional limit
    /// values. Example: upper 2.0 with additional values -1.5 and 0.5 gives max 2.0 and min -1.5;
    /// with no additional values, min equals max.
    /// </summary>
    private RangeToleranceType CreateRangeToleranceTypeFromJobLimit(JobLimit jobLimit)
    {
        return new RangeToleranceType
        {
            max = (double)jobLimit.UpperLimitValue,
            min = jobLimit.AdditionalLimitValues.Aggregate(jobLimit.UpperLimitValue, (double acc, JobLimitValue val) => Math.Min(acc, val.Value))
        };
    }

    /// <summary>
    /// Delta E style tolerances keep only the upper limit; additional limit values are ignored.
    /// </summary>
    private SingleDEToleranceType CreateSingleDeToleranceTypeFromJobLimit(JobLimit jobLimit)
    {
        return new SingleDEToleranceType
        {
            Value = (double)jobLimit.UpperLimitValue
        };
    }

    /// <summary>
    /// Each limit fills the tolerance that matches its identifier. A later limit with the same
    /// identifier overwrites an earlier one, limits with other identifiers are ignored, and
    /// tolerances without a limit stay unset.
    /// </summary>
    private CIELabTolerances CreateLimits(IEnumerable<JobLimit> limits)
    {
        var cieLabTolerances = new CIELabTolerances();

        foreach (var jobLimit in limits)
        {
            // The identifier is derived from the limit's attribute type. L, a, b, C and H become
            // ranges, and the Delta E variants become single values.
            var limitIdentifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeType);
            if (limitIdentifier == LimitIdentifier.DeltaL)
            {
                cieLabTolerances.dLTol = this.CreateRangeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaA)
            {
                cieLabTolerances.dATol = this.CreateRangeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaB)
            {
                cieLabTolerances.dBTol = this.CreateRangeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaC)
            {
                cieLabTolerances.dCTol = this.CreateRangeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaH)
            {
                cieLabTolerances.dHTol = this.CreateRangeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaE)
            {
                cieLabTolerances.dETol = this.CreateSingleDeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaECmc)
            {
                cieLabTolerances.dEcmcTol = this.CreateSingleDeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaE94)
            {
                cieLabTolerances.dE94Tol = this.CreateSingleDeToleranceTypeFromJobLimit(jobLimit);
            }

            if (limitIdentifier == LimitIdentifier.DeltaE2000)
            {
                cieLabTolerances.dE2000Tol = this.CreateSingleDeToleranceTypeFromJobLimit(jobLimit);
            }
        }

        return cieLabTolerances;
    }

}
