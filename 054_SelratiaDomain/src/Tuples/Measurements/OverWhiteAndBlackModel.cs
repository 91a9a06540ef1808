/*
 * Models a measurement taken over a white background and optionally a black one, where each side
 * is a single measurement carrying spectra, gloss and temperatures. The concrete
 * single-measurement types differ by geometry. One holds one spectrum and rejects multi-angle and
 * SCI/SCE geometries, while the other holds SCI and SCE spectra and requires SCI/SCE geometry.
 * Extension methods average the temperatures across both sides. Each single measurement gets a new
 * sequential Guid when it is constructed, copies included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Tuples.Measurements
{
    public static class IOverWhiteAndBlackModelExt
    {
        /// <summary>
        /// Averages only the values present, because LINQ Average over nullable doubles skips
        /// nulls: white 20 with no black gives 20, white 20 with black 22 gives 21, and two nulls
        /// give null. Only the black side is null-guarded, so OverWhiteModel must be set.
        /// </summary>
        public static double? GetAverageSurfaceTemperature(this IOverWhiteAndBlackModel model)
        {
            return new[] { model.OverWhiteModel.SurfaceTemperature, model.OverBlackModel?.SurfaceTemperature }.Average();
        }


        public static double? GetAverageAmbientTemperature(this IOverWhiteAndBlackModel model)
        {
            return new[] { model.OverWhiteModel.AmbientTemperature, model.OverBlackModel?.AmbientTemperature }.Average();
        }
    }

    public class OverWhiteAndBlackModel : IOverWhiteAndBlackModel
    {
        public OverWhiteAndBlackModel(ISingleMeasurementModel overWhiteModel, ISingleMeasurementModel overBlackModel)
        {
            // The white side is mandatory; the black side may be null, which
            // HasOverBlackMeasurement reports.
            Check.ArgumentNullCheck(overWhiteModel, nameof(overWhiteModel), ".ctor");

            OverWhiteModel = overWhiteModel;

            OverBlackModel = overBlackModel;
        }

        public ISingleMeasurementModel OverWhiteModel { get; }

        public ISingleMeasurementModel OverBlackModel { get; }

        public bool HasOverBlackMeasurement => this.OverBlackModel != null;
    }

    public abstract class SingleMeasurementModelBase : ISingleMeasurementModel
    {
        public Guid Oid { get; }

        public IFactsCondition FactsCondition { get; }

        public double? Gloss { get; }            // might be null (while getting the spectra it might not be completely ready)
        public double? SurfaceTemperature { get; }

        public double? AmbientTemperature { get; }

        protected SingleMeasurementModelBase(
            IFactsCondition factsCondition,
            double? gloss,
            Temperature surfaceTemperature,
            double? ambientTemperature)
        {
            Check.ArgumentNullCheck(factsCondition, nameof(factsCondition), ".ctor");

            this.FactsCondition = factsCondition;

            // A fresh sequential Guid is created on every construction, so the copy constructors
            // below yield models with new identities rather than the source's Oid.
            this.Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

            this.Gloss = gloss;

            // Converts the Temperature object to its stored numeric form; a null object gives a
            // null temperature.
            this.SurfaceTemperature = surfaceTemperature?.GetValueInDbFormat();

            this.AmbientTemperature = ambientTemperature;
        }

        public abstract double[] GetDefaultSpectrum();

        public abstract List<double[]> GetAllSpectra();
    }

    public class SingleMeasurementOneSpectrumModel : SingleMeasurementModelBase
    {
        /// <summary>
        /// Copy constructor that rebuilds a model from another instance. The stored surface
        /// temperature is wrapped in a new Temperature, together with a callback that reads the
        /// unit from the current user's UI settings and falls back to Temperature.DefaultEnum(). A
        /// null source yields null spectrum and facts condition for the chained constructor.
        /// </summary>
        public SingleMeasurementOneSpectrumModel(SingleMeasurementOneSpectrumModel singleMeasurementOneSpectrumModel, Selratia.Framework.DependencyInjection.IObjectFactory objectFactory)
                                                : this(
                                                    singleMeasurementOneSpectrumModel?.Spectrum,
                                                    singleMeasurementOneSpectrumModel?.Gloss,
                                                    new Temperature(
                                                        singleMeasurementOneSpectrumModel?.SurfaceTemperature,
                                                        () => objectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>()?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum()),
                                                    singleMeasurementOneSpectrumModel?.AmbientTemperature,
                                                    singleMeasurementOneSpectrumModel?.FactsCondition)
        {

        }

        public SingleMeasurementOneSpectrumModel(double[] spectrum, double? gloss, Temperature surfaceTemperature, double? ambientTemperature, IFactsCondition factsCondition) 
            : base(factsCondition, gloss, surfaceTemperature, ambientTemperature)
        {
            var geometry = factsCondition.GeometryType();

            // Accepts only single-spectrum geometries: a really multi-angle or an SCI/SCE geometry
            // throws, and the latter belongs in SingleMeasurementSciSceSpectrumModel.
            if (geometry.IsReallyMultiAngle || geometry.IsSciSce)
            {
                throw new InvalidOperationException($"Geometry '{geometry}' is not compatible here.");
            }

            // The spectrum is checked only after the geometry, so an incompatible geometry throws
            // even when the spectrum is missing.
            Check.ArgumentNullCheck(spectrum, nameof(spectrum), ".ctor");

            Spectrum = spectrum;
        }

        public double[] Spectrum { get; }

        public override double[] GetDefaultSpectrum()
        {
            return Spectrum;
        }

        public override List<double[]> GetAllSpectra()
        {
            // Returns a one-element list, so callers that handle all spectra can treat both model
            // types alike.
            return new List<double[]>{Spectrum};
        }
    }

    public class SingleMeasurementSciSceSpectrumModel : SingleMeasurementModelBase
    {
        /// <summary>
        /// Copy constructor that works like the single-spectrum one, carrying both the SCI and the
        /// SCE spectra across.
        /// </summary>
        public SingleMeasurementSciSceSpectrumModel(SingleMeasurementSciSceSpectrumModel singleMeasurementSciSceSpectrumModel, Selratia.Framework.DependencyInjection.IObjectFactory objectFactory)
                                                  : this(
                                                      singleMeasurementSciSceSpectrumModel?.SciSpectrum,
                                                      singleMeasurementSciSceSpectrumModel?.SceSpectrum,
                                                      singleMeasurementSciSceSpectrumModel?.Gloss,
                                                      new Temperature(
                                                          singleMeasurementSciSceSpectrumModel?.SurfaceTemperature,
                                                          () => objectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>()?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum()),
                                                      singleMeasurementSciSceSpectrumModel?.AmbientTemperature,
                                                      singleMeasurementSciSceSpectrumModel?.FactsCondition)
        {

        }

        public SingleMeasurementSciSceSpectrumModel(double[] sciSpectrum, double[] sceSpectrum, double? gloss, Temperature surfaceTemperature, double? ambientTemperature, IFactsCondition factsCondition) :
            base(factsCondition, gloss, surfaceTemperature, ambientTemperature)
        {
            // Requires SCI/SCE geometry, the reverse of the single-spectrum check; the geometry is
            // read a second time for the message.
            if (!factsCondition.GeometryType().IsSciSce)
            {
                throw new InvalidOperationException($"Geometry '{factsCondition.GeometryType()}' is not compatible here.");
            }

            Check.ArgumentNullCheck(sciSpectrum, nameof(sciSpectrum), ".ctor");
            Check.ArgumentNullCheck(sceSpectrum, nameof(sceSpectrum), ".ctor");
            // Repeats the base constructor's check on the facts condition, which has already been
            // used by this point.
            Check.ArgumentNullCheck(factsCondition, nameof(factsCondition), ".ctor");

            SciSpectrum = sciSpectrum;
            SceSpectrum = sceSpectrum;
        }

        public double[] SciSpectrum { get; }
        
        public double[] SceSpectrum { get; }

        public override double[] GetDefaultSpectrum()
        {
            // SCI is the default spectrum; SCE is returned only through GetAllSpectra, as its
            // second entry.
            return SciSpectrum;
        }

        public override List<double[]> GetAllSpectra()
        {
            return new List<double[]>{SciSpectrum, SceSpectrum};
        }
    }
}
