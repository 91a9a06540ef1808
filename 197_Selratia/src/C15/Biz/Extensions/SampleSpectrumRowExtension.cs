/*
 * Extension methods that read nullable columns of a typed spectrum row. Temperature columns become
 * Temperature values whose display unit comes from user settings, and humidity becomes a nullable
 * double. A null column yields Temperature.NaN or null instead of a value.
 */
using Selratia.Domain.Interfaces.Biz.AppState;

namespace C15.Biz.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Biz.Datasets;

public static class SampleSpectrumRowExtension
{
    public static Temperature GetSurfaceTemperature(this Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow sampleDs)
    {
        if (!sampleDs.IsSurfaceTemperatureNull())
        {
            // The unit is passed as a lambda, so the service lookup runs only when Temperature
            // invokes it. A missing user state or UiSettings falls back to
            // Temperature.DefaultEnum().
            return new Temperature(sampleDs.SurfaceTemperature,
                () => ServiceLocator.ObjectFactory.Create<IUserState>()?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum());
        }

        return Temperature.NaN;
    }

    public static Temperature GetUnitTemperature(this Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow sampleDs)
    {
        if (!sampleDs.IsUnitTemperatureNull())
        {
            return new Temperature(sampleDs.UnitTemperature,
                () => ServiceLocator.ObjectFactory.Create<IUserState>()?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum());
        }

        return Temperature.NaN;
    }
    /// <summary>
    /// Checking IsHumidityNull first avoids reading a DBNull column through the typed property and
    /// turns it into null instead.
    /// </summary>
    public static double? GetHumidity(this SampleDS.Sample_SpectrumRow sampleDs)
    {
        if (!sampleDs.IsHumidityNull())
        {
            return sampleDs.Humidity;
        }
        return null;
    }
}
