/*
 * Builds spectral curves from a list of samples and serves them, with their value range and a
 * transmission flag, to chart widgets. SetSamples checks its arguments, then calls
 * CreateSpectralCurves. That method walks each sample's measurements, keeps the over-white spectra
 * that fit the filter, and labels them SCI or SCE from their specular geometry. It hands each
 * spectrum to the spectral curve service, which also works out the min and max values. SetSamples
 * then raises a change for SpectralCurves and a SelectedSequenceChanged with an empty Guid. The
 * Guid arguments on the getters are ignored, and no evaluation conditions are offered.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Diagnostics.CodeAnalysis;


#pragma warning disable CS0618

namespace Selratia.Domain.DataContext.DataSource;

public class SpectrumFromAbstractSamplesSource : NotifyingObject,
                                                 IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid,
                                                 IHasSelectedJobSequenceChangedEvent
{
    private readonly IColibriLoggerSingleton logger;

    private readonly ISpectralCurveService spectralCurveService;
    /// <summary>
    /// Stays null until the first SetSamples call, so SpectralCurves returns null before then.
    /// </summary>
    private ImprovedObservableCollection<ISpectralCurve> spectralCurves;

    private bool transmissionMode;

    // Keep as doubles
    private double maxSpectralValue = Double.NaN;
    /// <summary>
    /// Both limits start as NaN, so callers see NaN until SetSamples runs. After that they hold
    /// either the 0..1 defaults or the range computed by the service.
    /// </summary>
    private double minSpectralValue = Double.NaN;

    /// <summary>
    /// Created once and never reassigned, so VisibilitySettings hands every caller the same
    /// instance.
    /// </summary>
    readonly JobVisibilitySettings visibility = new();


    public SpectrumFromAbstractSamplesSource(IColibriLoggerSingleton   logger,
                                             ISpectralCurveService spectralCurveService)
    {
        this.logger             = logger;
        this.spectralCurveService = spectralCurveService;
    }

    public virtual void Initialize()
    { }

    public virtual void Dispose()
    { }

    public void SetSamples([NotNull]  IList<AbstractSample> newSamples,
                           [NotNull]  IFactsCondition       filterCondition)
    {
        // Both checks run before any field changes, so a null argument leaves the previous curves
        // and range in place.
        Check.ArgumentNullCheck(newSamples,       nameof(newSamples),      nameof(SetSamples));
        Check.ArgumentNullCheck(filterCondition,  nameof(filterCondition), nameof(SetSamples));

        // The curves, range and transmission flag are replaced together in one call, so they
        // always describe the same sample set.
        spectralCurves = CreateSpectralCurves(newSamples, filterCondition, out maxSpectralValue, out minSpectralValue, out transmissionMode);

        OnPropertyChanged(nameof(SpectralCurves));
        // Raised after the property change. The empty Guid says that no particular sequence is
        // selected.
        SelectedSequenceChanged?.Invoke(new SelectedJobSequenceChangedEventArgs(Guid.Empty));
    }

    /// <summary>
    /// The Guid is ignored: every caller gets the same collection.
    /// </summary>
    [DoNotSerializeToUi]
    public ImprovedObservableCollection<ISpectralCurve> SpectralCurves(Guid _)
    {
        return spectralCurves;
    }

    [DoNotSerializeToUi]
    public ImprovedObservableCollection<ISpectralCurve> DeviationCurves(Guid _)
    {
        // There are never deviation curves here, so callers must handle null.
        return null;
    }

    [DoNotSerializeToUi]
    public double MaxSpectralValue(Guid _)
    {
        return maxSpectralValue;
    }

    [DoNotSerializeToUi]
    public double MinSpectralValue(Guid _)
    {
        return minSpectralValue;
    }

    [DoNotSerializeToUi]
    public bool TransmissionMode => transmissionMode;

    private ImprovedObservableCollection<ISpectralCurve> CreateSpectralCurves(IList<AbstractSample> abstractSamples,
                                                                              IFactsCondition          filter,
                                                                              out double               aMaxSpectralValue,
                                                                              out double               aMinSpectralValue,
                                                                              out bool                 aTransmissionMode)
    {
        // These defaults are what a null or empty list yields: an empty collection, range 0 to 1,
        // and not transmission.
        aMinSpectralValue = 0.0;
        aMaxSpectralValue = 1.0;
        aTransmissionMode = false;

        if (abstractSamples == null || !abstractSamples.Any())
        {
            return new ImprovedObservableCollection<ISpectralCurve>();
        }

       
        // check spectrum mode
        aTransmissionMode = CheckForTransmissionMode(abstractSamples[0]);

        var spectralCurves = new ImprovedObservableCollection<ISpectralCurve>();

        // Both counters run across all samples, so each curve name gets a unique suffix. For
        // example, samples A and B with one spectrum each give "A0" and "B1". The counters are
        // separate, so if only the second spectrum has an over-black part, its curves are "X1"
        // (white) and "X0" (black).
        int whCount = 0;
        int obCount = 0;

        foreach (var s in abstractSamples)
        {
            if (s is null)
                continue;

            foreach (var m in s.Measurements)
            {
                // ToArray fixes the order, so index i below pairs each spectrum with the label at
                // the same index from GetSpecular.
                var matching = m.SpectraOverWhite.Where(s => s.SpectrumCondition.FitsFilter(filter)).ToArray();
                // GetSpecular may return fewer labels than spectra (one for a D8Sce or D8Sci
                // geometry); spectra without a label are treated as Undefined.
                var specular = GetSpecular(matching);

                for (int i = 0; i < matching.Length; i++)
                {
                    var         spec = matching[i];
                    // With D8SciSce, the first two spectra get Included and Excluded, and any
                    // further ones get Undefined.
                    var         spcu = i < specular.Length ? specular[i] : SpectralCurveSpecularEnum.Undefined;
                    var spectrumName = s.Name;

                    // Only labelled spectra get a prefix. For sample "Red", an Included first
                    // spectrum with whCount 0 becomes "SCI Red0", and an Undefined one becomes
                    // "Red0".
                    if (spcu == SpectralCurveSpecularEnum.Included)
                        spectrumName =  $"SCI {spectrumName}";
                    if (spcu == SpectralCurveSpecularEnum.Excluded)
                        spectrumName = $"SCE {spectrumName}";

                    spectralCurveService.AddSpectralCurvesFromSpectralData(spectralCurves, $"{spectrumName}{whCount}", spec.Oid, SpectrumCurveType.Undefined, spec.SpectralData, spcu);
                    whCount++;

                    // An over-black curve is added only when the spectrum carries one. It shares
                    // the prefix and label but takes the obCount suffix.
                    if (spec.OverblackSpectrum != null)
                    {
                        spectralCurveService.AddOverBlackSpectralCurvesFromSpectralData(spectralCurves, $"{spectrumName}{obCount}", spec.OverblackSpectrum.Oid, SpectrumCurveType.Undefined, spec.OverblackSpectrum.SpectralData, spcu);
                        obCount++;
                    }
                }
            }
        }

        // The range computed by the service over all added curves replaces the 0..1 defaults.
        spectralCurveService.GetMinMaxSpectralValues(out aMinSpectralValue, out aMaxSpectralValue, spectralCurves);

        logger.DebugFormat("Added '{0}' overwhite and '{1}' overblack spectra from '{2}' ({3}).", whCount, obCount, abstractSamples.Count, nameof(AbstractSample));

        return spectralCurves;
    }

    /// <summary>
    /// Looks only at the first over-white spectrum of the first measurement, so a mixed sample list
    /// follows its first sample. It yields false when there are no measurements or spectra, or when
    /// the condition is null.
    /// </summary>
    private static bool CheckForTransmissionMode(AbstractSample sample)
    {
        return sample.Measurements.Count > 0 &&
               sample.Measurements.First()       .SpectraOverWhite.Count                                  > 0 &&
               sample.Measurements.First()       .SpectraOverWhite.First().SpectrumCondition is not null   &&
               sample.Measurements.First()       .SpectraOverWhite.First().SpectrumCondition.SpectrumTypeOfMode == SpectrumType.Transmission;
    }

    #region Interface implementations

    /// <summary>
    /// Raised only from SetSamples, always with Guid.Empty.
    /// </summary>
    public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

    #region IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid implementation

    /// <summary>
    /// A new empty list is built on every read, so there are no conditions to choose from.
    /// </summary>
    [DoNotSerializeToUi]
    public IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList => new List<IEvaluationConditionWithConditionOidAndName>();

    [DoNotSerializeToUi]
    public Guid DefaultConditionOid => Guid.Empty;

    [DoNotSerializeToUi]
    public bool ConditionSelectionEnabled => false;

    #endregion

    #endregion

    /// <summary>
    /// Labels come from the first spectrum's geometry alone. The three D8 geometries return fixed
    /// one- or two-element arrays whatever the spectrum count. Other geometries get one Undefined
    /// label per spectrum, and empty input gets an empty array.
    /// </summary>
    private SpectralCurveSpecularEnum[] GetSpecular(OverwhiteSpectrum[] spectra)
    {
        if (spectra.Length == 0)
            return Array.Empty<SpectralCurveSpecularEnum>();

        var gt = spectra.First().SpectrumCondition!.GetSpecularGeometryType()!;

        if (gt == SpecularGeometryType.D8SciSce) return [SpectralCurveSpecularEnum.Included, SpectralCurveSpecularEnum.Excluded];
        if (gt == SpecularGeometryType.D8Sce)    return [SpectralCurveSpecularEnum.Excluded];
        if (gt == SpecularGeometryType.D8Sci)    return [SpectralCurveSpecularEnum.Included];

        return spectra.Select(_ => SpectralCurveSpecularEnum.Undefined).ToArray();
    }

    /// <summary>
    /// Never a template.
    /// </summary>
    public bool IsTemplate => false;

    public JobVisibilitySettings VisibilitySettings => visibility;
}
