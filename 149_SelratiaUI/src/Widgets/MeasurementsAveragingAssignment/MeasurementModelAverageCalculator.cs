/*
 * Averages a set of measurement models into one new single-measurement model.
 * GetAveragedSpectrumFrom takes the facts condition from the first model that has a spectrum, and
 * uses its geometry to choose between the two-spectrum (Sci/Sce) shape and the one-spectrum shape.
 * In both shapes it averages the spectra through the injected statistical functions and averages
 * gloss over the models that have a gloss value. Surface and ambient temperatures are averaged
 * through the private ComputeAverage helper. Undefined models are left out of every average, but
 * the facts condition can still come from one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.DependencyInjection;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment
{
    public class MeasurementModelAverageCalculator
    {
        private readonly IStatisticalFunctions statisticalFunctions;
        /// <summary>
        /// Used only to create the user state that supplies the unit for the averaged surface
        /// temperature.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public MeasurementModelAverageCalculator(IStatisticalFunctions statisticalFunctions, IObjectFactory objectFactory)
        {
            this.statisticalFunctions = statisticalFunctions;
            this.objectFactory = objectFactory;
        }

        #region java doc
        /// <summary>
        /// Computes the average of a nullable double value selected from spectrum measurements.
        /// </summary>
        /// <param name="getDataToAverage">
        /// A function that extracts the nullable double value to be averaged from a measurement model.
        /// </param>
        /// <param name="measurementModels">
        /// The collection of measurement models that contain the spectrum measurements to be processed.
        /// </param>
        /// <returns>
        /// The arithmetic mean of the specified property values. Null values from the selector function are ignored during calculation.
        /// </returns>
        #endregion
        private double? ComputeAverage<T>(Func<T, double?> getDataToAverage,
            IReadOnlyCollection<MeasurementModel> measurementModels)
        {
            // Undefined models are dropped first. OfType then keeps only spectra of type T, which
            // also removes null spectra. LINQ's nullable Average skips null selector values and
            // returns null when no values remain. Models of the other spectrum type, or models
            // without the value, therefore never pull the mean toward zero. Example: 20, null and
            // 24 average to 22.
            return measurementModels
                .Where(m => !m.IsUndefined)
                .Select(m => m.Spectrum)
                .OfType<T>()
                .Average(getDataToAverage);
        }

        #region java doc
        /// <summary>
        /// Calculates an averaged spectrum model from a collection of measurement models.
        /// </summary>
        /// <param name="measurementModels">An enumerable collection of measurement models to be averaged.</param>
        /// <returns>A single measurement model containing the averaged spectrum data, or <see langword="null"/> if the input collection is null, empty, or contains only undefined measurements.</returns>
        #endregion
        public ISingleMeasurementModel GetAveragedSpectrumFrom(IReadOnlyCollection<MeasurementModel> measurementModels)
        {
            // A null, empty, all-undefined or all-without-spectrum input yields null instead of a
            // model, so callers must handle a null result.
            if (measurementModels == null || !measurementModels.Any() ||
                measurementModels.All(i => i.IsUndefined) || measurementModels.All(i => i.Spectrum == null))
                return null;

            // The guard above guarantees that at least one spectrum exists, so First cannot throw.
            // Only the spectrum is checked here, so the model this comes from may be an undefined
            // one.
            var factsCondition = measurementModels.First(i => i.Spectrum != null).Spectrum.FactsCondition;

            // The geometry decides which concrete model is built. Spectra of the other model type
            // are not rejected; the casts below filter them out.
            if (factsCondition.GeometryType().IsSciSce)
            {
                // The as-cast gives null both for null spectra and for spectra that are not
                // Sci/Sce models, and the Where drops those, so only real Sci spectra reach the
                // mean.
                var sciSpectraToAverage = measurementModels.Where(m => !m.IsUndefined)
                    .Select(m => m.Spectrum).Select(s => (s as SingleMeasurementSciSceSpectrumModel)?.SciSpectrum)
                    .Where(s => s is not null).ToArray();
                var arithmeticMeanSciSpectrum = statisticalFunctions.SpectraArithmeticMean(sciSpectraToAverage);
                var sceSpectraToAverage = measurementModels.Where(m => !m.IsUndefined)
                    .Select(m => m.Spectrum).Select(s => (s as SingleMeasurementSciSceSpectrumModel)?.SceSpectrum)
                    .Where(s => s is not null).ToArray();
                var arithmeticMeanSceSpectrum = statisticalFunctions.SpectraArithmeticMean(sceSpectraToAverage);
                // A missing gloss is mapped to NaN and then filtered out, along with any gloss
                // that is already NaN. Example: gloss values 40, none and 60 give [40, 60] and a
                // mean of 50. With no gloss at all, the result stays null and no empty array is
                // averaged.
                var nestedArithmeticMean = measurementModels.Where(m => !m.IsUndefined)
                    .Select(m => m.Spectrum).Select(s => (s as SingleMeasurementSciSceSpectrumModel)?.Gloss ?? double.NaN)
                    .Where(s => !double.IsNaN(s)).ToArray();
                double? arithmeticMeanNestedGloss = nestedArithmeticMean.Length != 0
                    ? statisticalFunctions.ArithmeticMean(nestedArithmeticMean)
                    : null;

                // The unit is passed as a delegate. It resolves to the user state's UI temperature
                // unit, or to Temperature.DefaultEnum() when the state, its settings or its unit
                // is null.
                var surfaceTemperature = new Temperature(
                    ComputeAverage<SingleMeasurementSciSceSpectrumModel>(
                        m => m.SurfaceTemperature,
                        measurementModels),
                    () => objectFactory
                              .Create<IUserState>()
                              ?.UiSettings
                              ?.TemperatureUnit ??
                          Temperature.DefaultEnum());

                // Ambient temperature stays a plain nullable double and is null when no defined
                // model carries one.
                var ambientTemperature = ComputeAverage<SingleMeasurementSciSceSpectrumModel>(
                    m => m.AmbientTemperature,
                    measurementModels);

                return new SingleMeasurementSciSceSpectrumModel(arithmeticMeanSciSpectrum, arithmeticMeanSceSpectrum,
                    arithmeticMeanNestedGloss, surfaceTemperature, ambientTemperature, factsCondition);
            }
            else
            {
                // Same averaging as the Sci/Sce branch, applied to the single spectrum of
                // SingleMeasurementOneSpectrumModel instances.
                var overWhiteSpectraToAverage = measurementModels.Where(m => !m.IsUndefined)
                    .Select(m => m.Spectrum).Select(s => (s as SingleMeasurementOneSpectrumModel)?.Spectrum)
                    .Where(s => s is not null).ToArray();
                var arithmeticMeanOverWhiteSpectrum = statisticalFunctions.SpectraArithmeticMean(overWhiteSpectraToAverage);

                var nestedArithmeticMean = measurementModels.Where(m => !m.IsUndefined)
                    .Select(m => m.Spectrum).Select(s => (s as SingleMeasurementOneSpectrumModel)?.Gloss ?? double.NaN)
                    .Where(s => !double.IsNaN(s)).ToArray();
                double? arithmeticMeanNestedGloss = nestedArithmeticMean.Length != 0
                    ? statisticalFunctions.ArithmeticMean(nestedArithmeticMean)
                    : null;

                var surfaceTemperature = new Temperature(
                    ComputeAverage<SingleMeasurementOneSpectrumModel>(
                        m => m?.SurfaceTemperature,
                        measurementModels),
                    () => objectFactory
                              .Create<IUserState>()
                              ?.UiSettings
                              ?.TemperatureUnit ??
                          Temperature.DefaultEnum());

                var ambientTemperature = ComputeAverage<SingleMeasurementOneSpectrumModel>(
                    m => m?.AmbientTemperature,
                    measurementModels);

                return new SingleMeasurementOneSpectrumModel(arithmeticMeanOverWhiteSpectrum, arithmeticMeanNestedGloss,
                    surfaceTemperature, ambientTemperature,
                    factsCondition);
            }
        }
    }
}
