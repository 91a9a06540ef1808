/*
 * Represents one measurement of a sample: persisted text, creation date, user, temperature and
 * humidity values, a back reference to its sample, an optional extension record, and a lazily
 * created list of over-white spectra. Spectra are looked up by sequence number. When no sequence
 * is given, it comes from the measurement's spectrum condition, and each over-white spectrum may
 * carry an over-black one. CreateNewGuids and UncoupleItemsForExport walk the same graph of sample
 * link, spectra and extension. ColorPreview is computed on first read and cached.
 */
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class Measurement : ModelBase, ICloneableDetailEntity, IHasColorPreviewReadonly, IReadonlyMeasurement
{
    private Guid sampleOid;
    [ModelProperty(PropertyAlias = "SaOi")]
    public Guid SampleOid
    {
        get => sampleOid;
        set => SetValuePersistent(ref sampleOid, value, nameof(SampleOid));
    }

    [ModelProperty(PropertyAlias = "Se")]
    [Obsolete]
    public int Sequence
    {
        get => sequence;
        set => SetValuePersistent(ref sequence, value, nameof(Sequence));
    }


    private int sequence;

    private string text;
    [ModelProperty(PropertyAlias = "Te")]
    public string Text
    {
        get => text;
        set => SetValuePersistent(ref text, value, nameof(Text));
    }

    private int? measurementId;
    [ModelProperty(PropertyAlias = "MeId")]
    [Obsolete]
    public int? MeasurementId
    {
        get => measurementId;
        set => SetValuePersistent(ref measurementId, value, nameof(MeasurementId));
    }

    private DateTime? creationDate;
    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime? CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value, nameof(CreationDate));
    }

    private string colibriUser;
    [ModelProperty(PropertyAlias = "CoUs")]   
    public string ColibriUser
    {
        get => colibriUser;
        set => SetValuePersistent(ref colibriUser, value, nameof(ColibriUser));
    }

    private double? surfaceTemperature;
    [ModelProperty(PropertyAlias = "SuTe")]
    public double? SurfaceTemperature
    {
        // Each read passes the stored value through GetSqlCompatibleValue; a null value stays null
        // and skips the call.
        get => surfaceTemperature?.GetSqlCompatibleValue();
        set => SetValuePersistent(ref surfaceTemperature, value, nameof(SurfaceTemperature));
    }

    private double? unitTemperature;
    [ModelProperty(PropertyAlias = "UnTe")]
    public double? UnitTemperature
    {
        get => unitTemperature?.GetSqlCompatibleValue();
        set => SetValuePersistent(ref unitTemperature, value, nameof(UnitTemperature));
    }

    private double? humidity;
    [ModelProperty(PropertyAlias = "Hu")]
    public double? Humidity
    {
        get => humidity?.GetSqlCompatibleValue();
        set => SetValuePersistent(ref humidity, value, nameof(Humidity));
    }

    private Guid? spectrumOid;
    [ModelProperty(PropertyAlias = "SpOi")]
    [Obsolete]
    public Guid? SpectrumOid
    {
        get => spectrumOid;
        set => SetValuePersistent(ref spectrumOid, value, nameof(SpectrumOid));
    }

    private AbstractSample sample;
    [ReverseNavigationProperty(PropertyAlias = "Sa")]
    public virtual AbstractSample Sample
    {
        get { return sample; }
        set { SetValue(ref sample, value, nameof(Sample)); }
    }

    private MeasurementExt measurementExt;
    [ModelProperty(PropertyAlias = "MeEx")]
    public virtual MeasurementExt MeasurementExt
    {
        get { return measurementExt; }
        set { SetValue(ref measurementExt, value, nameof(MeasurementExt)); }
    }

    private ManualTrackingCollection<OverwhiteSpectrum> spectraOverWhite;
    [ModelProperty(PropertyAlias = "SpOvWh")]
    public virtual ManualTrackingCollection<OverwhiteSpectrum> SpectraOverWhite
    {
        get { return spectraOverWhite ??= new ManualTrackingCollection<OverwhiteSpectrum>(); }
    }

    /// <summary>
    /// Adds to the list and sets the spectrum's back reference, so both sides point at each other.
    /// </summary>
    public void AddOverWhiteSpectrum(OverwhiteSpectrum overwhiteSpectrum)
    {
        SpectraOverWhite.Add(overwhiteSpectrum);
        overwhiteSpectrum.SetMeasurement(this);
    }

    public void AddOverWhiteSpectrum(IReadOnlyCollection<OverwhiteSpectrum> overwhiteSpectra)
    {
        // Rejects a null collection before any spectrum is added.
        Check.ArgumentNullCheck(overwhiteSpectra, nameof(overwhiteSpectra), $"{nameof(AddOverWhiteSpectrum)}");
        foreach (var overwhiteSpectrum in overwhiteSpectra)
        {
            AddOverWhiteSpectrum(overwhiteSpectrum);
        }
    }

    /// <summary>
    /// Keeps the navigation property and SampleOid in step. A null argument throws when Oid is
    /// read, after Sample has already been set to null.
    /// </summary>
    public void SetSample(AbstractSample newAbstractSample)
    {
        Sample = newAbstractSample;
        SampleOid = newAbstractSample.Oid;
    }

    /// <summary>
    /// A null extension is accepted and leaves MeasurementExt null.
    /// </summary>
    public void SetMeasurementExt(MeasurementExt newMeasurementExt)
    {
        MeasurementExt = newMeasurementExt;
        MeasurementExt?.SetMeasurement(this);
    }

    public OverwhiteSpectrum GetSpectrum(int? spectrumSequence = null)
    {
        if (SpectraOverWhite == null || SpectraOverWhite.Count == 0)
        {
            return null;
        }

        // Without a requested sequence, the default comes from the geometry type of the
        // measurement's spectrum condition. If there is no condition, no spectrum is returned.
        if (spectrumSequence == null)
        {
            var commonSpectrumCondition = this.SpectrumCondition();
            if (commonSpectrumCondition == null)
            {
                return null;
            }

            spectrumSequence = commonSpectrumCondition.GetSpecularGeometryType().GetGeometryType().DefaultSequence;
        }

        // With duplicate sequence numbers the first matching spectrum wins; no match yields null.
        return SpectraOverWhite.FirstOrDefault(s => s.Sequence == spectrumSequence);
    }

    /// <param name="spectrumSequence">Spectrum sequence
    /// <see cref="GEOMETRY_TYPE.DefaultSequence" />.</param>
    public OverblackSpectrum GetOverblackSpectrum(int? spectrumSequence = null)
    {
        var spectrum = GetSpectrum(spectrumSequence);
        return spectrum?.OverblackSpectrum;
    }

    public bool HasOverBlackSpectrum()
    {
        // Checks only the spectrum at the default sequence taken from the spectrum condition.
        return GetOverblackSpectrum() != null;
    }

    /// <summary>
    /// Assigns a new Oid and detaches Sample, then renews each spectrum's ids and sets its
    /// MeasurementOid to the new Oid. The new Oid is also passed to the extension. Oid must change
    /// first, or the children would receive the old value. SampleOid is left unchanged.
    /// </summary>
    public virtual void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = SequentialGuidCreator.NewGuid();
        Sample = null;

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        foreach (var overwhiteSpectrum in SpectraOverWhite)
        {
            overwhiteSpectrum.CreateNewGuids(setTrackingStateAdded);
            overwhiteSpectrum.MeasurementOid = Oid;
        }

        MeasurementExt?.CreateNewGuids(Oid, setTrackingStateAdded);
    }

    /// <summary>
    /// Clears the sample reference, then calls the same method on each spectrum and on the
    /// extension.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        Sample = null;
        foreach (var spectrumOverWhite in SpectraOverWhite)
        {
            spectrumOverWhite.UncoupleItemsForExport();
        }

        MeasurementExt?.UncoupleItemsForExport();
    }

    private string colorPreview;
    [Transient(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get
        {
            // A null or empty cached value counts as not computed, so a calculation that yields
            // empty text is repeated on every read. The calculator is created only on a cache
            // miss.
            if (!string.IsNullOrEmpty(colorPreview))
            {
                return colorPreview;
            }

            var colorCoordinateCalculator = ServiceLocator.ObjectFactory.Create<IColorCoordinateCalculator>();
            colorPreview = this.CalculateColorPreview(colorCoordinateCalculator);
            return colorPreview;
        }
    }

    /// <summary>
    /// Looks up sequence 1 directly, without consulting the spectrum condition, and returns null
    /// when that spectrum is missing.
    /// </summary>
    public IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition() => GetSpectrum(spectrumSequence: 1)?.SpectrumCondition;

    public Guid GetOid() => Oid;

    public DateTime? GetCreationDate() => CreationDate;

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public IReadOnlyCollection<IReadonlySpectrum> GetSpectra() => SpectraOverWhite;
}
