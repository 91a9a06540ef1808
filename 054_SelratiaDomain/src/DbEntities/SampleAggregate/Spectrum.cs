/*
 * Abstract base for one stored spectrum of a sample: its sequence, angles, X and Y data, label,
 * info, instrument correction and a link to the SpectrumCondition it was measured under. Scalar
 * properties are written through SetValuePersistent, while the condition navigation and
 * SpectralData use SetValue. SetSpectrumCondition keeps the navigation and its
 * SpectrumConditionsOid in step. GetReadOnlySpectrum combines the spectral array with the
 * condition's specular type.
 */
using Selratia.Compute.Attributes.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Framework.SequentialGuids;


namespace Selratia.Domain.DbEntities.SampleAggregate;

public abstract class Spectrum : ModelBase, ICloneableDetailEntity, IReadonlySpectrum
{
    /// <summary>
    /// Backs SpectralData. It is declared apart from the other fields because GetReadOnlySpectrum
    /// reads it directly rather than through the property.
    /// </summary>
    private double[]? spectralData;

    [ModelProperty(PropertyAlias = "Se")]
    public int Sequence
    {
        get => sequence;
        set => SetValuePersistent(ref sequence, value);
    }

    private int sequence;

    [ModelProperty(PropertyAlias = "IlAn")]
    public string? IlluminationAngle
    {
        get => illuminationAngle;
        set => SetValuePersistent(ref illuminationAngle, value);
    }

    private string? illuminationAngle;

    [ModelProperty(PropertyAlias = "DeAn")]
    public string? DetectionAngle
    {
        get => detectionAngle;
        set => SetValuePersistent(ref detectionAngle, value);
    }

    private string? detectionAngle;

    [BlobbedEntity(PropertyAlias = "XDa")]
    public string? XData
    {
        get => xData;
        set => SetValuePersistent(ref xData, value);
    }

    private string? xData;

    [BlobbedEntity(PropertyAlias = "YDa")]
    public string YData
    {
        get => yData;
        set => SetValuePersistent(ref yData, value);
    }

    /// <summary>
    /// Starts as an empty string so YData is never null, which matches its non-nullable type before
    /// any value is assigned.
    /// </summary>
    private string yData = string.Empty;

    [ModelProperty(PropertyAlias = "La")]
    public string? Label
    {
        get => label;
        set => SetValuePersistent(ref label, value);
    }

    private string? label;

    [ModelProperty(PropertyAlias = "In")]
    public string? Info
    {
        get => info;
        set => SetValuePersistent(ref info, value);
    }

    private string? info;

    [ModelProperty(PropertyAlias = "InCo")]
    public double? InstrumentCorrection
    {
        get => instrumentCorrection;
        set => SetValuePersistent(ref instrumentCorrection, value);
    }

    private double? instrumentCorrection;

    [ModelProperty(PropertyAlias = "SpCoOi")]
    public Guid? SpectrumConditionsOid
    {
        get => spectrumConditionsOid;
        set => SetValuePersistent(ref spectrumConditionsOid, value);
    }

    private Guid? spectrumConditionsOid;

    [ModelProperty(PropertyAlias = "SpCo")] public virtual SpectrumCondition? SpectrumCondition
    {
        get => spectrumCondition;
        set => SetValue(ref spectrumCondition, value);
    }

    private SpectrumCondition? spectrumCondition;

    /// <summary>
    /// Assigning only the SpectrumCondition property would leave SpectrumConditionsOid holding the
    /// old key. This method sets both, and passing null clears both.
    /// </summary>
    public void SetSpectrumCondition(SpectrumCondition? newSpectrumCondition)
    {
        SpectrumCondition = newSpectrumCondition;
        SpectrumConditionsOid = newSpectrumCondition?.Oid;
    }

    [DeblobbedEntity(PropertyAlias = "SpDa")]
    public double[]? SpectralData
    {
        get => spectralData;
        set => SetValue(ref spectralData, value);
    }

    /// <summary>
    /// Gives the spectrum a fresh sequential Oid. When asked to, it also marks the spectrum as
    /// Added, so it is tracked as a new record under that Oid.
    /// </summary>
    public virtual void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    protected Spectrum()
    {
    }

    /// <summary>
    /// Only the navigation is cleared, while SpectrumConditionsOid keeps its value, so the exported
    /// item still refers to its condition by Oid.
    /// </summary>
    public virtual void UncoupleItemsForExport()
    {
        SpectrumCondition = null;
    }

    public ReadOnlyColibriSpectrum GetReadOnlySpectrum()
    {
        // The array is passed as held, even when null. Without a condition, or when the navigation
        // was cleared for export, the specular type falls back to Wildcard.
        return new ReadOnlyColibriSpectrum(
            spectralData,
            SpectrumCondition?.SpecularType ?? Spectrometer.Abstractions.Constants.SpecularType.Wildcard);
    }
}
