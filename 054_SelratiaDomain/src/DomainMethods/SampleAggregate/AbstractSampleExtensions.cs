using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;

using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.DomainMethods.SampleAggregate
{
    /// <summary>
    /// Extension methods for samples: refreshing Lab values and preview, picking the best-matching
    /// measurement for measuring conditions, and building export entries.
    /// </summary>
    public static class AbstractSampleExtensions
    {
        /// <summary>
        /// Calculates the color preview and lab-values of the given sample for the default spectrum geometry
        /// </summary>
        /// <param name="sampleRow"></param>
        public static void CalculateLabAndColorPreview(this Sample sampleRow, IColorCoordinateCalculator colorCoordinateCalculator, IColibriLogger logger)
        {
            if (sampleRow == null)
            {
                return;
            }

            var measurements = sampleRow.Measurements;
            if (measurements != null && measurements.Any())
            {
                // Every measurement is visited, so with several measurements the last one that has
                // a default spectrum decides the stored values.
                foreach (var meas in measurements)
                {
                    OverwhiteSpectrum spec;
                    // A failing preview check is logged and does not stop the Lab update for this
                    // measurement.
                    try
                    {
                        var colorPreview = meas.ColorPreview;
                        if (sampleRow.NeedColorPreviewUpdate(colorPreview))
                        {
                            sampleRow.ColorPreview = colorPreview;
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error("NeedColorPreviewUpdate failed 1144", e);
                    }

                    spec = meas.GetDefaultSpectrum();
                    if (spec != null)
                    {
                        // Each value is written only when unset or off by more than 1e-06, so an
                        // unchanged value is never reassigned.
                        IColorCoordinate colorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(spec);

                        // L
                        if (!sampleRow.L.HasValue ||
                            Math.Abs(sampleRow.L.Value - colorCoordinate.L) > 1e-06)
                        {
                            sampleRow.L = colorCoordinate.L;
                        }

                        // a
                        if (!sampleRow.a.HasValue ||
                            Math.Abs(sampleRow.a.Value - colorCoordinate.a) > 1e-06)
                        {
                            sampleRow.a = colorCoordinate.a;
                        }

                        // b
                        if (!sampleRow.b.HasValue ||
                            Math.Abs(sampleRow.b.Value - colorCoordinate.b) > 1e-06)
                        {
                            sampleRow.b = colorCoordinate.b;
                        }

                        // C
                        if (!sampleRow.C.HasValue ||
                            Math.Abs(sampleRow.C.Value - colorCoordinate.C) > 1e-06)
                        {
                            sampleRow.C = colorCoordinate.C;
                        }

                        // h
                        if (!sampleRow.h.HasValue ||
                            Math.Abs(sampleRow.h.Value - colorCoordinate.h) > 1e-06)
                        {
                            sampleRow.h = colorCoordinate.h;
                        }
                    }
                }
            }
            else
            {
                // if measurements are 0, the properties have to be 0
                sampleRow.L = 0;
                sampleRow.a = 0;
                sampleRow.b = 0;
                sampleRow.C = 0;
                sampleRow.h = 0;
                sampleRow.ColorPreview = "";
            }
        }

        /// <summary>
        /// Recalculates when forced, or when the preview is empty or any of L, a, b, C, h is null
        /// or within 1e-07 of zero.
        /// </summary>
        public static void CalculateLabAndColorPreview(this Sample sampleRow, bool force, IColorCoordinateCalculator colorCoordinateCalculator, IColibriLogger logger)
        {
            if (sampleRow == null)
            {
                return;
            }
            // A genuine value of zero, such as a = 0 on a neutral grey, counts as not set and
            // triggers a recalculation every time.
            var notSet = force
                || string.IsNullOrEmpty(sampleRow.ColorPreview)
                || !sampleRow.L.HasValue || Math.Abs(sampleRow.L.Value) < 1e-07
                || !sampleRow.a.HasValue || Math.Abs(sampleRow.a.Value) < 1e-07
                || !sampleRow.b.HasValue || Math.Abs(sampleRow.b.Value) < 1e-07
                || !sampleRow.C.HasValue || Math.Abs(sampleRow.C.Value) < 1e-07
                || !sampleRow.h.HasValue || Math.Abs(sampleRow.h.Value) < 1e-07;

            if (notSet)
            {
                sampleRow.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);
            }
        }

        /// <summary>
        /// Finds the oid of the most compatible spectrum from the typed enumerable. Has to be a spectrum of a
        /// <see cref="Measurement"/> or <see cref="Slot"/> entity.
        /// </summary>
        /// <typeparam name="T">Has to be a spectrum of a <see cref="Measurement"/> or <see cref="Slot"/>entity.</typeparam>
        /// <param name="measurements"></param>
        /// <param name="slot"></param>
        /// <param name="preferredInstrumentType"></param>
        /// <param name="instrumentTypeService"></param>
        /// <returns>Returns an Oid.Empty if no spectrum is compatible to the slot.</returns>
        public static Guid FindCompatibleSpectrumMeas<T>(this IEnumerable<T> measurements, IReadonlySlot slot, InstrumentType preferredInstrumentType, IInstrumentTypeService instrumentTypeService, ISlotFactory slotFactory)
            where T : class, IReadonlyMeasurement
        {
            // The slot narrows the candidates first; the preferred instrument type then ranks the
            // survivors by warning level.
            var spectralData = measurements.GetCompatibleSpectrumMeasList(slot, instrumentTypeService);
            var preferredSpectralData = slotFactory.CreateSlotForInstrumentType(preferredInstrumentType);
            return FindCompatibleSpectrumMeas(spectralData, preferredSpectralData.SpectrumCondition, instrumentTypeService);
        }

        /// <summary>
        /// Finds the most compatible spectrum of the given <see cref="Sample"/> for the given <see cref="Slot"/>
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="slot"></param>
        /// <param name="preferredSpectrumConditionSlot"></param>
        /// <returns>The most compatible spectrum or <c>null</c> if no spectrum is compatible to the slot.</returns>
        public static Measurement GetCompatibleSpectrumMeas(this AbstractSample sample, IReadonlySlot slot, IReadonlyCommonSpectrumConditionWithOid preferredSpectrumConditionSlot, IInstrumentTypeService instrumentTypeService)
        {
            return sample.GetCompatibleSpectrumMeasEnum(slot, instrumentTypeService).GetCompatibleSpectrumMeas(preferredSpectrumConditionSlot, instrumentTypeService);
        }

        /// <summary>
        /// Materialised to an array because the enumerable is walked twice, once to find the oid
        /// and once to look it up.
        /// </summary>
        private static T GetCompatibleSpectrumMeas<T>(this IEnumerable<T> measurements, IReadonlyCommonSpectrumConditionWithOid preferred, IInstrumentTypeService instrumentTypeService)
            where T : class, IReadonlyMeasurement
        {
            var measurementArray = measurements.ToArray();
            var foundOid = FindCompatibleSpectrumMeas(measurementArray, preferred, instrumentTypeService);

            var measurement = measurementArray.FirstOrDefault(i => i.GetOid() == foundOid);

            return measurement;
        }

        /// <summary>
        /// Finds the compatible oid as defined in the defined guideline and returns the yougest spectrum that is regarded as compatible
        /// </summary>
        /// <typeparam name="T">Has to be a spectrum of a <see cref="Measurement"/> or <see cref="Slot"/>entity.</typeparam>
        /// <param name="measurements"></param>
        /// <param name="preferredSpectrumConditionSlot"></param>
        /// <returns>Returns an Oid.Empty if no spectrum is compatible to the slot.</returns>
        private static Guid FindCompatibleSpectrumMeas<T>(this IEnumerable<T> measurements, IReadonlyCommonSpectrumConditionWithOid preferredSpectrumConditionSlot, IInstrumentTypeService instrumentTypeService)
            where T : class, IReadonlyMeasurement
        {
            // LEVEL_10 is the starting bound, so a measurement whose warning level equals it still
            // joins the candidates and one above it is dropped.
            var lowestWarning = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;

            var oids = new List<T>();

            foreach (var measurement in measurements)
            {
                var spectrumCondition = measurement.SpectrumCondition();
                // A measurement without spectrum condition, or any measurement when no preferred
                // condition is given, is always a candidate regardless of warning level.
                if (preferredSpectrumConditionSlot != null && spectrumCondition != null)
                {
                    var warnLevel = preferredSpectrumConditionSlot.GetSpectrumConditionsWarningLevel(spectrumCondition, instrumentTypeService);
                    if (warnLevel < lowestWarning)
                    {
                        lowestWarning = warnLevel;

                        // A strictly lower warning level discards all earlier candidates, except
                        // those already added for lacking a condition.
                        oids = new List<T> { measurement };
                    }
                    else if (warnLevel == lowestWarning)
                    {
                        oids.Add(measurement);
                    }
                }
                else
                {
                    //No slot or spectrum condition? Then this all has to be seen in a different context...
                    oids.Add(measurement);
                }
            }

            // get the youngest spectrum
            T youngestMeasurement = null;
            foreach (var measurement in oids)
            {
                if (youngestMeasurement != null)
                {
                    var m0 = measurement.GetCreationDate();
                    var m1 = youngestMeasurement.GetCreationDate();
                    // Only a strictly later creation date replaces the current pick, so on equal
                    // dates the first candidate in input order wins.
                    if (!(m0 > m1))
                    {
                        continue;
                    }
                }

                youngestMeasurement = measurement;
            }

            // Guid.Empty signals that no candidate was found, including for empty input.
            var rsv = youngestMeasurement?.GetOid() ?? Guid.Empty;

            return rsv;
        }

        private static IEnumerable<Measurement> GetCompatibleSpectrumMeasEnum(this AbstractSample sample, IReadonlySlot slot, IInstrumentTypeService instrumentTypeService)
        {
            return sample.GetCompatibleSpectrumMeas(slot, instrumentTypeService);
        }

        /// <summary>
        /// Returns all measurements that are compatible with the given slot.
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="slot"></param>
        /// <returns>Returns a list of compatible measurements or an empty list if no measurement can be found</returns>
        private static IList<Measurement> GetCompatibleSpectrumMeas(this AbstractSample sample, IReadonlySlot slot, IInstrumentTypeService instrumentTypeService)
        {
            return sample.Measurements.GetCompatibleSpectrumMeasList(slot, instrumentTypeService);
        }

        /// <summary>
        /// Returns all spectrum measurement that are compatible with the given slot.
        /// </summary>
        /// <param name="measurements"></param>
        /// <param name="slot"></param>
        /// <returns>Returns a list of compatible measurements or an empty list if no measurement can be found</returns>
        public static IList<T> GetCompatibleSpectrumMeasList<T>(this IEnumerable<T> measurements, IReadonlySlot slot, IInstrumentTypeService instrumentTypeService) where T : IReadonlyMeasurement
        {
            var rsv = new List<T>();

            // With a null slot every measurement is returned unfiltered.
            var sampleMeasurements = measurements.ToList();
            if (slot == null)
            {
                return sampleMeasurements;
            }

            foreach (var sampleMeasurement in sampleMeasurements)
            {
                var spectrumCondition = sampleMeasurement.SpectrumCondition();

                if (slot.ContainsCompatible(spectrumCondition, instrumentTypeService))
                {
                    rsv.Add(sampleMeasurement);
                }
            }

            return rsv;
        }

        /// <summary>
        /// Retrieve the earliest created measurement that matches the given spectrumConditions <see cref="IReadonlyCommonSpectrumConditionWithOid"/> on the current <see cref="AbstractSample"/>
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="spectrumConditionFilter"></param>
        /// <param name="selratiaStatus"></param>
        /// <param name="instrumentTypeService"></param>
        /// <returns>The requested measurement or null when no measuremt with a matching <see cref="IReadonlyCommonSpectrumConditionWithOid"/> is found.</returns>
        public static Measurement GetMeasurement(this AbstractSample sample, IReadonlyCommonSpectrumConditionWithOid spectrumConditionFilter, IColibriStatusPoco selratiaStatus, IInstrumentTypeService instrumentTypeService)
        {
            Check.ArgumentNullCheck(spectrumConditionFilter, nameof(spectrumConditionFilter), "GetMeasurement");

            // Ordered by creation date so the earliest compatible measurement wins; measurements
            // without a spectrum condition are skipped.
            return sample.Measurements.OrderBy(m => m.CreationDate).ToList()
                .FirstOrDefault(measurement =>
                {
                    var spectrumCondition = measurement.SpectrumCondition();
                    return spectrumCondition is
                    {
                    } && spectrumConditionFilter.IsCompatibleWarningLevel(spectrumCondition,
                        selratiaStatus, instrumentTypeService);
                });
        }

        /// <summary>
        /// Retrieve the measurement that matches the given spectrumConditions on the current sample.
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="spectrumCondition"></param>
        /// <param name="logger"></param>
        /// <param name="instrumentTypeService"></param>
        /// <returns>The requested measurement or FirstOrDefault when no measurement with a matching <see cref="IReadonlyCommonSpectrumConditionWithOid"/> is found.</returns>
        public static Measurement GetMeasurementOrDefault(this AbstractSample sample, IReadonlyCommonSpectrumConditionWithOid spectrumCondition, IColibriStatusPoco selratiaStatus, IColibriLogger logger, IInstrumentTypeService instrumentTypeService)
        {
            // Falls back in three steps: compatible condition, then any spectrum with the same
            // geometry type, then the first measurement, which is null only when there are none.
            Measurement rsv = sample.GetMeasurement(spectrumCondition, selratiaStatus, instrumentTypeService);

            if (rsv != null)
            {
                return rsv;
            }

            //Probably will not hit, but just in case, exact match on geometry? This is no way exhaustive (we should check measurement geometry and also
            //make sure we do not alrgely ignore geometry type, but let's just use this for now:
            logger.WarnFormat("No exact measurement match on sample {0} for spectrum condition {1}.", sample.Name, spectrumCondition.Oid);
            rsv = sample.Measurements.FirstOrDefault(m => m.SpectraOverWhite.FirstOrDefault(sow => sow.SpectrumCondition?.GetGeometryType() == spectrumCondition.GetSpecularGeometryType().GetGeometryType()) != null);

            if (rsv != null)
            {
                return rsv;
            }

            logger.WarnFormat("No measurement geometry match on sample {0} for geometry {1}. Returning FirstOrDefault...", sample.Name, spectrumCondition.GetSpecularGeometryType().GetGeometryType().Code);

            //Or just the first measurement
            return sample.Measurements.FirstOrDefault();
        }

        /// <summary>
        /// Deletes the Measurement with the specified Spectrum Condition from the current Sample
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="spectrumCondition"></param>
        /// <param name="selratiaStatus"></param>
        /// <param name="instrumentTypeService"></param>
        /// <returns>True if a measurement was deleted otherwise false.</returns>
        public static bool TryDeleteMeasurement(this AbstractSample sample, IReadonlyCommonSpectrumConditionWithOid spectrumCondition, IColibriStatusPoco selratiaStatus, IInstrumentTypeService instrumentTypeService)
        {
            // Deletes only the earliest compatible measurement; other matches remain.
            var measurement = sample.GetMeasurement(spectrumCondition, selratiaStatus, instrumentTypeService);
            if (measurement is null)
            {
                return false;
            }

            sample.Measurements.DeleteItem(measurement);
            return true;
        }

        public static IList<IReadonlyCommonSpectrumConditionWithOid> GetSpectrumConditions(this AbstractSample sample)
        {
            // Guid.Empty means no oid filter, so all distinct conditions are returned.
            return GetSpectrumConditions(sample, Guid.Empty);
        }

        private static IList<IReadonlyCommonSpectrumConditionWithOid> GetSpectrumConditions(this AbstractSample sample, Guid spectrumConditionsOid)
        {
            var rsv = new List<IReadonlyCommonSpectrumConditionWithOid>();

            foreach (var measurement in sample.Measurements)
            {
                var sc = measurement?.SpectrumCondition();
                if (sc != null)
                {
                    if (spectrumConditionsOid == Guid.Empty || spectrumConditionsOid == sc.Oid)
                    {
                        // Keeps each condition once, in the order of first appearance.
                        if (!rsv.Contains(sc))
                        {
                            rsv.Add(sc);
                        }
                    }
                }
            }

            return rsv;
        }

        public static IReadOnlyCollection<IExportAbstractSample> GetExportSamples(this IEnumerable<AbstractSample> abstractSamples, AmountTypeEnum amountTypeEnum)
        {
            var rsv = new List<IExportAbstractSample>();

            foreach (var abstractSample in abstractSamples)
            {
                rsv.AddRange(abstractSample.GetExportSamples(amountTypeEnum));
            }

            return rsv;
        }

        public static IReadOnlyCollection<IExportAbstractSample> GetExportSamples(this AbstractSample abstractSample, AmountTypeEnum amountTypeEnum)
        {
            var rsv = new List<IExportAbstractSample>();

            // A Sample yields itself plus one entry per breakdown; a master standard yields its
            // dependents' entries recursively.
            if (abstractSample is Sample sample)
            {
                rsv.Add(new Domain.ImportExport.Dispensing.ExportSample(sample, amountTypeEnum));
                foreach (var breakdown in sample.Breakdowns)
                {
                    rsv.Add(new Domain.ImportExport.Dispensing.ExportSample(breakdown, amountTypeEnum));
                }
            }

            if (abstractSample is Substrate substrate)
            {
                rsv.Add(new Domain.ImportExport.Dispensing.ExportSubstrate(substrate));
            }

            if (abstractSample is MasterStandard standard)
            {
                foreach (var dependent in standard.Dependents)
                {
                    rsv.AddRange(dependent.GetExportSamples(amountTypeEnum));
                }
            }

            return rsv;
        }
    }
}
