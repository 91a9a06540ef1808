/*
 * Handles colour samples and standards: it selects and orders their spectra, converts them to a
 * target spectrum condition, and merges equivalent conditions. It also derives Lab/LCh values,
 * colour preview, contrast and opacity, applies colour offsets and render corrections, and
 * validates samples against substrates. The methods work on the object graph of a sample in place:
 * sample → measurements → over-white spectra → optional over-black spectra, each bound to a
 * SpectrumCondition. Conversion, offset shifting and render correction rewrite SpectralData and
 * conditions, then recompute derived values through GetDefaultMeasurement. Colour maths, gloss,
 * artificial spectra and factories come from injected services.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Enum;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Biz.SampleBizServices;

public class SampleService : ISampleService
{
    /// <summary>
    /// Injected collaborators, assigned once in the constructor and never replaced; every
    /// colour-space, gloss, spectrum-format and creation step is delegated to one of them.
    /// </summary>
    private readonly IColibriLoggerSingleton log;
    private readonly IArtificialSpectrum artificialSpectrum;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IGlossComputer glossComputer;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IRenderCorrection renderCorrection;
    private readonly ISampleFactory sampleFactory;
    private readonly IStandardFactory standardFactory;
    private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
    private readonly IInstrumentTypeService instrumentTypeService;

    /// <summary>
    /// Stores each dependency as given, with no null checks, so a null dependency only fails when a
    /// method first uses it.
    /// </summary>
    public SampleService(
        ISpectrumHelper spectrumHelper,
        IGlossComputer glossComputer,
        IColibriLoggerSingleton log,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IArtificialSpectrum artificialSpectrum,
        IRenderCorrection renderCorrection,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator,
        ISampleFactory sampleFactory,
        IStandardFactory standardFactory,
        IInstrumentTypeService instrumentTypeService)
    {
        this.spectrumHelper = spectrumHelper;
        this.glossComputer = glossComputer;
        this.log = log;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.artificialSpectrum = artificialSpectrum;
        this.renderCorrection = renderCorrection;
        this.contrastOpacityTransparencyCalculator = contrastOpacityTransparencyCalculator;
        this.sampleFactory = sampleFactory;
        this.standardFactory = standardFactory;
        this.instrumentTypeService = instrumentTypeService;
    }

   /// <inheritdoc />
    public string GetGenericName(DateTime dateTime)
    {
        // The date and time parts come from ToLongDateString and ToLongTimeString, so the
        // generated name follows the current culture's long formats.
        return LiteralsResx.MEASUREMENT + "_" + dateTime.ToLongDateString() + "_" + dateTime.ToLongTimeString();
    }

    /// <inheritdoc />
    public GeometryType GetBestAvailableGeometryType(AbstractSample thisSample, GeometryType desiredGeometryType)
    {
        // Unlike the other spectrum collectors, a null sample is rejected here rather than treated
        // as empty.
        if (thisSample == null)
        {
            throw new ArgumentNullException(nameof(thisSample));
        }

        // One entry is collected per over-white spectrum row, not per distinct geometry, so
        // duplicates are expected and harmless for the minimum search below.
        var availableGeometryTypes = new List<GeometryType>();

        foreach (var measurement in thisSample.Measurements)
        {
            if (measurement?.SpectraOverWhite != null)
            {
                foreach (var spectrumRow in measurement.SpectraOverWhite)
                {
                    var geometry = GeometryType.GetGeometryType(spectrumRow.SpectrumCondition.Geometry);
                    availableGeometryTypes.Add(geometry);
                }
            }
        }

        // Stays Wildcard when the sample has no over-white spectra at all, because the search loop
        // below then never runs.
        var geometryType = GeometryType.Wildcard;

        //special case. There is only one available spectrum
        if (availableGeometryTypes.Count == 1)
        {
            // With exactly one spectrum row there is nothing to choose between, so its geometry is
            // returned even if Difference would rate it poorly against the desired one.
            geometryType = availableGeometryTypes[0];
        }
        else
        {
            int minDifference = int.MaxValue;
            foreach (var availableGeometryType in availableGeometryTypes)
            {
                var difference = desiredGeometryType.Difference(availableGeometryType);
                // A strict comparison means that on a tie the first geometry encountered wins.
                // Example: differences 3, 1, 1 select the second entry.
                if (difference < minDifference)
                {
                    minDifference = difference;
                    geometryType = availableGeometryType;
                }
            }
        }

        return geometryType;
    }

    /// <inheritdoc />
    public List<OverwhiteSpectrum> GetAllOverwhiteSpectra(AbstractSample abstractSample)
    {
        // A null sample yields an empty list instead of an exception, so callers can pass optional
        // samples directly.
        var spectra = new List<OverwhiteSpectrum>();
        if (abstractSample == null)
        {
            return spectra;
        }

        foreach (var measurement in abstractSample.Measurements)
        {
            foreach (var spectrum in measurement.SpectraOverWhite)
            {
                spectra.Add(spectrum);
            }
        }

        return spectra;
    }

    /// <inheritdoc />
    public List<OverblackSpectrum> GetAllOverblackSpectra(AbstractSample abstractSample)
    {
        var spectra = new List<OverblackSpectrum>();
        if (abstractSample == null)
        {
            return spectra;
        }

        foreach (var measurement in abstractSample.Measurements)
        {
            // Over-black spectra hang off their over-white rows, so they are reached through
            // SpectraOverWhite, and rows without an over-black partner are skipped.
            foreach (var spectrum in measurement.SpectraOverWhite)
            {
                if (spectrum.OverblackSpectrum != null)
                {
                    spectra.Add(spectrum.OverblackSpectrum);
                }
            }
        }

        return spectra;
    }

    /// <inheritdoc />
    public IList<Spectrum> GetSpectra(
        AbstractSample sample,
        GeometryType geometryType,
        bool overBlack,
        bool spexIfAvailable)
    {
        // The sample itself is not null-checked here; a null sample fails on the first access to
        // Measurements.
        IList<Spectrum> spectra = new List<Spectrum>();

        foreach (var measurement in sample.Measurements)
        {
            if (measurement != null)
            {
                IList<Spectrum> similarSpectra = new List<Spectrum>();
                foreach (var overwhiteSpectrum in measurement.SpectraOverWhite)
                {
                    // The over-black flag picks which spectrum of each row is considered; rows
                    // lacking an over-black spectrum simply contribute nothing when overBlack is
                    // true.
                    Spectrum? spectrum = overBlack ? overwhiteSpectrum.OverblackSpectrum : overwhiteSpectrum;
                    if (spectrum != null)
                    {
                        similarSpectra.Add(spectrum);
                    }
                }

                foreach (var spectrum in similarSpectra)
                {
                    if (spectrum.SpectrumCondition.GeometryType == geometryType)
                    {
                        // Only the D8 SCI/SCE geometry carries two specular variants per angle, so
                        // only there is one of the "SPIN" and "SPEX" variants dropped, according
                        // to spexIfAvailable. Example: with spexIfAvailable true, "SPIN" rows are
                        // skipped and "SPEX" rows kept.
                        if (geometryType.Code == GeometryType.GEOMETRY_D8_SCI_SCE.Code)
                        {
                            var isSpinOrSpex = spectrum.SpectrumCondition.Specular;
                            if ((isSpinOrSpex == "SPIN" && spexIfAvailable) ||
                                (isSpinOrSpex == "SPEX" && !spexIfAvailable))
                            {
                                continue;
                            }
                        }

                        spectra.Add(spectrum);
                    }
                }
            }
        }

        var sortedSpectra = spectra.ToArray();
        // Results from all measurements are merged and ordered by Sequence. Array.Sort is not
        // stable, so spectra sharing a Sequence may come out in any relative order.
        Array.Sort(sortedSpectra, (spectrum1, spectrum2) => spectrum1.Sequence.CompareTo(spectrum2.Sequence));

        return new List<Spectrum>(sortedSpectra);
    }

    /// <inheritdoc />
    public void Convert(IEnumerable<AbstractSample> thisSamples, SpectrumCondition targetSpecCond)
    {
        foreach (AbstractSample currentSample in thisSamples)
        {
            // Each sample is converted independently to the same target condition; the target
            // object itself is only read here.
            this.Convert(currentSample, targetSpecCond);
        }
    }

    /// <inheritdoc />
    public void Convert(AbstractSample thisSample, SpectrumCondition targetSpecCond)
    {
        GeometryType geometryType = GeometryType.GetGeometryType(targetSpecCond.Geometry);
        // The requested geometry is replaced by the closest geometry the sample actually has, so
        // conversion never ends up with zero matching spectra when the sample has any over-white
        // spectrum.
        geometryType = GetBestAvailableGeometryType(thisSample, geometryType);
        InstrumentType preferredInstrumentType = instrumentTypeService.GetClosestInstrumentType(targetSpecCond.InstrumentType);

        // These are the sample's conditions that survive: matching geometry and, when several
        // instrument types are present, only the preferred one.
        IList<SpectrumCondition> sampleExistingConditions =
            GetSpectrumConditions(thisSample, geometryType, preferredInstrumentType);

        var allSpectrumconditions = GetAllSpectrumConditions(thisSample);
        // A sample with a single distinct condition keeps all of its spectra; pruning only happens
        // when there is something to choose between.
        if (allSpectrumconditions.Count > 1)
        {
            // Remove all spectra whose geometry is different from target one
            for (var index1 = thisSample.Measurements.Count - 1; index1 >= 0; index1--)
            {
                var thisSampleMeasurement = thisSample.Measurements[index1];
                for (var index2 = thisSampleMeasurement.SpectraOverWhite.Count - 1; index2 >= 0; index2--)
                {
                    var spectrumRow = thisSampleMeasurement.SpectraOverWhite[index2];
                    if (!Contains(sampleExistingConditions, spectrumRow.SpectrumCondition))
                    {
                        thisSampleMeasurement.SpectraOverWhite.RemoveAt(index2);
                        thisSample.ModificationDate = DateTime.UtcNow;
                    }
                }

                // A measurement emptied by the pruning is removed as well, so no measurement
                // without spectra is left behind.
                if (thisSampleMeasurement.SpectraOverWhite.Count == 0)
                {
                    thisSample.Measurements.RemoveAt(index1);
                    thisSample.ModificationDate = DateTime.UtcNow;
                }
            }
        }

        // The target wavelength layout (count, first value, step) is read once and compared
        // against every kept condition below.
        SpectrumFormat spectralData = targetSpecCond.GetSpectrumFormat();

        int numWavelengths = spectralData.ValuesCount;
        int wavelengthIni = spectralData.FirstValue;
        int wavelengthStep = spectralData.Step;

        // Each matching condition whose wavelength format differs from the target is rewritten in
        // place and given a new Oid. Every spectrum bound to that condition, including over-black
        // ones, is resampled to the target format and bound to this condition. Conditions already
        // in the target format are left untouched.
        foreach (var equivalentSpectrumCondition in sampleExistingConditions)
        {
            if (equivalentSpectrumCondition.FirstValue != wavelengthIni
                || equivalentSpectrumCondition.Step != wavelengthStep
                || equivalentSpectrumCondition.ValuesCount != numWavelengths)
            {
                // The bound rows are gathered before the condition's fields are rewritten, so the
                // ValueObjectEquals lookup runs against the condition as it was.
                var boundRows = thisSample.Measurements
                    .SelectMany(m => m.SpectraOverWhite)
                    .Where(s => s.SpectrumCondition != null && s.SpectrumCondition.ValueObjectEquals(equivalentSpectrumCondition))
                    .ToList();

                equivalentSpectrumCondition.FirstValue = wavelengthIni;
                equivalentSpectrumCondition.Step = wavelengthStep;
                equivalentSpectrumCondition.ValuesCount = numWavelengths;

                equivalentSpectrumCondition.Oid = SequentialGuidCreator.NewGuid();

                // Alter Spectra/Overblack values of the rows bound to this condition
                foreach (var overWhiteSpectrumRow in boundRows)
                {
                    // Rows are rebound to the very condition instance that was just rewritten, so
                    // all of them end up sharing one object in the target format.
                    overWhiteSpectrumRow.SetSpectrumCondition(equivalentSpectrumCondition);
                    overWhiteSpectrumRow.SpectralData =
                        spectrumHelper.ConvertColibriSpectrumToNewFormat(
                            overWhiteSpectrumRow.SpectralData,
                            spectralData);

                    if (overWhiteSpectrumRow.OverblackSpectrum != null)
                    {
                        overWhiteSpectrumRow.OverblackSpectrum.SetSpectrumCondition(equivalentSpectrumCondition);
                        overWhiteSpectrumRow.OverblackSpectrum.SpectralData =
                            spectrumHelper.ConvertColibriSpectrumToNewFormat(
                                overWhiteSpectrumRow.OverblackSpectrum.SpectralData,
                                spectralData);
                    }
                }

                equivalentSpectrumCondition.Oid = SequentialGuidCreator.NewGuid();
            }
        }
    }

    /// <inheritdoc />
    public IList<SpectrumCondition> GetAllSpectrumConditions(AbstractSample sample)
    {
        // Conditions are deduplicated by value equality through Contains, so two distinct objects
        // with equal values count once; rows with a null condition are ignored.
        var list = new List<SpectrumCondition>();
        foreach (var measurement in sample.Measurements)
        {
            foreach (var spectrum in measurement.SpectraOverWhite)
            {
                if (spectrum.SpectrumCondition != null && 
                    !Contains(list, spectrum.SpectrumCondition))
                {
                    list.Add(spectrum.SpectrumCondition);
                }
            }
        }

        return list;
    }

    /// <inheritdoc />
    public IList<SpectrumCondition> GetSpectrumConditions(
        AbstractSample thisSample, GeometryType geometryType, InstrumentType preferredInstrumentType)
    {
        var list = new List<SpectrumCondition>();
        IList<InstrumentType> distinctInstTypeEnumerable = new List<InstrumentType>();
        foreach (var measurement in thisSample.Measurements)
        {
            foreach (var spectrum in measurement.SpectraOverWhite)
            {
                // Matching is by geometry code only. Unlike GetSpectra, both specular variants are
                // kept, because they are different conditions with the same geometry.
                if (spectrum.SpectrumCondition.Geometry == geometryType.Code &&
                    !Contains(list, spectrum.SpectrumCondition))
                {
                    list.Add(spectrum.SpectrumCondition);
                    // One instrument type is recorded per distinct condition, so this list can
                    // hold repeats; its count equals the number of matching conditions.
                    distinctInstTypeEnumerable.Add(instrumentTypeService.GetClosestInstrumentType(spectrum.SpectrumCondition.InstrumentType));
                }
            }
        }

        // With zero or one matching condition there is nothing to filter by instrument type.
        if (distinctInstTypeEnumerable.Count <= 1)
        {
            return list;
        }

        // If we can't find preferredType, select one
        if (!distinctInstTypeEnumerable.Contains(preferredInstrumentType))
        {
            // When the preferred instrument type is absent, the instrument type of the first
            // matching condition is used instead. Example: the preferred type is missing and the
            // first matching condition resolves to type B, so only type-B conditions are returned.
            using (IEnumerator<InstrumentType> enumerator = distinctInstTypeEnumerable.GetEnumerator())
            {
                enumerator.MoveNext();
                preferredInstrumentType = enumerator.Current;
            }
        }

        IList<SpectrumCondition> filteredList = new List<SpectrumCondition>();

        foreach (var specCond in list)
        {
            // Both sides go through GetClosestInstrumentType, so conditions are compared on their
            // resolved instrument type rather than the raw stored value.
            if (instrumentTypeService.GetClosestInstrumentType(specCond.InstrumentType) == preferredInstrumentType)
            {
                if (!Contains(filteredList, specCond))
                {
                    filteredList.Add(specCond);
                }
            }
        }

        list = filteredList.ToList();
        return list;
    }

    /// <inheritdoc />
    public DELTA_TYPE GetDeltaType(Limit sampleLimit)
    {
        DELTA_TYPE deltaType = DELTA_TYPE.NONE;

        // The stored DefaultLimit is tried first. Any conversion failure, or a type whose limit
        // fields are missing, falls back to NONE and then to guessing from the populated fields.
        if (!string.IsNullOrEmpty(sampleLimit.DefaultLimit))
        {
            try
            {
                deltaType = EnumConverter<DELTA_TYPE, string>.Convert(sampleLimit.DefaultLimit);
                deltaType = ValidateDeltaType(sampleLimit, deltaType);
            }
            catch (Exception)
            {
                deltaType = DELTA_TYPE.NONE;
            }
        }

        if (deltaType == DELTA_TYPE.NONE)
        { //Analyze limit manually
            deltaType = GuessDeltaType(sampleLimit);
        }
        return deltaType;
    }

    /// <inheritdoc />
    public bool HasOffsets(Standard standard)
    {
        // Null offsets read as zero, so a standard with no offsets set reports false.
        this.GetOffsetValues(standard, out var lOffset, out var aOffset, out var bOffset, out var cOffset, out var hOffset);
        return this.AtLeasOneOffsetGreaterThanEpsilon(lOffset, aOffset, bOffset, cOffset, hOffset);
    }

    /// <inheritdoc />
    public bool AtLeasOneOffsetGreaterThanEpsilon(double lOffset, double aOffset, double bOffset, double cOffset, double hOffset)
    {
        // Each offset is tested against 1e-7 in absolute value. Example: offsets of 5e-8 on every
        // axis count as no offset, while any single value of -2e-7 counts as one.
        return Math.Abs(lOffset) > 1e-7 || Math.Abs(aOffset) > 1e-7 || Math.Abs(bOffset) > 1e-7
               || Math.Abs(cOffset) > 1e-7 || Math.Abs(hOffset) > 1e-7;
    }

    /// <inheritdoc />
    public void GetOffsetValues(
        Standard standard,
        out double lOffset,
        out double aOffset,
        out double bOffset,
        out double cOffset,
        out double hOffset)
    {
        // GetValueOrDefault turns a missing offset into 0.0, so downstream arithmetic never sees
        // null.
        lOffset = standard.Offset_L!.GetValueOrDefault();
        aOffset = standard.Offset_a!.GetValueOrDefault();
        bOffset = standard.Offset_b!.GetValueOrDefault();
        cOffset = standard.Offset_C!.GetValueOrDefault();
        hOffset = standard.Offset_h!.GetValueOrDefault();
    }

    /// <inheritdoc />
    public void ShiftSpectraByOffset(Standard standard, IlluminantObserverPoco illuObs)
    {
        // Deleted standards are not shifted, but their Lab and preview values are still recomputed
        // by the forced call at the end.
        if (standard.TrackingState != TrackingState.Deleted)
        {
            this.GetOffsetValues(standard, out var lOffset, out var aOffset, out var bOffset, out var cOffset, out var hOffset);

            if (this.AtLeasOneOffsetGreaterThanEpsilon(lOffset, aOffset, bOffset, cOffset, hOffset))
            {
                foreach (var measurement in standard.Measurements)
                {
                    foreach (var overwhiteSpectrumRow in measurement.SpectraOverWhite)
                    {
                        // Gloss is computed per row from that row's own geometry and specular
                        // setting, so rows of one standard can be shifted with different gloss
                        // values.
                        var gloss = this.glossComputer.Gloss(
                            GeometryType.GetGeometryType(overwhiteSpectrumRow.SpectrumCondition.Geometry),
                            overwhiteSpectrumRow.SpectrumCondition.Specular,
                            overwhiteSpectrumRow);
                        overwhiteSpectrumRow.SpectralData = this.artificialSpectrum.ApplyOffsets(
                            overwhiteSpectrumRow.SpectralData,
                            lOffset,
                            aOffset,
                            bOffset,
                            cOffset,
                            hOffset,
                            (string)illuObs.Illuminant,
                            (int)illuObs.Observer,
                            gloss,
                            overwhiteSpectrumRow.SpectrumCondition.BandpassCorrectedState.ConvertToSpectrometer());
                    }
                }

                // Offsets are cleared after they have been baked into the spectra, so a later call
                // finds no offsets and does not shift the data a second time.
                this.SetOffsetToZero(standard);
            }
        }

        // Forced, because shifted spectra change L, a, b, C and h even when the stored values look
        // complete.
        this.CalculateLabAndColorPreview(standard, force: true);
    }

    /// <inheritdoc />
    public void CalculateLabAndColorPreview(AbstractSample abstractSample, bool force)
    {
        bool needRecalculation = false;
        if (abstractSample != null)
        {
            // Without force, recalculation happens when the preview is empty or any of L, a, b, C,
            // h is missing or within 1e-7 of zero. Example: a sample with h exactly 0 is
            // recomputed on every call.
            if (force || string.IsNullOrEmpty(abstractSample.ColorPreview) ||
                !abstractSample.L.HasValue || Math.Abs(abstractSample.L.Value) < 1e-7 ||
                !abstractSample.a.HasValue || Math.Abs(abstractSample.a.Value) < 1e-7 ||
                !abstractSample.b.HasValue || Math.Abs(abstractSample.b.Value) < 1e-7 ||
                !abstractSample.C.HasValue || Math.Abs(abstractSample.C.Value) < 1e-7 ||
                !abstractSample.h.HasValue || Math.Abs(abstractSample.h.Value) < 1e-7)
            {
                needRecalculation = true;
            }
        }

        if (needRecalculation)
        {
            // The null-forgiving operator is backed by the check above, because needRecalculation
            // can only be true for a non-null sample.
            this.CalculateLabAndColorPreview(abstractSample!);
        }
    }

    private void CalculateLabAndColorPreview(AbstractSample abstractSample)
    {
        // Lab values come from a single spectrum: the first over-white spectrum of the default
        // measurement. Other measurements and angles do not contribute.
        var measurement = this.GetDefaultMeasurement(abstractSample);

        if (measurement == null)
        {
            // With no measurement, the Lab/LCh values are zeroed rather than left stale, and the
            // preview is cleared.
            this.SetLabChZero(abstractSample);
            abstractSample.ColorPreview = "";
            return;
        }

        // The preview is copied from the measurement before the spectrum check, but it is reset to
        // empty if that measurement has no spectrum.
        abstractSample.ColorPreview = measurement.ColorPreview;

        var overwhiteSpectrumRow = measurement.SpectraOverWhite.FirstOrDefault();
        if (overwhiteSpectrumRow == null)
        {
            this.log.Error("Could not find a spectrum in the chosen measurement for LabCh values !");
            this.SetLabChZero(abstractSample);
            abstractSample.ColorPreview = "";
            return;
        }

        // The illuminant/observer comes from the spectrum itself, and the same pair supplies the
        // white point used for the XYZ to Lab conversion, keeping both steps consistent.
        var illuminantObserver = this.colorCoordinateCalculator.GetGlobalLight(overwhiteSpectrumRow);
        var xyz = this.colorCoordinateCalculator.XYZxyFromSpectrum(overwhiteSpectrumRow.SpectralData, illuminantObserver);
        var labch = this.colorCoordinateCalculator.LabChFromXYZxy(
            xyz,
            this.colorCoordinateCalculator.GetWhitePoint(illuminantObserver));
        abstractSample.L = labch.L;
        abstractSample.a = labch.a;
        abstractSample.b = labch.b;
        abstractSample.C = labch.C;
        abstractSample.h = labch.h;
    }
    
    /// <summary>
    /// Picks the measurement whose first spectrum matches the earliest geometry in
    /// GeometryType.GeometryCollection, so the collection's order is the priority order. It returns
    /// the only measurement directly, the first one when nothing matches, and null for an empty
    /// sample.
    /// </summary>
    public Measurement? GetDefaultMeasurement(AbstractSample sample)
    {
        if (sample.Measurements.Count == 1) 
        {
            return sample.Measurements[0];
        }

        //try to find a measurement with standard measurement geometry
        foreach (var geometryType in GeometryType.GeometryCollection)
        {
            foreach (var measurement in sample.Measurements)
            {
                // Only the first spectrum of each measurement is checked, so a measurement is
                // classified by the geometry of that one spectrum.
                var spectrum = measurement.SpectraOverWhite.FirstOrDefault();
                if (spectrum is not null && spectrum.SpectrumCondition.Geometry == geometryType.Code)
                {
                    return measurement;
                }
            }
        }

        //return first measurement anyway
        if (sample.Measurements.Count > 0)
        {
            return sample.Measurements[0];
        }

        return null;
    }

    /// <summary>
    /// Same gloss computation as the inline call in ShiftSpectraByOffset, taking geometry and
    /// specular from the spectrum's own condition.
    /// </summary>
    private bool GetGloss(OverwhiteSpectrum overwhiteSpectrum)
    {
        return this.glossComputer.Gloss(
            GeometryType.GetGeometryType(overwhiteSpectrum.SpectrumCondition.Geometry),
            overwhiteSpectrum.SpectrumCondition.Specular,
            overwhiteSpectrum);
    }

    /// <summary>
    /// Used as the fallback whenever no spectrum is available, so the sample carries zeros instead
    /// of values from earlier data.
    /// </summary>
    private void SetLabChZero(AbstractSample abstractSample)
    {
        abstractSample.L = 0.0;
        abstractSample.a = 0.0;
        abstractSample.b = 0.0;
        abstractSample.C = 0.0;
        abstractSample.h = 0.0;
    }

    /// <inheritdoc />
    public void ConvertOffsetToShiftedSpectra(Standard standard, IlluminantObserverPoco illuminantObserver)
    {
        // The choice between regenerating an artificial spectrum and shifting measured spectra is
        // made from the first spectrum of the first measurement only. First throws when there are
        // no measurements or spectra, so a standard with offsets must have at least one spectrum.
        if (!standard.HasOffset())
        {
            return;
        }

        if (standard.Measurements.First().SpectraOverWhite.First().SpectrumCondition.OriginType == SpectrumOriginType.Artificial)
        {
            this.UpdateArtificialSpectrum(standard);
        }
        else
        {
            this.ShiftSpectraByOffset(standard, illuminantObserver);
        }
    }

    /// <inheritdoc />
    public void UpdateArtificialSpectrum(Standard standard)
    {
        // For artificial standards, the offsets are applied to the stored colour coordinates and
        // the spectra are rebuilt from the result, instead of shifting existing spectral data.
        this.GetOffsetValues(standard, out double lOffset, out double aOffset, out double bOffset, out double cOffset, out double hOffset);
        if (standard.L == null)
        {
            this.log.Error("Could not update artificial spectrum because L was null (in UpdateArtificialSpectrum method).");
            return;
        }
        // L is always shifted. Whether a/b or C/h are used is decided per row in
        // UpdateArtificialSpectralData. Example: L 50 with an L offset of 2.5 rebuilds every row
        // at L 52.5.
        double newLValue = standard.L.Value + lOffset;

        foreach (var measurement in standard.Measurements)
        {
            foreach (var overWhiteSpectrumRow in measurement.SpectraOverWhite)
            {
                UpdateArtificialSpectralData(standard, overWhiteSpectrumRow, aOffset, bOffset, newLValue, cOffset, hOffset);
            }
        }

        // Offsets are cleared after the loop, even for rows where regeneration stopped early and
        // logged an error.
        this.SetOffsetToZero(standard);
    }

    /// <inheritdoc />
    public IDictionary<Guid, SpectrumCondition> MergeEqualSpectrumConditions(
        IEnumerable<AbstractSample> thisSamples,
        SPECTRUM_COMPATIBILITY_WARNING maxWarningLevel)
    {
        // When several samples report the same old Oid, TryAdd keeps the mapping from the first
        // sample processed.
        var mergedUsages = new Dictionary<Guid, SpectrumCondition>();
        foreach (var currentSample in thisSamples)
        {
            foreach (var element2 in this.MergeEqualSpectrumConditions(currentSample, maxWarningLevel))
            {
                mergedUsages.TryAdd(element2.Key, element2.Value);
            }
        }

        return mergedUsages;
    }

    /// <inheritdoc />
    public IDictionary<Guid, SpectrumCondition> MergeEqualSpectrumConditions(
    AbstractSample thisSample,
    SPECTRUM_COMPATIBILITY_WARNING maxWarningLevel)
    {
        //Avoiding just a cast to List<SpectrumCondition> allows to handle multiple data source while maintaining reference (for example clipboard classses during a Cut and Paste operation)
        IList<SpectrumCondition> list = thisSample.GetSpectrumConditions()
            .Select(i => i as SpectrumCondition).ToList()!;

        if (list.Count > 1)
        {
            var newUsages = new Dictionary<SpectrumCondition,SpectrumCondition>();

            // The outer index stops one short of the end because each condition is only compared
            // with later ones; the last condition can only join a group as a later match.
            for (int i = 0; i < list.Count - 1; i++)
            {
                var specCond1 = list[i];

                // Conditions already mapped to a survivor in an earlier group are skipped, so none
                // is assigned to two survivors.
                if (specCond1 is not null 
                    && !newUsages.ContainsKey(specCond1))
                {
                    List<SpectrumCondition> equivalentConditions = new() { specCond1 };

                    // look in all other spectrum conditions for specCond1's equivalents
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        var specCond2 = list[j];
                        // Equivalence means the warning level of the pair is at or below the
                        // caller's maxWarningLevel, so a higher allowed level merges more
                        // conditions.
                        if (specCond2 is not null 
                            && !newUsages.ContainsKey(specCond2)
                            && specCond1.ValidateSpectrumConditionsWarningLevel(specCond2, this.instrumentTypeService) <= maxWarningLevel)
                        {
                            equivalentConditions.Add(specCond2);
                        }
                    }

                    if (equivalentConditions.Count > 1)
                    {

                        List<SpectrumCondition> filteredConditions = new();
                        foreach (var condition in equivalentConditions)
                        {
                            if (condition is not null)
                            {
                                filteredConditions.Add(condition);
                            }
                        }

                        if (filteredConditions.Count == 0)
                        {
                            filteredConditions = equivalentConditions;
                        }

                        SpectrumCondition? winningSpecCond = null;
                        // Starting at int.MinValue makes sure the first condition is chosen even
                        // when every count is zero.
                        var maxSpectraCount = int.MinValue;

                        foreach (var specCond in filteredConditions)
                        {
                            // The survivor is the condition carrying the most spectra, with ties
                            // going to the earliest in the group because the comparison is strict.
                            // Example: A with 3, B with 5 and C with 5 spectra leave B as
                            // survivor, mapping A and C to B.
                            var spectraCount = specCond.Spectra.Count;

                            if (spectraCount > maxSpectraCount)
                            {
                                winningSpecCond = specCond;
                                maxSpectraCount = spectraCount;
                            }
                        }

                        foreach (var specCond in equivalentConditions)
                        {
                            if (specCond != winningSpecCond)
                            {
                                newUsages.Add(specCond, winningSpecCond!);
                            }
                        }

                    }
                }

            }

            var usageBindings = new Dictionary<Guid, SpectrumCondition>(newUsages.Count);

            // Every spectrum of a losing condition is rebound to the survivor, and the result maps
            // each loser's Oid to its survivor so callers can redirect other references.
            foreach (var newUsage in newUsages)
            {
                var oldUsage = newUsage.Key;
                var survivingUsage = newUsage.Value;

                foreach (var oWipesSpectrum in oldUsage.Spectra)
                {
                    oWipesSpectrum.SetSpectrumCondition(survivingUsage);
                }

                usageBindings.Add(oldUsage.Oid, survivingUsage);
                list.Remove(oldUsage);
            }

            return usageBindings;
        }

        return new Dictionary<Guid, SpectrumCondition>();
    }

    /// <inheritdoc />
    public List<OverwhiteSpectrum> DefaultAngleSpectra(Sample sample)
    {
        var defaultSpectra = new List<OverwhiteSpectrum>();
        var list = this.GetAllOverwhiteSpectra(sample);

        if (list.Count > 0)
        {
            // The default sequence is taken from the geometry of the very first spectrum and then
            // applied to the spectra of all measurements. Every row whose Sequence equals it is
            // returned, so several measurements can each contribute one.
            var geometryType = GeometryType.GetGeometryType(list[0].SpectrumCondition.Geometry);

            int minDefaultValue = geometryType.DefaultSequence;
            foreach (var spectrumRow in list)
            {
                if (spectrumRow.Sequence == minDefaultValue)
                {
                    defaultSpectra.Add(spectrumRow);
                }
            }
        }

        return defaultSpectra;
    }

    /// <inheritdoc />
    public void SetOffsetToZero(Standard standard)
    {
        standard.Offset_L = 0.0;
        standard.Offset_a = 0.0;
        standard.Offset_b = 0.0;
        standard.Offset_C = 0.0;
        standard.Offset_h = 0.0;
    }

    /// <inheritdoc />
    public Standard CopySampleToCorrected(Standard thisSample, RENDER_CORRECTION_TYPE renderCorrectionType)
    {
        // Standards are built through the standard factory from the source, while plain samples
        // below use the sample factory's Copy. Either way the correction is applied to the new
        // object, never to the source.
        var correctdStandard = this.standardFactory.Create(thisSample);

        this.CopySampleValues(thisSample, correctdStandard, renderCorrectionType);

        return correctdStandard;
    }

    public Sample CopySampleToCorrected(Sample thisSample, RENDER_CORRECTION_TYPE renderCorrectionType)
    {
        Sample newCorrectedSample = this.sampleFactory.Copy(thisSample);

        this.CopySampleValues(thisSample, newCorrectedSample, renderCorrectionType);

        return newCorrectedSample;
    }

    private void CopySampleValues(Sample thisSample, Sample destinationSample, RENDER_CORRECTION_TYPE renderCorrectionType)
    {
        // The source must be non-null for any adjustment, but the destination is still marked
        // render corrected whatever the correction type.
        if (renderCorrectionType != RENDER_CORRECTION_TYPE.NONE && thisSample != null)
        {
            SAMPLE_TYPE sampleType = (SAMPLE_TYPE)thisSample.SampleType;
            bool shouldAdjust = false;
            // White-base samples are only adjusted by the Tongue variants, and every other sample
            // type only by the Stripe variants. Example: a white-base sample with Stripe gets no
            // spectral change, yet is flagged corrected.
            if (sampleType == SAMPLE_TYPE.Whitebase)
            {
                if (renderCorrectionType is RENDER_CORRECTION_TYPE.Tongue or RENDER_CORRECTION_TYPE.TongueWithSubstrate)
                {
                    shouldAdjust = true;
                }
            }
            else if (renderCorrectionType is RENDER_CORRECTION_TYPE.Stripe or RENDER_CORRECTION_TYPE.StripeWithSubstrate)
            {
                shouldAdjust = true;
            }
            if (shouldAdjust)
            {
                // Correction and offset are read from the source sample and applied in place to
                // the destination's over-white and over-black spectral data.
                var correction = thisSample.InstrumentCorrection;
                var offset = thisSample.InstrumentOffset;

                foreach (var measurement in destinationSample.Measurements)
                {
                    foreach (var spectrumRow in measurement.SpectraOverWhite)
                    {
                        this.renderCorrection.Apply(correction, offset, spectrumRow.SpectralData);

                        if (spectrumRow.OverblackSpectrum != null)
                        {
                            this.renderCorrection.Apply(correction, offset, spectrumRow.OverblackSpectrum.SpectralData);
                        }

                    }
                }

                // Contrast depends on the corrected spectra, so it is recomputed only when an
                // adjustment actually happened.
                this.CalculateContrast(destinationSample);
            }
        }

        destinationSample.RenderCorrected = true;
    }

    /// <inheritdoc />
    public void CalculateContrast(AbstractSample abstractSample)
    {
        var measurement = this.GetDefaultMeasurement(abstractSample);
        // The sample is expected to have at least one measurement; GetDefaultMeasurement returns
        // null for an empty sample.
        abstractSample.Contrast = measurement!.CalculateContrast(this.colorCoordinateCalculator, this.colorDifferenceCalculator);
    }
    /// <inheritdoc />
    public double CalculateOpacity(AbstractSample abstractSample)
    {
        OverwhiteSpectrum? spectrum = this.GetDefaultMeasurement(abstractSample)!.GetDefaultSpectrum();

        // Opacity needs both an over-white and an over-black spectrum from the default spectrum;
        // without the pair the result is NaN instead of a number.
        if (spectrum?.OverblackSpectrum is null)
        {
            return double.NaN;
        }

        OverblackSpectrum overblackSpectrum = spectrum.OverblackSpectrum;
        double opacity = this.contrastOpacityTransparencyCalculator.Opacity(spectrum, overblackSpectrum);

        // Values outside 0 to 100 are reported as NaN. Example: a computed 101.2 yields NaN, while
        // exactly 100.0 is returned.
        if (opacity is < 0.0 or > 100.0)
        {
            return double.NaN;
        }

        return opacity;
    }

    /// <inheritdoc />
    public void ArrangeSpectra(AbstractSample abstractSample)
    {
        foreach (var measurement in abstractSample.Measurements)
        {
            this.ArrangeSpectra(measurement);
        }
    }

    /// <inheritdoc />
    public void ArrangeSpectra(Measurement measurement)
    {
        // ToList materializes the ordering before the collection is cleared; a lazy OrderBy over
        // the same collection would be empty after the clear. OrderBy is stable, so equal Sequence
        // values keep their existing order.
        var overwhiteSpectra = measurement.SpectraOverWhite.OrderBy(i => i.Sequence).ToList();
        measurement.SpectraOverWhite.ClearIKnowWhatIAmDoing();

        foreach (var overwhiteSpectrum in overwhiteSpectra)
        {
            measurement.SpectraOverWhite.Add(overwhiteSpectrum);
        }
    }

    /// <inheritdoc />
    public bool ValidateCompatibilityWithSubstrate(AbstractSample? abstractSample, Substrate? substrate)
    {
        // The mode check can only lower validity; the count rules below can set it to false but
        // never back to true.
        bool isValid = ValidateMode(abstractSample, substrate);
        if (abstractSample is not null && substrate is not null)
        {
            // Spectra are counted on the substrate, not on the sample, despite the variable names.
            List<OverwhiteSpectrum> sampleOverWhiteSpectra = GetAllOverwhiteSpectra(substrate);
            List<OverblackSpectrum> sampleOverBlackSpectra = GetAllOverblackSpectra(substrate);
            int sampleOverWhiteCount = sampleOverWhiteSpectra.Count;
            int sampleOverBlackCount = sampleOverBlackSpectra.Count;

            // Rules: no over-white spectra is invalid; a single over-white spectrum allows at most
            // one over-black; several over-white spectra need either no over-black or exactly one
            // per over-white. Example: 3 over-white with 2 over-black is invalid, and 3 with 0 is
            // valid.
            if (sampleOverWhiteCount == 0)
            {
                isValid = false;
            }
            else if (sampleOverWhiteCount == 1)
            {
                if (sampleOverBlackCount > 1)
                {
                    isValid = false;
                }
            }
            else if (sampleOverBlackCount is not 0 && sampleOverBlackCount != sampleOverWhiteCount)
            {
                isValid = false;
            }
        }
        return isValid;
    }

    private bool ValidateMode(AbstractSample? standard, Substrate? substrate)
    {
        if (standard is null || substrate is null)
        {
            return true;
        }

        // When the substrate's Technology is Rgb, the sample must have a transmission condition;
        // otherwise it needs a condition in any other mode.
        var isTransmittance = substrate.Technology.HasValue && substrate.Technology.GetValueOrDefault() == SAMPLE_TECHNOLOGY.Rgb;
        int transmissionCount = 0;
        int reflectanceCount = 0;

        foreach (var specCond in GetAllSpectrumConditions(standard))
        {
            // Conditions marked deleted are ignored, so a sample whose only transmission condition
            // is being deleted fails the Rgb check.
            if (specCond.TrackingState == Domain.Abstractions.Tracking.TrackingState.Deleted)
                continue;

            // Only the exact string "Transmission" counts as transmission; any other mode value,
            // including a null mode, is counted as reflectance.
            if (specCond.Mode == "Transmission")
            {
                transmissionCount++;
            }
            else
            {
                reflectanceCount++;
            }
        }

        if (isTransmittance && transmissionCount == 0)
        {
            return false;
        }

        if (!isTransmittance && reflectanceCount == 0)
        {
            return false;
        }

        return true;
    }

    public void ScaleSolidRecipe(Sample sample)
    {
        double nonFixedTotal = 0.0;
        double total = 0.0;
        double fixedTotal = 0.0;

        // A snapshot array is used so the summing loop and both scaling loops walk the same
        // entries in the same order.
        var solidRecipes = sample.SolidRecipes.ToArray();
        foreach (var solidRecipe in solidRecipes)
        {
            var concentration = solidRecipe.Concentration;
            if (concentration == null)
            {
                // A null concentration aborts the whole scaling before any value is changed,
                // because the check happens in the summing pass.
                throw new Exception($"Concentration of {solidRecipe.IngredientName} is null.");
            }
            var concentrationValue = concentration.GetValueOrDefault();
            total += concentrationValue;

            if (solidRecipe.IsFixed == null || !solidRecipe.IsFixed.Value)
            {
                nonFixedTotal += concentrationValue;
            }
            else
            {
                fixedTotal += concentrationValue;
            }
        }

        // Non-fixed entries that already sum to 100 within 1e-6 leave every concentration
        // untouched, even if fixed entries push the overall total above 100.
        if (Math.Abs(nonFixedTotal - 100.0) > 1e-6)
        {
            // When the non-fixed part alone exceeds 100, or there is no fixed part, every entry,
            // fixed ones included, is scaled so the total becomes 100. Example: non-fixed 50 and
            // no fixed entries give a factor of 2; non-fixed 120 and fixed 10 give 100/130 for all
            // entries.
            if (nonFixedTotal > 100.0 || fixedTotal < 1e-6)
            {
                var multiply = 100.0 / total;
                foreach (var solidRecipe in solidRecipes)
                {
                    solidRecipe.Concentration = solidRecipe.Concentration * multiply;
                }
            }
            else
            {
                // Otherwise the non-fixed entries are multiplied by (100 - fixedTotal) /
                // nonFixedTotal. Example: non-fixed 60 and fixed 20 give a factor of 80/60, so
                // the non-fixed entries become 80. A null IsFixed counts as non-fixed here, as in
                // the summing loop.
                var nonFixedMultiply = nonFixedTotal > 0.0 ? (100.0 - fixedTotal) / nonFixedTotal : 1.0;
                foreach (var solidRecipe in solidRecipes)
                {
                    if (solidRecipe.IsFixed == null || !solidRecipe.IsFixed.Value)
                    {
                        solidRecipe.Concentration *= nonFixedMultiply;
                    }
                }
            }
        }
    }

    /// <inheritdoc />
    public Tuple<IList<Spectrum>, double[]> GetRemissionSpectrum(
        AbstractSample sample,
        GeometryType geometryType,
        int numWavelengths,
        bool overBlack,
        bool spexIfAvailable)
    {
        IList<Spectrum> spectra = this.GetSpectra(sample, geometryType, overBlack, spexIfAvailable);
        // With no matching spectra the tuple carries the empty list and an empty array, so callers
        // must check lengths before indexing.
        if (spectra.Count is not 0)
        {
            return new(spectra, this.GetRemissionSpectrum(spectra, geometryType, numWavelengths));
        }

        return new(spectra, new double[] { });
    }

    private double[] GetRemissionSpectrum(IList<Spectrum> spectra, GeometryType geometryType, int numWavelengths)
    {
        // Confirm spectra normalization
        var numSpectra = spectra.Count;
        // One row per spectrum in the Sequence order from GetSpectra, and one column per target
        // wavelength; the integration below combines the rows according to the geometry.
        var converted = new double[numSpectra, numWavelengths];
        for (var i = 0; i < numSpectra; i++)
        {
            var resultSpec = this.spectrumHelper.ConvertSpectrumFormat(spectra[i].SpectralData, numWavelengths);

            for (var wlIndex = 0; wlIndex < resultSpec.Length; wlIndex++)
            {
                // Each value is clipped according to the spectrum's mode, so reflectance and
                // transmission data can have different clip rules before integration.
                converted[i, wlIndex] = this.spectrumHelper.Clip(resultSpec[wlIndex], SpectrumType.FromString(spectra[i].SpectrumCondition.Mode));
            }
        }

        return this.spectrumHelper.IntegrateSpectra(
            converted,
            geometryType);
    }

    private void UpdateArtificialSpectralData(Standard standard,
        OverwhiteSpectrum spectrumRow,
        double aOffset,
        double bOffset,
        double l,
        double cOffset,
        double hOffset)
    {
        var spectrumGloss = this.GetGloss(spectrumRow);
        var illuminantObserver = this.colorCoordinateCalculator.GetGlobalLight(spectrumRow);

        // A non-zero a or b offset selects the Lab path; otherwise the LCh path runs, even when
        // only L changed. Example: offsets a=0, b=0, C=2 rebuild the spectrum from L, C+2 and h.
        if (Math.Abs(aOffset) > 1e-7 || Math.Abs(bOffset) > 1e-7)
        {
            // A missing a or b on the standard leaves this row's spectrum unchanged and only logs
            // the error; other rows are still processed.
            if (standard.a == null || standard.b == null)
            {
                this.log.Error("Could not update artificial spectrum because a or b were null (in UpdateArtificialSpectrum method), but they are needed!");
                return;
            }
            var a = standard.a.Value + aOffset;
            var b = standard.b.Value + bOffset;

            spectrumRow.SpectralData = this.artificialSpectrum.GetSmoothArtificialSpectrumFromLab(
                l,
                a,
                b,
                (int)illuminantObserver.StdObserver,
                (string)illuminantObserver.StdIlluminant,
                spectrumGloss,
                illuminantObserver.Format,
                spectrumRow.SpectrumCondition.BandpassCorrectedState.ConvertToSpectrometer());
        }
        else 
        {
            if (standard.C == null || standard.h == null)
            {
                this.log.Error("Could not update artificial spectrum because C or h were null (in UpdateArtificialSpectrum method), but they are needed!");
                return;
            }
            var c = standard.C.Value + cOffset;
            var h = standard.h.Value + hOffset;

            spectrumRow.SpectralData = this.artificialSpectrum.GetSmoothArtificialSpectrumFromLCh(
                l,
                c,
                h,
                (int)illuminantObserver.StdObserver,
                (string)illuminantObserver.StdIlluminant,
                spectrumGloss,
                illuminantObserver.Format,
                spectrumRow.SpectrumCondition.BandpassCorrectedState.ConvertToSpectrometer());
        }
    }

    /// <summary>
    /// Fields are checked in a fixed order, so a limit with several dE fields set resolves to the
    /// earliest in this chain. Example: with both dE_2000 and dCMC set, E2000 is returned.
    /// </summary>
    private static DELTA_TYPE GuessDeltaType(Limit sampleLimit)
    {
        DELTA_TYPE deltaType;
        if (sampleLimit.dE_CIELab != null)
        {
            deltaType = DELTA_TYPE.CIELab;
        }
        else if (sampleLimit.dE_Hunter != null)
        {
            deltaType = DELTA_TYPE.Hunter;
        }
        else if (sampleLimit.dE_2000 != null)
        {
            deltaType = DELTA_TYPE.E2000;
        }
        else if (sampleLimit.dE_94 != null)
        {
            deltaType = DELTA_TYPE.E94;
        }
        else if (sampleLimit.dFMC2 != null)
        {
            deltaType = DELTA_TYPE.FMC2;
        }
        else if (sampleLimit.dCMC != null)
        {
            deltaType = DELTA_TYPE.CMC;
        }
        else if (sampleLimit.la != null && sampleLimit.lb != null && sampleLimit.lL != null
                                        && sampleLimit.ua != null && sampleLimit.ub != null && sampleLimit.uL != null)
        {
            deltaType = DELTA_TYPE.Lab;
        }
        else if (sampleLimit.lC != null && sampleLimit.lL != null && sampleLimit.uC != null &&
                 sampleLimit.uh != null && sampleLimit.uL != null)
        {
            if (sampleLimit.lh == null)
            {
                // The missing lower hue limit is filled from the upper one, changing the caller's
                // Limit object, so a later ValidateDeltaType of LCH sees lh present.
                sampleLimit.lh = sampleLimit.uh;
            }
            deltaType = DELTA_TYPE.LCH;
        }
        else
        {
            deltaType = DELTA_TYPE.UNKNOWN;
        }

        return deltaType;
    }

    private static DELTA_TYPE ValidateDeltaType(Limit sampleLimit, DELTA_TYPE deltaType)
    {
        // A stored delta type is kept only if every field it needs is present; otherwise it
        // becomes NONE so that GetDeltaType falls back to guessing.
        if ((deltaType == DELTA_TYPE.CIELab && sampleLimit.dE_CIELab == null)
            || (deltaType == DELTA_TYPE.Hunter && sampleLimit.dE_Hunter == null)
            || (deltaType == DELTA_TYPE.E2000 && sampleLimit.dE_2000 == null)
            || (deltaType == DELTA_TYPE.E94 && sampleLimit.dE_94 == null)
            || (deltaType == DELTA_TYPE.FMC2 && sampleLimit.dFMC2 == null)
            || (deltaType == DELTA_TYPE.CMC && sampleLimit.dCMC == null)
            || (deltaType == DELTA_TYPE.Lab && (sampleLimit.la == null || sampleLimit.lb == null || sampleLimit.lL == null
                                                          || sampleLimit.ua == null || sampleLimit.ub == null || sampleLimit.uL == null))
            || (deltaType == DELTA_TYPE.LCH && (sampleLimit.lC == null || sampleLimit.lh == null || sampleLimit.lL == null || sampleLimit.uC == null
                                                || sampleLimit.uh == null || sampleLimit.uL == null)))
        {
            deltaType = DELTA_TYPE.NONE;
        }

        return deltaType;
    }

    private bool Contains(IEnumerable<SpectrumCondition> list, SpectrumCondition item)
    {
        // Membership is by ValueObjectEquals, not by reference, so a distinct object with equal
        // values counts as present. This is a linear scan over the list.
        if (list.FirstOrDefault(i => i.ValueObjectEquals(item)) == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
