/*
 * Builds and deep-copies Measurement entities. Copy rebuilds a measurement field by field and
 * hands nested parts to other factories: over-white spectra go to IOverwhiteSpectrumFactory, and
 * the extension goes to IMeasurementExtFactory. Both Copy and the field-wise Create first get a
 * blank entity from the base Create, then run it through SetInternal, so both paths set the same
 * fields in the same order. The user state is read only when a copied surface temperature needs
 * its display unit.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Factories.SampleAggregate;

public class NewMeasurementFactory : EntityFactoryBase<Measurement>, INewMeasurementFactory
{
    private readonly IOverwhiteSpectrumFactory overwhiteSpectrumFactory;
    private readonly IMeasurementExtFactory measurementExtFactory;
    private readonly IUserState userState;

    public NewMeasurementFactory(IOverwhiteSpectrumFactory overwhiteSpectrumFactory, IMeasurementExtFactory measurementExtFactory, IUserState userState)
    {
        this.overwhiteSpectrumFactory = overwhiteSpectrumFactory;
        this.measurementExtFactory = measurementExtFactory;
        this.userState = userState;
    }

    /// <summary>
    /// Copies each measurement in enumeration order into a new list, so an empty input gives an
    /// empty list. A null input is rejected by the argument check before the loop starts.
    /// </summary>
    public List<Measurement> Copy(IReadOnlyCollection<Measurement> measurements)
    {
        Check.ArgumentNullCheck(measurements, nameof(measurements), nameof(Copy));

        var newMeasurements = new List<Measurement>();
        foreach(Measurement measurement in measurements)
        {
            newMeasurements.Add(Copy(measurement));
        }

        return newMeasurements;
    }

    public Measurement Copy(Measurement measurement)
    {
        Check.ArgumentNullCheck(measurement, nameof(measurement), nameof(Copy));
        Measurement newMeasurement = Create();

        // The source's spectra are copied by the over-white factory, which also copies each
        // attached over-black spectrum, so the new measurement shares no spectrum instances with
        // the source.
        newMeasurement.AddOverWhiteSpectrum(overwhiteSpectrumFactory.Copy(measurement.SpectraOverWhite));
        // The stored surface value is wrapped in a Temperature so that SetInternal can turn it
        // back into its database form. The unit delegate falls back to Temperature.DefaultEnum()
        // when userState or its UiSettings is null. The extension is copied only when present, and
        // otherwise null is passed on.
        SetInternal(newMeasurement, measurement.Text, measurement.CreationDate, measurement.ColibriUser, new Temperature(measurement.SurfaceTemperature, () => userState?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum()), measurement.UnitTemperature, measurement.Humidity, measurement.MeasurementExt == null ? null : measurementExtFactory.Copy(measurement.MeasurementExt));
        return newMeasurement;
    }

    public Measurement Create(IReadOnlyCollection<OverwhiteSpectrum> overwhiteSpectra, string text, DateTime? creationDate, string selratiaUser, Temperature surfaceTemperature, double? unitTemperature, double? humidity, MeasurementExt measurementExt)
    {
        Measurement measurement = Create();
        measurement.AddOverWhiteSpectrum(overwhiteSpectra);
        SetInternal(measurement, text, creationDate, selratiaUser, surfaceTemperature, unitTemperature, humidity, measurementExt);
        return measurement;
    }

    /// <summary>
    /// Shared by both creation paths. surfaceTemperature must not be null, because
    /// GetValueInDbFormat is called on it unconditionally.
    /// </summary>
    private static void SetInternal(Measurement measurementToBeSet, string text, DateTime? creationDate, string selratiaUser, Temperature surfaceTemperature, double? unitTemperature, double? humidity, MeasurementExt measurementExt)
    {
        measurementToBeSet.Text = text;
        measurementToBeSet.CreationDate = creationDate;
        measurementToBeSet.ColibriUser = selratiaUser;
        double surfaceTemperatureInDbFormat = surfaceTemperature.GetValueInDbFormat();
        // A NaN database value is stored as null, so an unknown temperature is never persisted as
        // NaN.
        measurementToBeSet.SurfaceTemperature = double.IsNaN(surfaceTemperatureInDbFormat) ? null : surfaceTemperatureInDbFormat;
        measurementToBeSet.UnitTemperature = unitTemperature;
        measurementToBeSet.Humidity = humidity;
        measurementToBeSet.SetMeasurementExt(measurementExt);
    }
}
