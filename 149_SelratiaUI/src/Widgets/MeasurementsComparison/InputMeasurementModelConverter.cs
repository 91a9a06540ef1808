/*
 * Turns parallel, slot-indexed lists of assigned over-white and over-black measurement references
 * into one InputMeasurementModel per slot. Each reference is resolved by Oid among the loaded
 * single measurements. Its spectrum is then converted to LabCh, and when a reference average is
 * given, it is compared with that average. Over-black data adds opacity and contrast only when the
 * same slot also resolved an over-white measurement. While building the rows, the method tracks
 * the row with the largest DeltaE and grades it as an outlier once at least three rows exist. A
 * second method builds the single measurement model for an average, choosing the spectrum type
 * from the geometry of the input measurements.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;

namespace Selratia.Ui.Widgets.MeasurementsComparison;

public class InputMeasurementModelConverter {
    private readonly IColibriLogger logger;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
    private readonly IObjectFactory objectFactory;

    public InputMeasurementModelConverter(IColibriLogger logger, IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator, IObjectFactory objectFactory) {
        this.logger = logger;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.contrastOpacityTransparencyCalculator = contrastOpacityTransparencyCalculator;
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// allOverBlackMeasurements is indexed with the same i as the over-white list when
    /// needsOverBlackMeasurement is set, so it must be at least as long. Rows are numbered by slot,
    /// not by position in the result. If slots 1 and 3 resolve and slot 2 does not, the rows are
    /// numbered 1 and 3.
    /// </summary>
    public IEnumerable<InputMeasurementModel> GetMeasurementAveragingModelsFromAssignedMeasurements(StdIlluminantObserver illuminantObserver, IColorCoordLabCh averageOverWhiteLabCh,
        IReadOnlyList<MeasurementModel> allOverWhiteMeasurements, bool needsOverBlackMeasurement, IReadOnlyList<MeasurementModel> allOverBlackMeasurements,
        IReadOnlyCollection<ISingleMeasurementModel> singleMeasurementModels) {
        var inputMeasurementModels = new List<InputMeasurementModel>();
        InputMeasurementModel outlierCandidate = null;
        // Starting at 0 means only a strictly positive DeltaE can make a row the candidate. When
        // every DeltaE is 0, no row is graded.
        double highestDeltaE = 0;

        for (var i = 0; i < allOverWhiteMeasurements.Count; i++) {
            var hasMeasurements = false;
            var measurementModel = InputMeasurementModel.Create();
            var overWhiteColorCoordLabCh = (IColorCoordLabCh) null;
            double[] overWhiteSpectrum = null;

            measurementModel.Number = i + 1;

            var overWhiteMeasurementMeasurementModel = allOverWhiteMeasurements[i];
            // The property pattern also skips null entries in the list.
            if (overWhiteMeasurementMeasurementModel is {IsUndefined: false}) {
                // An Oid that is not found among singleMeasurementModels leaves the slot without
                // over-white data rather than failing.
                var overWhiteMeasurement = singleMeasurementModels.FirstOrDefault(m => m.Oid == overWhiteMeasurementMeasurementModel.Oid);
                if (overWhiteMeasurement != null) {
                    // The bandpass state comes from each measurement's own conditions, so rows can
                    // be converted under different states.
                    var bandpassCorrectedState = overWhiteMeasurement.FactsCondition.BandpassCorrectedState.ConvertToSpectrometer();

                    hasMeasurements = true;

                    measurementModel.OverWhiteOid = overWhiteMeasurement.Oid;
                    overWhiteColorCoordLabCh = colorCoordinateCalculator.LabChFromSpectrum(overWhiteMeasurement.GetDefaultSpectrum(), illuminantObserver.Illuminant, illuminantObserver.Observer, bandpassCorrectedState);
                    if (averageOverWhiteLabCh != null) {
                        var deltaE = colorDifferenceCalculator.DeltaLabCH(averageOverWhiteLabCh, overWhiteColorCoordLabCh);
                        measurementModel.DeltaE = deltaE.DeltaE;
                        measurementModel.DeltaL = deltaE.DeltaL;
                        measurementModel.DeltaA = deltaE.DeltaA;
                        measurementModel.DeltaB = deltaE.DeltaB;
                        // Each row compared with the average starts as Good. Only the single
                        // candidate can be downgraded afterwards.
                        measurementModel.Outlier = OutlierStatus.Good;

                        // The comparison is strict, so on equal DeltaE values the earlier row
                        // stays the candidate.
                        if (deltaE.DeltaE > highestDeltaE) {
                            highestDeltaE = deltaE.DeltaE;
                            outlierCandidate = measurementModel;
                        }
                    }

                    measurementModel.L = overWhiteColorCoordLabCh.L;
                    measurementModel.A = overWhiteColorCoordLabCh.a;
                    measurementModel.B = overWhiteColorCoordLabCh.b;
                    measurementModel.C = overWhiteColorCoordLabCh.C;
                    measurementModel.H = overWhiteColorCoordLabCh.h;

                    measurementModel.Gloss = overWhiteMeasurement.Gloss;

                    overWhiteSpectrum = overWhiteMeasurement.GetDefaultSpectrum();
                    measurementModel.OverWhiteSpectraData = overWhiteSpectrum;
                }
            }

            // The over-black side is resolved on its own. A slot with only over-black data still
            // produces a row, but that row has no LabCh, deltas, opacity or contrast.
            if (needsOverBlackMeasurement) {
                var overBlackMeasurementMeasurementModel = allOverBlackMeasurements[i];
                if (overBlackMeasurementMeasurementModel is {IsUndefined: false}) {
                    var overBlackMeasurement = singleMeasurementModels.FirstOrDefault(m => m.Oid == overBlackMeasurementMeasurementModel.Oid);
                    if (overBlackMeasurement != null) {
                        var bandpassCorrectedState = overBlackMeasurement.FactsCondition.BandpassCorrectedState.ConvertToSpectrometer();
                        hasMeasurements = true;

                        var overBlackColorCoordLabCh = colorCoordinateCalculator.LabChFromSpectrum(overBlackMeasurement.GetDefaultSpectrum(), illuminantObserver.Illuminant, illuminantObserver.Observer, bandpassCorrectedState);
                        measurementModel.OverBlackOid = overBlackMeasurement.Oid;
                        measurementModel.OverBlackSpectraData = overBlackMeasurement.GetDefaultSpectrum();
                        // Opacity and contrast need the over-white result from the same slot.
                        if (overWhiteColorCoordLabCh != null) {
                            measurementModel.Opacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteSpectrum, overBlackMeasurement.GetDefaultSpectrum());
                        }

                        if (overWhiteColorCoordLabCh != null) {
                            measurementModel.Contrast = contrastOpacityTransparencyCalculator.Contrast(overWhiteColorCoordLabCh, overBlackColorCoordLabCh);
                        }
                    }
                }
            }

            // Slots where neither side resolved are dropped from the result.
            if (hasMeasurements) {
                inputMeasurementModels.Add(measurementModel);
            }
        }

        // Below 0.1 the candidate stays Good, below 1 it becomes Borderline, and otherwise it
        // becomes Bad. For example, a highest DeltaE of 0.5 gives Borderline and 1.0 gives Bad.
        // With fewer than three rows, the candidate keeps Good.
        if (inputMeasurementModels.Count >= 3 && outlierCandidate != null) {
            if (highestDeltaE < 0.1) {
                outlierCandidate.Outlier = OutlierStatus.Good;
            }
            else {
                outlierCandidate.Outlier = highestDeltaE < 1 ? OutlierStatus.Borderline : OutlierStatus.Bad;
            }
        }

        return inputMeasurementModels;
    }

    /// <summary>
    /// A null or empty list, or a null average, is logged and yields null.
    /// </summary>
    public ISingleMeasurementModel GetAveragedSingleMeasurementModelFrom(IReadOnlyCollection<MeasurementModel> measurementModels,
        MeasurementModel averageMeasurementModel) {
        if (measurementModels == null || !measurementModels.Any()) {
            logger.ErrorFormat("measurementModels list null or empty");
            return null;
        }

        if (averageMeasurementModel == null) {
            logger.ErrorFormat("measurementModel is null");
            return null;
        }

        // The geometry is taken from the first model that has a spectrum. First throws
        // InvalidOperationException when no model has one.
        var factsConditionA = measurementModels.Where(m => m.Spectrum != null).Select(m => m.Spectrum.FactsCondition).First();
        var isD8SciSce = factsConditionA.GetSpecularGeometryType() == SpecularGeometryType.D8SciSce;

        // The average's spectrum is cast with as, so a spectrum of the other type reaches the
        // constructor as null.
        return isD8SciSce
            ? new SingleMeasurementSciSceSpectrumModel(averageMeasurementModel.Spectrum as SingleMeasurementSciSceSpectrumModel, objectFactory)
            : new SingleMeasurementOneSpectrumModel(averageMeasurementModel.Spectrum as SingleMeasurementOneSpectrumModel, objectFactory);
    }
}
