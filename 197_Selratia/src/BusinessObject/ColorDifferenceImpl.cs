/*
 * Compares a standard with a sample for one measurement slot at a time and caches the per-slot
 * result. GetColorDifferenceDS is the entry point. On a cache miss, GetColorDiff picks the
 * best-matching pair of spectrum measurements and settles which geometry sequences to compare. It
 * then prepares white-base, fulltone and substrate spectra, may let the limit adjust the sample
 * spectrum, and asks the colorimetric calculator for a difference dataset, which is enriched with
 * metamerism, undertone, smartmatch, haze, gloss, brilliance and temperature values. The other
 * getters only read the cache, keyed by slot OID, and return null or defaults until it is filled.
 * Replacing Standard or Sample clears the cache; changing QCDisplayData, DefinedWavelength or the
 * fulltone sample does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Constants = Selratia.Domain.Constants.Constants;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Holds one standard/sample pair together with its limit and calculation conditions. Per-slot
    /// results are computed lazily and kept in colorDiffCache until the standard or sample is
    /// replaced.
    /// </summary>
    public class ColorDifferenceImpl : IColorDifferenceLegacy
    {
        /// <summary>
        /// These services are static, so they are resolved once when the type is initialised and
        /// shared by every instance.
        /// </summary>
        private static readonly ColorimetricCalculator ColorimetricCalculator = ServiceLocator.ObjectFactory.Create<ColorimetricCalculator>();

        private static readonly IColorDepthCalculator ColorDepthCalculator = ServiceLocator.ObjectFactory.Create<IColorDepthCalculator>();
        /// <summary>
        /// Unlike the other static services, this one is resolved with a null-conditional, so it
        /// stays null when no object factory exists. It is only handed on to the compatibility
        /// warning helper in GetCompatibleMeasurements.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        private static readonly IColibriLoggerSingleton Logger = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

        /// <summary>
        /// May be null. GetColorDiff then skips spectrum adjustment, uses 1 for every weighting
        /// factor and DEFAULT as the target color depth.
        /// </summary>
        private readonly ILimit limit;
        private readonly ICoordCalcCondition coordCalcCondition;
        private IStandard standard;
        private ISample sample;
        /// <summary>
        /// Set only through SetFulltoneSample. It is used as the sample fulltone when the sample
        /// itself has no Fulltone.
        /// </summary>
        private ISample fulltoneSample;
        private IQCDisplayData qcDisplayData;
        private readonly ISubstrate optionalSubstrateOverride;
        /// <summary>
        /// When present, its values take precedence over the limit row in the filter status and
        /// relative-mode helpers further down.
        /// </summary>
        private readonly IReadOnlyQcJobBlob optionalQcJobBlob;
        private readonly IReadOnlyBlobSample optionalBlobSampleOfTarget;
        private readonly IReadOnlyBlobSample optionalBlobSampleOfSample;

        /// <summary>
        /// Passes -1 as the multi-angle sequence, which makes GetColorDiff compare only the default
        /// sequence of each geometry.
        /// </summary>
        public ColorDifferenceImpl(ILimit limit, ICoordCalcCondition coordCalcCondition,
            IStandard standard, ISample sample, ISubstrate optionalSubstrateOverride, 
            IReadOnlyQcJobBlob optionalQcJobBlob, IReadOnlyBlobSample optionalBlobSampleOfTarget, IReadOnlyBlobSample optionalBlobSampleOfSample)
            : this(limit, coordCalcCondition, standard, sample, -1, optionalSubstrateOverride, optionalQcJobBlob, optionalBlobSampleOfTarget, optionalBlobSampleOfSample)
        {
        }

        /// <summary>
        /// Backing value for TempToneSpread, returned whenever no usable override value is set.
        /// </summary>
        private double tempToneSpread;
        /// <summary>
        /// Passed unchanged to the colorimetric calculator on each computation. Changing it does
        /// not clear results that are already cached.
        /// </summary>
        private int definedWavelength = 550;

        /// <summary>
        /// Keyed by slot OID. Each entry is the complete outcome of one GetColorDiff run, so the
        /// slot getters all read consistent data.
        /// </summary>
        private readonly Dictionary<Guid, ColorDifferenceResult> colorDiffCache =
                                    new Dictionary<Guid, ColorDifferenceResult>();
        /// <summary>
        /// -1 compares only default sequences. A positive value asks for that sequence. Any other
        /// value (0 or below -1) compares all compatible sequences when standard and sample offer
        /// the same count, and falls back to defaults otherwise.
        /// </summary>
        private readonly int multiAngleSequence = -1;

        /// <summary>
        /// Only stores its arguments. No spectrum is read until a slot is requested.
        /// </summary>
        public ColorDifferenceImpl(ILimit limit, ICoordCalcCondition coordCalcCondition,
            IStandard standard, ISample sample, int multiAngleSequence, ISubstrate optionalSubstrateOverride,
            IReadOnlyQcJobBlob optionalQcJobBlob, IReadOnlyBlobSample optionalBlobSampleOfTarget,
            IReadOnlyBlobSample optionalBlobSampleOfSample)
        {
            this.limit = limit;
            this.coordCalcCondition = coordCalcCondition;
            this.standard = standard;
            this.sample = sample;
            this.multiAngleSequence = multiAngleSequence;
            this.optionalSubstrateOverride = optionalSubstrateOverride;
            this.optionalQcJobBlob = optionalQcJobBlob;
            this.optionalBlobSampleOfTarget = optionalBlobSampleOfTarget;
            this.optionalBlobSampleOfSample = optionalBlobSampleOfSample;
        }

        /// <summary>
        /// These light names are read again on every computation. They fall back to illuminant A
        /// for the first light and F11 for the second when display data or the light is missing.
        /// </summary>
        private string MetamerismLight1 =>
            QCDisplayData?.MetamerismLight1?.Illuminant ?? StdIlluminant.A.ToString();
        private string MetamerismLight2 =>
            QCDisplayData?.MetamerismLight2?.Illuminant ?? StdIlluminant.F11.ToString();
        private string ColorInconstancyLight1 =>
            QCDisplayData?.ColorInconstancyLight1?.Illuminant ?? StdIlluminant.A.ToString();
        private string ColorInconstancyLight2 =>
            QCDisplayData?.ColorInconstancyLight2?.Illuminant ?? StdIlluminant.F11.ToString();
        /// <summary>
        /// Supplies the K parameters and delta type for both smartmatch calculations. It defaults
        /// to the E delta type when no display data is set.
        /// </summary>
        private SmartmatchDeltaType SmartmatchDeltaType => QCDisplayData?.SmartmatchDeltaType ?? SmartmatchDeltaType.E;

        public IQCDisplayData QCDisplayData { get => qcDisplayData; set => qcDisplayData = value; }

        public ICoordCalcCondition CoordCalcCondition { get => coordCalcCondition; }

        /// <summary>
        /// Cached results depend on the standard, so assigning a new one discards every slot's
        /// entry. The next request recomputes it.
        /// </summary>
        public IStandard Standard
        {
            get => standard;
            set
            {
                standard = value;
                colorDiffCache.Clear();
            }
        }

        /// <summary>
        /// Like Standard, replacing the sample empties the cache so stale differences are never
        /// returned.
        /// </summary>
        public ISample Sample
        {
            get => sample;
            set
            {
                sample = value;
                colorDiffCache.Clear();
            }
        }

        public int DefinedWavelength { get => definedWavelength; set => definedWavelength = value; }

        /// <summary>
        /// Gets the slot's dataset, which may be the cached instance, so the writes below persist
        /// in the cache. It converts both collections to LCh lists and runs the per-angle delta
        /// calculator twice, with the flag off and then on. Every row gets the same mean and max
        /// values, and the per-angle value is taken by row position.
        /// </summary>
        public void SetMultiAngleSpectrum(ISlot slot, ISpectrumCollection targetMultiAngleSpectrum, ISpectrumCollection multiAngleSpectrum, int[] sequences, int defaultSequence)
        {
            var cdds = GetColorDifferenceDS(slot);
            var targetLabChListMulti =  SpectrumCollectionToColorCoordLabChList(targetMultiAngleSpectrum);
            var labChListMulti =  SpectrumCollectionToColorCoordLabChList(multiAngleSpectrum);
            var deltaAudi2000Result = DeltaAudi2000Calculator.CalculateDeltaAudi2000(targetLabChListMulti, labChListMulti, false);
            var deltaAudi2000ResultCarParts = DeltaAudi2000Calculator.CalculateDeltaAudi2000(targetLabChListMulti, labChListMulti, true);

            int counter = 0;
            foreach (var angleRow in cdds.ColorDifference)
            {
                angleRow.DeltaAudi2000MeanPaintBatches = deltaAudi2000Result.DeltaMeanAudi2000;
                angleRow.DeltaAudi2000MaxPaintBatches = deltaAudi2000Result.DeltaMaxAudi2000;
                // When AngleDeltas is null, the comparison against a null length is false and the
                // row gets NaN. Rows beyond the delta count also get NaN; with three rows and two
                // deltas, the third row gets NaN.
                angleRow.DeltaAudi2000PaintBatches = counter < deltaAudi2000Result.AngleDeltas?.Length ? deltaAudi2000Result.AngleDeltas[counter] : double.NaN;
                angleRow.DeltaAudi2000MeanCarParts = deltaAudi2000ResultCarParts.DeltaMeanAudi2000;
                angleRow.DeltaAudi2000MaxCarParts = deltaAudi2000ResultCarParts.DeltaMaxAudi2000;
                angleRow.DeltaAudi2000CarParts = counter < deltaAudi2000ResultCarParts.AngleDeltas?.Length ? deltaAudi2000ResultCarParts.AngleDeltas[counter] : double.NaN;
                counter += 1;
            }
        }
        
        /// <summary>
        /// Converts each Lab coordinate row to LabCh in row order. A null collection or a missing
        /// coordinate dataset yields null, which is handed to the delta calculator as is.
        /// </summary>
        private List<IColorCoordLabCh> SpectrumCollectionToColorCoordLabChList(ISpectrumCollection collection)
        {
            if (collection == null) return null;
            var colorCoordDs = collection.ColorCoordinate;
            if (colorCoordDs == null) return null;

            return colorCoordDs.ColorCoordinate
                .Select(r => ColorCoordinateCalculator.LabChFromLab(r.L, r.a, r.b))
                .ToList();
        }

        /// <summary>
        /// This and the following slot getters only look in the cache and never start a
        /// computation. A null slot or a slot not yet computed gives null.
        /// </summary>
        public double[] GetSampleSpectrum(ISlot slot)
        {
            if (slot != null && colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.SampleSpectrum;
            return null;
        }

        /// <summary>
        /// Returns DEFAULT when the slot is not cached or the index is not below the row count.
        /// Otherwise it maps the row's NearestColorDepth to a level.
        /// </summary>
        public ColorDepthLevel GetActualTargetColorDepth(ISlot slot, int index)
        {
            if (slot != null && colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult))
            {
                if (colorDiffResult != null && colorDiffResult.ColorDifferenceDs.ColorDifference.Count > index)
                    return ColorDepthLevel.GetColorDepth(colorDiffResult.ColorDifferenceDs.ColorDifference[index].NearestColorDepth);
            }
            return ColorDepthLevel.DEFAULT;
        }

        /// <summary>
        /// Returns the standard measurement chosen by GetCompatibleMeasurements during the cached
        /// run.
        /// </summary>
        public ISpectrumMeas GetStandardMeas(ISlot slot)
        {
            if (slot != null && colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.StandardMeas;
            return null;
        }

        /// <summary>
        /// Returns the sample measurement chosen during the cached run, which may be the fallback
        /// measurement.
        /// </summary>
        public ISpectrumMeas GetSampleMeas(ISlot slot)
        {
            if (slot != null && colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.SampleMeas;
            return null;
        }

        /// <summary>
        /// Uncached slots report LEVEL_10, the same starting value GetCompatibleMeasurements
        /// returns when no pair scores lower.
        /// </summary>
        public SPECTRUM_COMPATIBILITY_WARNING getCompatibility(ISlot slot)
        {
            if (colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.Compatibility;
            return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
        }

        /// <summary>
        /// Walks the sample's measurements compatible with the slot in order and returns the Y data
        /// of the first over-white spectrum found at the sequence. Without a match it returns
        /// defaultSpectrum. Callers pass null, an empty array or the current white base as that
        /// default, and test the result against it.
        /// </summary>
        private static double[] GetOverWhiteSpectrum(ISample sample, ISlot slot, double[] defaultSpectrum, int sequence)
        {
            var smEnum = sample.GetCompatibleSpectrumMeasEnum(slot);
            while (smEnum.MoveNext())
            {
                var overWhiteSpectrum = smEnum.Current?.GetOverWhiteSpectrum(sequence);
                if (overWhiteSpectrum != null) return overWhiteSpectrum.YData;
            }
            return defaultSpectrum;
        }

        /// <summary>
        /// Precedence: transmission geometry always wins. Next comes a non-default sample
        /// attribute, then the standard's attribute (which may itself be DEFAULT), and DEFAULT when
        /// there is no standard.
        /// </summary>
        private ColorimetrySampleType GetColorimetrySampleType(ISlot slot)
        {
            if (GeometryType.GetGeometryType(slot.Geometry) == GeometryType.GEOMETRY_TRANSMISSION)
                return ColorimetrySampleType.TRANSMISSION;
            if (sample != null && sample.ColorimetrySampleTypeAttribute != ColorimetrySampleType.DEFAULT)
                return sample.ColorimetrySampleTypeAttribute;
            if (standard != null) return standard.ColorimetrySampleTypeAttribute;
            return ColorimetrySampleType.DEFAULT;
        }

        /// <summary>
        /// The list holds one entry per compared sequence whose calculator result had more than one
        /// row. It is empty when no such sequence occurred.
        /// </summary>
        public IList<IMetamerismParameters> GetMetamerismParameters(ISlot slot)
        {
            if (slot == null) return null;
            if (colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.GetMetamerismParameters();
            return null;
        }

        /// <summary>
        /// Single-angle slots use entry 0. Multi-angle slots with several entries map the default
        /// sequence to a list position by subtracting one: DefaultSequence 3 gives index 2.
        /// </summary>
        public IMetamerismParameters GetDefaultLightDependentParameters(ISlot slot)
        {
            var metamerismParameters = GetMetamerismParameters(slot);
            if (metamerismParameters == null) return null;

            var geometryType = slot?.GeometryType;
            int index = 0;
            if (geometryType != null && geometryType.IsMultiAngle && metamerismParameters.Count > 1)
            {
                // By default use the metamerism index and color inconstancy of the aspecular angle
                index = geometryType.DefaultSequence - 1;
            }

            return metamerismParameters[index];
        }

        /// <summary>
        /// Unlike the cache-only getters, this computes the dataset when needed. It then picks a
        /// row with the same default-sequence rule as GetDefaultLightDependentParameters.
        /// </summary>
        public ColorDifferenceDS.ColorDifferenceRow GetColorDifferenceRow(ISlot slot)
        {
            var cdds = GetColorDifferenceDS(slot);
            if (cdds == null) return null;

            var geometryType = slot?.GeometryType;
            int index = 0;
            if (geometryType != null && geometryType.IsMultiAngle && cdds.ColorDifference.Count > 1)
            {
                // By default use the metamerism index and color inconstancy of the aspecular angle
                index = geometryType.DefaultSequence - 1;
            }

            return cdds.ColorDifference[index];
        }

        /// <summary>
        /// Tries every sample/standard pair compatible with the slot. A warning at or below LEVEL_0
        /// returns that pair at once. Otherwise the pair with the lowest warning seen is kept. With
        /// pair levels 5, 3, 3 the first level-3 pair wins and 3 is returned.
        /// </summary>
        private SPECTRUM_COMPATIBILITY_WARNING GetCompatibleMeasurements(IStandard theStandard, ISlot slot, out ISpectrumMeas retStandardMeas, out ISpectrumMeas retSampleMeas)
        {
            retStandardMeas = null;
            retSampleMeas = null;
            var maxWarningLevel = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
            var smEnum = sample.GetCompatibleSpectrumMeasEnum(slot);
            while (smEnum.MoveNext())
            {
                var currentSm = smEnum.Current;
                var currentSpectrumConditions = currentSm?.SpectrumConditions;
                var stdEnum = theStandard.GetCompatibleSpectrumMeasEnum(slot);
                while (stdEnum != null && stdEnum.MoveNext())
                {
                    var currentStd = stdEnum.Current;
                    var warn = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
                        currentStd?.SpectrumConditions, currentSpectrumConditions, InstrumentTypeService, true);
                    if (warn <= SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0)
                    {
                        retStandardMeas = currentStd;
                        retSampleMeas = currentSm;
                        return warn;
                    }

                    // Only a strictly lower warning replaces the current pair, so earlier pairs
                    // win ties. A pair rated exactly LEVEL_10 is never taken here.
                    if (warn >= maxWarningLevel) continue;
                    retStandardMeas = currentStd;
                    retSampleMeas = currentSm;
                    maxWarningLevel = warn;
                }
            }

            // In jedem Fall müssen Sample und Standard setzbar sein, sonst gibt es Fehler weiter hinten
            // (Es ist ohnehin nicht wichtig welche Messung, wenn nichts gefunden wird)
            if (retSampleMeas == null)
            {
                // This fallback reads all sample measurements, not only those for the slot. The
                // pair it picks is returned with LEVEL_10 whatever its real compatibility is.
                smEnum = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
                if (smEnum.MoveNext()) retSampleMeas = smEnum.Current;

                var stdEnum = theStandard.GetCompatibleSpectrumMeasEnum(slot);
                if (stdEnum.MoveNext()) retStandardMeas = stdEnum.Current;
            }

            return maxWarningLevel;
        }

        /// <summary>
        /// Adds a row only when no row with the same light, observer and specular flag exists. With
        /// the default lights A, F11, A, F11 and a main illuminant that is neither, the table ends
        /// with three rows.
        /// </summary>
        private static void MergeIlluminantRow(IlluminantDS.IlluminantDataTable illuminant, string light, int observer, bool specularIncluded)
        {
            bool illuminantExists = false;
            foreach (var ir in illuminant)
            {
                if (ir.Light.Equals(light) && ir.Observer == observer && ir.SpecularIncluded == specularIncluded)
                {
                    illuminantExists = true;
                }
            }
            if (!illuminantExists) illuminant.AddIlluminantRow(light, observer, specularIncluded);
        }

        /// <summary>
        /// Cache first; only a miss runs the full computation, which also fills the cache on
        /// success.
        /// </summary>
        public ColorDifferenceDS GetColorDifferenceDS(ISlot slot)
        {
            if (slot == null) return null;
            if (colorDiffCache.TryGetValue(slot.OID, out var colorDiffResult)) return colorDiffResult.ColorDifferenceDs;
            return GetColorDiff(slot);
        }

        /// <summary>
        /// Returns null without caching when no usable measurement pair, geometry or sample
        /// spectrum exists, so a later call tries again. Each compared sequence adds rows to one
        /// merged dataset.
        /// </summary>
        private ColorDifferenceDS GetColorDiff(ISlot slot)
        {
            ColorDifferenceDS retValue = null;
            IList<IMetamerismParameters> metamerismParameters = new List<IMetamerismParameters>();
            double[] smpYData = null;

            // The chosen measurements are used again after the loop for gloss, brilliance, haze
            // and temperature, and are stored in the cache entry.
            var compatibility = GetCompatibleMeasurements(standard, slot, out var standardMeas, out var sampleMeas);
            var standardSpectrumMeasurements = standardMeas;
            var sampleSpectrumMeasurements = sampleMeas;
            if (standardSpectrumMeasurements != null && sampleSpectrumMeasurements != null)
            {
                // One illuminant table serves every sequence. It holds the main illuminant and the
                // four comparison lights, all with the coordinate observer and the sample
                // measurement's gloss flag.
                var illuminant = new IlluminantDS();
                var specularIncluded = sampleSpectrumMeasurements.GlossIncluded;
                MergeIlluminantRow(illuminant.Illuminant, coordCalcCondition.Illuminant, coordCalcCondition.Observer, specularIncluded);
                MergeIlluminantRow(illuminant.Illuminant, MetamerismLight1, coordCalcCondition.Observer, specularIncluded);
                MergeIlluminantRow(illuminant.Illuminant, MetamerismLight2, coordCalcCondition.Observer, specularIncluded);
                MergeIlluminantRow(illuminant.Illuminant, ColorInconstancyLight1, coordCalcCondition.Observer, specularIncluded);
                MergeIlluminantRow(illuminant.Illuminant, ColorInconstancyLight2, coordCalcCondition.Observer, specularIncluded);

                var stdGeometry = standardSpectrumMeasurements.Geometry;
                var sampleGeometry = sampleSpectrumMeasurements.Geometry;
                if (sampleGeometry == null || stdGeometry == null) return null;

                // Both lists come from the slot's geometry type. They are narrowed or replaced
                // below so that both arrays end up the same length.
                var stdSequences = stdGeometry.GetCompatibleSequences(slot.GeometryType);
                var smpSequences = sampleGeometry
                    .GetCompatibleSequences(slot.GeometryType);
                // A sample whose compatible sequences do not cover all of its angles is reduced to
                // its default sequence.
                if (smpSequences == null || smpSequences.Length != sampleGeometry.NumberOfAngles)
                {
                    smpSequences = new[] { sampleGeometry.DefaultSequence }; // in the case of sample only one angle e.g. transmission sample was available
                }

                // When the requested sequence is missing from the standard, both sides fall back
                // to their default sequences. When it is present, the standard list is narrowed,
                // and so is the sample list if the sample offers it.
                if (multiAngleSequence > 0)
                {
                    if (stdSequences == null || Array.IndexOf(stdSequences, multiAngleSequence) < 0)
                    {
                        stdSequences = new[] { stdGeometry.DefaultSequence };
                        smpSequences = new[] { sampleGeometry.DefaultSequence };
                    }
                    else
                    {
                        stdSequences = new[] { multiAngleSequence };
                        // If the sample lacks the requested sequence its list stays as it is. For
                        // example, standard [2] with sample [1,2,3] then fails the length check
                        // below and both reset to defaults. Standard [2] with a single-entry
                        // sample list compares sequence 2 against the sample default.
                        if (Array.IndexOf(smpSequences, multiAngleSequence) >= 0)
                            smpSequences = new[] { multiAngleSequence };
                    }
                }

                // Final normalisation: -1, a null standard list or unequal counts force both sides
                // to their default sequence. This guarantees index i is valid in both arrays in
                // the loop.
                if ((multiAngleSequence == -1) || (stdSequences == null) || (stdSequences.Length != smpSequences.Length))
                {
                    stdSequences = new[] { stdGeometry.DefaultSequence };
                    smpSequences = new[] { sampleGeometry.DefaultSequence };
                }

                // Each iteration handles one standard/sample sequence pair and merges its rows
                // into retValue.
                for (int i = 0; i < stdSequences.Length; ++i)
                {
                    // The sample side may lack this sequence. The iteration is then skipped, and
                    // if every iteration is skipped the method returns null.
                    var stdSpectrumObject = standardSpectrumMeasurements.GetOverWhiteSpectrum(stdSequences[i]);
                    var smpSpectrumObject = sampleSpectrumMeasurements.OverWhiteSpectrum.GetSpectrum(smpSequences[i]);
                    // Both white bases start from the constant default and are replaced only when
                    // a substrate over-white spectrum is found.
                    double[] stdWhiteBase = Constants.DEFAULT_WHITEBASE();                    
                    double[] smpWhiteBase = Constants.DEFAULT_WHITEBASE();
                    // 100 stands for no breakdown. A standard with a fulltone supplies its own
                    // BreakdownLevel, which decides the fulltone fallback below.
                    var masterStandardBreakdownLevel = 100.0;

                    if (smpSpectrumObject != null)
                    {
                        // Taken from the standard spectrum object when the sample has no
                        // WhiteBase. Both branches look it up at the standard's sequence number.
                        var smpWhiteBaseSpectrum = sample.WhiteBase == null ? stdSpectrumObject.GetWhiteBaseSpectrum(stdSpectrumObject.Sequence)
                            : smpSpectrumObject.GetWhiteBaseSpectrum(stdSpectrumObject.Sequence);

                        // The standard-side white base prefers the sample substrate, then the
                        // standard substrate. Otherwise the default is kept.
                        if (sample.Substrate != null)
                            stdWhiteBase = GetOverWhiteSpectrum(sample.Substrate, slot, stdWhiteBase, stdSpectrumObject.Sequence);
                        else if (standard.Substrate != null)
                            stdWhiteBase = GetOverWhiteSpectrum(standard.Substrate, slot, stdWhiteBase, stdSpectrumObject.Sequence);

                        if (standard.Fulltone != null)
                            masterStandardBreakdownLevel = standard.BreakdownLevel;
                        // With a fulltone on the standard this is the fulltone's over-white
                        // spectrum, which is null when none is found. Otherwise it is the
                        // standard's own Y data.
                        var stdYData = standard.Fulltone != null
                            ? GetOverWhiteSpectrum(standard.Fulltone, slot, null, stdSpectrumObject.Sequence)
                            : stdSpectrumObject.YData;

                        double[] smpFulltoneYData = null;
                        smpYData = smpSpectrumObject.YData;
                        // Sample fulltone precedence: the sample's own fulltone, then the sample
                        // set through SetFulltoneSample.
                        if (sample.Fulltone != null) smpFulltoneYData = GetOverWhiteSpectrum(sample.Fulltone, slot, null, stdSpectrumObject.Sequence);
                        else if (fulltoneSample != null) smpFulltoneYData = GetOverWhiteSpectrum(fulltoneSample, slot, null, stdSpectrumObject.Sequence);

                        // Without a sample fulltone: a breakdown below 100 borrows stdYData, or a
                        // NaN-filled array of the sample's length when that is null. A breakdown
                        // of 100 uses the sample spectrum itself.
                        if (smpFulltoneYData == null)
                        {
                            if (masterStandardBreakdownLevel < 100)
                            {
                                smpFulltoneYData = stdYData;
                                if (smpFulltoneYData == null)
                                {
                                    Logger.Debug("Could not find fulltone!");
                                    smpFulltoneYData = new double[smpYData.Length];
                                    for (int j = 0; j < smpFulltoneYData.Length; ++j) smpFulltoneYData[j] = double.NaN;
                                }
                            }
                            else smpFulltoneYData = smpYData;
                        }

                        // The sample-side white base prefers the standard fulltone's substrate,
                        // then the standard's substrate.
                        if (standard.Fulltone?.Substrate != null) smpWhiteBase = GetOverWhiteSpectrum(standard.Fulltone.Substrate, slot, smpWhiteBase, stdSpectrumObject.Sequence);
                        else if (standard.Substrate != null) smpWhiteBase = GetOverWhiteSpectrum(standard.Substrate, slot, smpWhiteBase, stdSpectrumObject.Sequence);

                        // Arrays need to be equally long
                        if (smpYData.Length != stdSpectrumObject.YData.Length)
                        {
                            // The spectrum format is inferred from each array's length. The sample
                            // is brought to the standard's length first, and the remaining arrays
                            // follow the sample's new length.
                            smpYData = SpectrumHelper.ConvertSpectrumFormat(smpYData, SpectrumHelper.GetSpectrumFormat(smpYData.Length),
                                                SpectrumHelper.GetSpectrumFormat(stdSpectrumObject.YData.Length));
                        }
                        if (smpWhiteBaseSpectrum.Length != smpYData.Length) smpWhiteBaseSpectrum = SpectrumHelper.ConvertSpectrumFormat(smpWhiteBaseSpectrum,
                            SpectrumHelper.GetSpectrumFormat(smpWhiteBaseSpectrum.Length), SpectrumHelper.GetSpectrumFormat(smpYData.Length));
                        // stdYData and the fulltone can be null at this point, so they are
                        // converted only when present.
                        if (stdYData != null && stdYData.Length != smpYData.Length) stdYData = SpectrumHelper.ConvertSpectrumFormat(stdYData,
                            SpectrumHelper.GetSpectrumFormat(stdYData.Length), SpectrumHelper.GetSpectrumFormat(smpYData.Length));
                        if (smpFulltoneYData != null && smpFulltoneYData.Length != smpYData.Length) smpFulltoneYData = SpectrumHelper.ConvertSpectrumFormat(
                             smpFulltoneYData, SpectrumHelper.GetSpectrumFormat(smpFulltoneYData.Length), SpectrumHelper.GetSpectrumFormat(smpYData.Length));
                        if (smpWhiteBaseSpectrum.Length != smpYData.Length) smpWhiteBaseSpectrum = SpectrumHelper.ConvertSpectrumFormat(
                             smpWhiteBaseSpectrum, SpectrumHelper.GetSpectrumFormat(smpWhiteBaseSpectrum.Length), SpectrumHelper.GetSpectrumFormat(smpYData.Length));

                        // One sample type is used for both descriptors, so standard and sample are
                        // evaluated as the same kind of specimen.
                        var sampleColorimetrySampleType = GetColorimetrySampleType(slot);
                        // These flags are read before any replacement of the standard spectrum.
                        // They go to the calculator, smartmatch and haze steps.
                        var standardBandpassCorrectedState = stdSpectrumObject.SpectrumConditions.GetBandpassCorrected();
                        var sampleBandpassCorrectedState = smpSpectrumObject.SpectrumConditions.GetBandpassCorrected();

                        if (limit != null)
                        {

                            // Only this adjustment mode replaces stdSpectrumObject. Every step
                            // below then uses the recalculated standard spectrum, while stdYData
                            // keeps the value computed above.
                            if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthRalletec)
                            {
                                // Here we adjust color depth and create a new over white spectrum, Lab values etc. will be recalculated, identic backing
                                var stdDesc = new SpectrumDescriptorImpl(standard.SampleRow);
                                // The nearest depth level comes from the standard's own spectrum.
                                // The correction below uses a fixed D65/10° illuminant-observer,
                                // not coordCalcCondition.
                                var nearestCdLvl = ColorimetricCalculator.GetNearestColorDepthStandard(stdSpectrumObject.YData, stdDesc, CoordCalcCondition, standardBandpassCorrectedState);
                                var illuminantObserver = StdIlluminantObserver.D65TenDegree;
                                var colorDepthLevel = nearestCdLvl;
                                // The gloss flag of the standard's descriptor selects the specular
                                // type used for both wrapped spectra.
                                var speculartype = stdDesc.GlossIncluded
                                    ? SpecularType.SPIN : SpecularType.SPEX;

                                ReadOnlyColibriSpectrum newYData = default;

                                ColorDepthCalculator.CorrFati(illuminantObserver, new ReadOnlyColibriSpectrum(smpWhiteBaseSpectrum, speculartype, false, false),
                                    new ReadOnlyColibriSpectrum(stdSpectrumObject.YData, speculartype, false, false), out newYData, colorDepthLevel,
                                    standard.ColorimetrySampleTypeAttribute.SE_SampleKind,
                                    standard.ColorimetrySampleTypeAttribute == ColorimetrySampleType.WHITE_REDUCTION,
                                    stdSpectrumObject.SpectrumConditions.GetBandpassCorrected());

                                // The new Y data is wrapped with a copy of the original conditions
                                // row, so the replacement spectrum keeps the same measurement
                                // conditions.
                                var spectrumBO = new SpectrumBO();
                                spectrumBO.SpectrumConditions.ImportRow(stdSpectrumObject.SpectrumConditions.SpectrumConditionsRow.DataRow);
                                spectrumBO.AddSpectrum(newYData.ToArray());

                                var backingSampleBO = ColibriBusinessObjectFactory.CreatePhysicalSample();
                                backingSampleBO.SpectrumMeasCollection.AddMeasurement(spectrumBO);
                                // Adding the measurement to a new physical sample and reading back
                                // its default over-white spectrum turns the raw array into a
                                // spectrum object that the later steps accept.
                                using (IEnumerator<ISpectrumMeas> ism = backingSampleBO.SpectrumMeasCollection.DefaultSpectrumMeasEnum)
                                {
                                    ism.MoveNext();
                                    stdSpectrumObject = ism.Current.DefaultOverWhiteSpectrum;
                                }
                            }

                            // Here we adjust color depth (with CorrFatiXY) OR transparency and create a new over black spectrum, Lab values etc. are recalculated
                            smpYData = limit.AdjustSpectrum(standard, sample, specularIncluded, stdSpectrumObject, smpYData,
                                                            smpWhiteBaseSpectrum, sampleColorimetrySampleType);
                        }

                        // Parsed with the current culture. An angle text that does not parse
                        // counts as 0.
                        if (!double.TryParse(stdGeometry.GetAspecularAngle(stdSpectrumObject.Sequence), out double aspecularAngle))
                            aspecularAngle = 0;

                        // Built after any replacement above, so the descriptors match the spectra
                        // actually compared.
                        ISpectrumDescriptor stdSpectrumDescriptor = new SpectrumDescriptorImpl(stdSpectrumObject, sampleColorimetrySampleType);
                        ISpectrumDescriptor smpSpectrumDescriptor = new SpectrumDescriptorImpl(smpSpectrumObject, sampleColorimetrySampleType);

                        // Each weighting factor comes from the limit row, or is 1 when the limit,
                        // its row or that column is null. With no limit every k is 1 and the
                        // target depth is DEFAULT.
                        ColorDifferenceDS currentCdd = ColorimetricCalculator.GetColorDifference(stdSpectrumObject.YData, stdSpectrumDescriptor, smpYData, smpSpectrumDescriptor, illuminant,
                                limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_94_klNull() ? 1 : limit.Sample_LimitsRow.dE_94_kl, limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_94_kcNull() ? 1 : limit.Sample_LimitsRow.dE_94_kc,
                                limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_94_khNull() ? 1 : limit.Sample_LimitsRow.dE_94_kh, limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdCMC_lNull() ? 1 : limit.Sample_LimitsRow.dCMC_l,
                                limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdCMC_cNull() ? 1 : limit.Sample_LimitsRow.dCMC_c, limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_2000_klNull() ? 1 : limit.Sample_LimitsRow.dE_2000_kl,
                                limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_2000_kcNull() ? 1 : limit.Sample_LimitsRow.dE_2000_kc, limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsdE_2000_khNull() ? 1 : limit.Sample_LimitsRow.dE_2000_kh,
                                GetFilterStandardStatus(), GetStatusRelativeMode(), GetDensityLambdaMaxRelativeMode(), GetDensityDinRelativeMode(), GetDensityIsoERelativeMode(), GetDensityIsoTRelativeMode(),
                                smpWhiteBaseSpectrum, stdWhiteBase, stdYData, smpFulltoneYData, smpWhiteBase, masterStandardBreakdownLevel, aspecularAngle, definedWavelength,
                                limit == null ? ColorDepthLevel.DEFAULT : limit.TargetColorDepth, coordCalcCondition, optionalBlobSampleOfTarget, optionalBlobSampleOfSample,
                                standardBandpassCorrectedState, sampleBandpassCorrectedState
                        );

                        // Created on the first successful sequence only. Later sequences merge
                        // into the same dataset.
                        retValue ??= new ColorDifferenceDS();

                        // Row 0 is kept. Rows from index 1 up are matched by light name to fill
                        // one metamerism entry and are then deleted, walking backwards so
                        // deletions never shift unvisited rows. AcceptChanges drops the deleted
                        // rows. With rows [main, A, F11] only the main row remains.
                        if (currentCdd.ColorDifference.Count > 1)
                        {
                            var mp = new MetamerismParameters(MetamerismLight1, MetamerismLight2, ColorInconstancyLight1, ColorInconstancyLight2);
                            metamerismParameters.Add(mp);

                            for (int j = currentCdd.ColorDifference.Count - 1; j > 0; j--)
                            {
                                if (MetamerismLight1.Equals(currentCdd.ColorDifference[j].Light))
                                    mp.Metamerism1 = currentCdd.ColorDifference[j].IndexOfMetamerism;
                                if (MetamerismLight2.Equals(currentCdd.ColorDifference[j].Light))
                                    mp.Metamerism2 = currentCdd.ColorDifference[j].IndexOfMetamerism;
                                if (ColorInconstancyLight1.Equals(currentCdd.ColorDifference[j].Light))
                                    mp.ColorInconstancy1 = currentCdd.ColorDifference[j].ColorInconstancyIndex;
                                if (ColorInconstancyLight2.Equals(currentCdd.ColorDifference[j].Light))
                                    mp.ColorInconstancy2 = currentCdd.ColorDifference[j].ColorInconstancyIndex;
                                currentCdd.ColorDifference[j].Delete();
                            }

                            currentCdd.AcceptChanges();
                        }

                        // Because && binds tighter than ||, this reads as: the fulltone exists and
                        // has levels, or the standard has levels. The undertone curve spans 0
                        // (white base) to 100 (stdYData), plus each breakdown level found.
                        if (standard.Fulltone != null && standard.Fulltone.HasBreakdownLevels || standard.HasBreakdownLevels)
                        {
                            var ushk = new SmartmatchUndertone(ServiceLocator.ObjectFactory.Create<ISmartmatchUndertoneCalculator>());
                            ushk.AddUndertoneSpectrum(0.0, stdWhiteBase);
                            ushk.AddUndertoneSpectrum(100.0, stdYData);
                            using (var ismt = standard.Fulltone != null ? standard.Fulltone.BreakdownLevelEnum : standard.BreakdownLevelEnum)
                            {
                                while (ismt.MoveNext())
                                {
                                    // The empty array is the not-found marker:
                                    // GetOverWhiteSpectrum returns it unchanged when no spectrum
                                    // exists, and such levels are skipped.
                                    var num = new double[0];
                                    num = GetOverWhiteSpectrum(ismt.Current, slot, num, stdSpectrumObject.Sequence);
                                    if (num.Length == 0) continue;
                                    ushk.AddUndertoneSpectrum(ismt.Current.BreakdownLevel, num);
                                }
                            }

                            ushk.KParameters = SmartmatchDeltaType.KParameters;
                            ushk.Deltatype = SmartmatchDeltaType.DeltaType;
                            ushk.IlluminantObserver = new IlluminantObserverImpl(coordCalcCondition.Illuminant, coordCalcCondition.Observer);
                            // The same undertone delta and level are written to every row of this
                            // sequence.
                            ushk.DoCalculation(smpYData);
                            foreach (var row in currentCdd.ColorDifference)
                            {
                                row.SmartmatchUndertoneDelta = ushk.SmartmatchDelta;
                                row.SmartmatchUndertoneLevel = ushk.SmartmatchLevel;
                            }

                            currentCdd.AcceptChanges();
                        }
                        else
                        {
                            foreach (var row in currentCdd.ColorDifference)
                            {
                                row.SmartmatchUndertoneDelta = double.NaN;
                                row.SmartmatchUndertoneLevel = double.NaN;
                            }

                            currentCdd.AcceptChanges();
                        }

                        // Compares the sample Y data (possibly adjusted by the limit) with the
                        // current standard spectrum over the standard-side white base. The same
                        // result is written to every row.
                        var smvalue = new Smartmatch(ServiceLocator.ObjectFactory.Create<ISmartmatchCalculator>());
                        smvalue.KParameters = SmartmatchDeltaType.KParameters;
                        smvalue.Deltatype = SmartmatchDeltaType.DeltaType;
                        smvalue.IlluminantObserver = new IlluminantObserverImpl(coordCalcCondition.Illuminant, coordCalcCondition.Observer);
                        smvalue.DoCalculation(stdWhiteBase, stdSpectrumObject.YData, smpYData, false, standardBandpassCorrectedState);
                        foreach (var row in currentCdd.ColorDifference)
                        {
                            row.SmartmatchDelta = smvalue.SmartmatchDelta;
                            row.SmartmatchCorrection = smvalue.SmartmatchCorrection;
                        }

                        // Haze is computed only for transmission geometry with an over-black
                        // spectrum at this iteration's sample sequence.
                        if (sampleMeas.Geometry.IsTransmission && sampleMeas.HasOverBlackSpectrum)
                        {
                            var overBlack = sampleMeas.OverBlackSpectrum.GetSpectrum(smpSequences[i]);
                            if (overBlack != null)
                                foreach (var row in currentCdd.ColorDifference)
                                {
                                    row.CorrelatedHaze = ColorimetricCalculator.CorrelatedHaze(smpSpectrumObject.YData, overBlack.YData, coordCalcCondition.Illuminant, standardBandpassCorrectedState);
                                }
                        }

                        // Delta gloss is sample minus standard, written only when both values are
                        // numbers: 85.0 and 80.0 give 5.0.
                        if (standardMeas.SpectrumMeasExtension != null && sampleMeas.SpectrumMeasExtension != null)
                        {
                            var glossStd = standardMeas.SpectrumMeasExtension.Gloss;
                            var glossSmp = sampleMeas.SpectrumMeasExtension.Gloss;
                            if (!double.IsNaN(glossStd) && !double.IsNaN(glossSmp))
                                foreach (var row in currentCdd.ColorDifference)
                                {
                                    row.DeltaGloss = glossSmp - glossStd;
                                }
                        }

                        // The sample's brilliance index is written when it is a number. The delta
                        // is written only when the standard has a value too.
                        if (sampleMeas.SpectrumMeasExtension != null)
                        {
                            var brillianceIndexMa = sampleMeas.SpectrumMeasExtension.BrillianceIndex;
                            var brillianceIndexSa = double.NaN;
                            var deltaBrillianceIndexMa = double.NaN;

                            if (standardMeas.SpectrumMeasExtension != null)
                            {
                                brillianceIndexSa = standardMeas.SpectrumMeasExtension.BrillianceIndex;
                                if (!double.IsNaN(brillianceIndexSa) && !double.IsNaN(brillianceIndexMa))
                                    deltaBrillianceIndexMa = brillianceIndexMa - brillianceIndexSa;
                            }

                            if (!double.IsNaN(brillianceIndexMa) || !double.IsNaN(deltaBrillianceIndexMa))
                                foreach (var row in currentCdd.ColorDifference)
                                {
                                    if (!double.IsNaN(brillianceIndexMa)) row.BrillianceIndex = brillianceIndexMa;
                                    if (!double.IsNaN(deltaBrillianceIndexMa)) row.DeltaBrillianceIndex = deltaBrillianceIndexMa;
                                }
                        }

                        if (standardMeas.SpectrumMeasExtension != null && sampleMeas.SpectrumMeasExtension != null)
                        {
                            var glossStd = standardMeas.SpectrumMeasExtension.Gloss;
                            var glossSmp = sampleMeas.SpectrumMeasExtension.Gloss;
                            if (!double.IsNaN(glossStd) && !double.IsNaN(glossSmp))
                                foreach (var row in currentCdd.ColorDifference)
                                {
                                    row.DeltaGloss = glossSmp - glossStd;
                                }
                        }
                        // Rows receive the temperature in the user's format unless that value is
                        // NaN.
                        if (sampleMeas != null)
                        {
                            Temperature temperature = sampleMeas.SurfaceTemperature;
                            if (!double.IsNaN(temperature.GetValueInUserFormat()))
                                foreach (var row in currentCdd.ColorDifference)
                                {
                                    row.SurfaceTemperature = temperature.GetValueInUserFormat();
                                }
                        }

                        // Committing before the merge means retValue receives plain rows from each
                        // sequence.
                        currentCdd.AcceptChanges();
                        retValue.Merge(currentCdd.ColorDifference);
                    }
                }
            }

            // On success the entry stores the last iteration's sample Y data and all metamerism
            // entries gathered across sequences.
            if (retValue == null) return null;
            colorDiffCache[slot.OID] = new ColorDifferenceResult(retValue, standardMeas, sampleMeas, smpYData, compatibility, metamerismParameters);
            return retValue;
        }

        /// <summary>
        /// Precedence: a non-empty QC job value, then the limit row, then "StatusT".
        /// </summary>
        private string GetFilterStandardStatus()
        {
            var filterStandardStatus = optionalQcJobBlob?.GetFilterStandardStatus();
            if (!string.IsNullOrEmpty(filterStandardStatus))
            {
                return filterStandardStatus;
            }

            if (limit?.Sample_LimitsRow != null && !limit.Sample_LimitsRow.IsFilterStandardStatusNull())
            {
                return limit.Sample_LimitsRow.FilterStandardStatus;
            }

            return "StatusT";
        }

        /// <summary>
        /// Precedence: the QC job value, then the limit row. When neither is set the result is
        /// true, as in the next three helpers.
        /// </summary>
        private bool GetStatusRelativeMode()
        {
            var statusRelativeMode = optionalQcJobBlob?.GetStatusRelativeMode();
            if(statusRelativeMode.HasValue) return statusRelativeMode.Value;
            return limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsStatusRelativeModeNull() ||
                   limit.Sample_LimitsRow.StatusRelativeMode;
        }

        private bool GetDensityLambdaMaxRelativeMode()
        {
            var densityLambdaMaxRelativeMode = optionalQcJobBlob?.GetDensityLambdaMaxRelativeMode();
            if (densityLambdaMaxRelativeMode.HasValue) return densityLambdaMaxRelativeMode.Value;
            return limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsDensityLambdaMaxRelativeModeNull() ||
                   limit.Sample_LimitsRow.DensityLambdaMaxRelativeMode;
        }

        private bool GetDensityDinRelativeMode()
        {
            var densityDinRelativeMode = optionalQcJobBlob?.GetDensityDinRelativeMode();
            if (densityDinRelativeMode.HasValue) return densityDinRelativeMode.Value;
            return limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsDensityDinRelativeModeNull() ||
                   limit.Sample_LimitsRow.DensityDinRelativeMode;
        }

        private bool GetDensityIsoERelativeMode()
        {
            var densityIsoERelativeMode = optionalQcJobBlob?.GetDensityIsoERelativeMode();
            if (densityIsoERelativeMode.HasValue) return densityIsoERelativeMode.Value;
            return limit?.Sample_LimitsRow == null || limit.Sample_LimitsRow.IsDensityIsoERelativeModeNull() ||
                   limit.Sample_LimitsRow.DensityIsoERelativeMode;
        }

        /// <summary>
        /// Same precedence as the other mode helpers, but a missing value here gives false, not
        /// true.
        /// </summary>
        private bool GetDensityIsoTRelativeMode()
        {
            var densityIsoTRelativeMode = optionalQcJobBlob?.GetDensityIsoTRelativeMode();
            if (densityIsoTRelativeMode.HasValue) return densityIsoTRelativeMode.Value;
            return limit?.Sample_LimitsRow != null && !limit.Sample_LimitsRow.IsDensityIsoTRelativeModeNull()
                   && limit.Sample_LimitsRow.DensityIsoTRelativeMode;
        }

        /// <summary>
        /// Builds a throwaway instance with a new master standard's limit and the default
        /// coordinate conditions. It returns the row for the first slot in which the sample has
        /// measurements, or null when no slot has any.
        /// </summary>
        public static ColorDifferenceDS.ColorDifferenceRow GetColorDifference(IStandard standard, ISample sample,
            ISubstrate optionalSubstrateOverride, IReadOnlyQcJobBlob optionalQcJobBlob,
            IReadOnlyBlobSample optionalBlobSampleOfTarget, IReadOnlyBlobSample optionalBlobSampleOfSample)
        {
            var cdi = new ColorDifferenceImpl(ColibriBusinessObjectFactory.CreateMasterStandard().AddLimit(Selratia.Colorimetry.CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND),
                                              Selratia.Colorimetry.CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND, standard, sample, optionalSubstrateOverride, optionalQcJobBlob, optionalBlobSampleOfTarget, optionalBlobSampleOfSample);
            foreach (var slot in ColibriBusinessObjectFactory.GetAllSlots())
            {
                if (sample.GetHasSpectrumMeasCollection(slot))
                    return cdi.GetColorDifferenceRow(slot);
            }

            return null;
        }

        /// <summary>
        /// Does not clear the cache, so only slots computed afterwards use the new fulltone sample.
        /// </summary>
        public void SetFulltoneSample(ISample newFulltoneSample)
        {
            this.fulltoneSample = newFulltoneSample;
        }

        public double TempMidToneSpread { get; set; }

        /// <summary>
        /// An override that has a value other than NaN takes precedence. Null or NaN falls back to
        /// the stored value.
        /// </summary>
        public double TempToneSpread
        {
            get
            {
                if (TempToneSpreadOverrideHackForAverage.HasValue)
                {
                    if (!double.IsNaN(TempToneSpreadOverrideHackForAverage.Value))
                    {
                        return TempToneSpreadOverrideHackForAverage.Value;
                    }
                }
                return tempToneSpread;
            }
            set => tempToneSpread = value;
        }

        public double? TempToneSpreadOverrideHackForAverage { get; set; }

        /// <summary>
        /// Immutable record of one GetColorDiff run. The getters read from it so all slot values
        /// come from the same measurement pair.
        /// </summary>
        private class ColorDifferenceResult
        {
            public readonly ColorDifferenceDS ColorDifferenceDs;
            public readonly ISpectrumMeas StandardMeas;
            public readonly ISpectrumMeas SampleMeas;
            public readonly double[] SampleSpectrum;
            public readonly SPECTRUM_COMPATIBILITY_WARNING Compatibility;
            private readonly IList<IMetamerismParameters> metamerismParams;

            public ColorDifferenceResult(ColorDifferenceDS colorDifferenceDs, ISpectrumMeas standardMeas,
                ISpectrumMeas sampleMeas, double[] sampleSpectrum, SPECTRUM_COMPATIBILITY_WARNING compatibility, IList<IMetamerismParameters> metamerismParams)
            {
                ColorDifferenceDs = colorDifferenceDs;
                StandardMeas = standardMeas;
                SampleMeas = sampleMeas;
                SampleSpectrum = sampleSpectrum;
                Compatibility = compatibility;
                this.metamerismParams = metamerismParams;
            }

            /// <summary>
            /// Returns the stored list instance itself, not a copy.
            /// </summary>
            public IList<IMetamerismParameters> GetMetamerismParameters() => metamerismParams;
        }
    }
}
