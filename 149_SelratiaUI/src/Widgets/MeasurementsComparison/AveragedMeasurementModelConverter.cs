/*
 * Builds the display model for an averaged measurement from already averaged spectra. The
 * over-white spectrum is converted to LabCh under the given illuminant, observer and bandpass
 * state. Those coordinates, the gloss and the spectrum are copied onto the model. When an
 * over-black spectrum is also supplied, its LabCh is computed the same way and opacity and
 * contrast are added. The overload that takes a target wraps the basic one and also fills the
 * color differences between the average and the target. The over-white LabCh is returned through
 * an out parameter so callers can compare other measurements against the same reference.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;

namespace Selratia.Ui.Widgets.MeasurementsComparison;

public class AveragedMeasurementModelConverter {
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;

    public AveragedMeasurementModelConverter(IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator) {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.contrastOpacityTransparencyCalculator = contrastOpacityTransparencyCalculator;
    }

    /// <summary>
    /// Returns early without any differences when there is no over-white spectrum (the model and
    /// the out value are both null) or no target. Otherwise DeltaE, DeltaL, DeltaA and DeltaB
    /// describe the average against the target.
    /// </summary>
    public AveragedMeasurementModel GetAverageMeasurementModelsFrom(StdIlluminantObserver illuminantObserver, double[] overWhiteSpectrum, double? gloss, double[] overBlackSpectrum, out IColorCoordLabCh averageOverWhiteLabCh, IColorCoordLabCh targetOverWhiteLabCh, BandpassCorrectedState bandpassCorrectedState) {
        var averagedMeasurementModel = GetAverageMeasurementModelsFrom(illuminantObserver, overWhiteSpectrum, gloss, overBlackSpectrum, bandpassCorrectedState, out averageOverWhiteLabCh);
        if (averagedMeasurementModel == null || targetOverWhiteLabCh == null) {
            return averagedMeasurementModel;
        }
        // The average is passed first and the target second, the same order in which
        // InputMeasurementModelConverter passes the average before each single measurement.
        var deltaELabCHResult = colorDifferenceCalculator.DeltaLabCH(averageOverWhiteLabCh, targetOverWhiteLabCh);
        averagedMeasurementModel.DeltaE = deltaELabCHResult.DeltaE;
        averagedMeasurementModel.DeltaL = deltaELabCHResult.DeltaL;
        averagedMeasurementModel.DeltaA = deltaELabCHResult.DeltaA;
        averagedMeasurementModel.DeltaB = deltaELabCHResult.DeltaB;
        return averagedMeasurementModel;
    }

    /// <summary>
    /// A null over-white spectrum yields a null model and a null out value. Otherwise the model
    /// always gets its name, LabCh values, gloss and over-white data, and the over-black part is
    /// optional.
    /// </summary>
    public AveragedMeasurementModel GetAverageMeasurementModelsFrom(StdIlluminantObserver illuminantObserver, double[] overWhiteSpectrum, double? gloss, double[] overBlackSpectrum, BandpassCorrectedState bandpassCorrectedState, out IColorCoordLabCh averageOverWhiteLabCh) {
        if (overWhiteSpectrum == null) {
            averageOverWhiteLabCh = null;
            return null;
        }

        var averagedMeasurementModel = new AveragedMeasurementModel();
        // illuminantObserver is dereferenced here without a check, so it must not be null once an
        // over-white spectrum is given.
        averageOverWhiteLabCh = colorCoordinateCalculator.LabChFromSpectrum(overWhiteSpectrum, illuminantObserver.Illuminant, illuminantObserver.Observer, bandpassCorrectedState);

        averagedMeasurementModel.Name = LiteralsResx.AVERAGE;
        averagedMeasurementModel.L = averageOverWhiteLabCh.L;
        averagedMeasurementModel.A = averageOverWhiteLabCh.a;
        averagedMeasurementModel.B = averageOverWhiteLabCh.b;
        averagedMeasurementModel.C = averageOverWhiteLabCh.C;
        averagedMeasurementModel.H = averageOverWhiteLabCh.h;

        // Gloss is passed through unchanged and may be null.
        averagedMeasurementModel.Gloss = gloss;

        averagedMeasurementModel.OverWhiteSpectraData = overWhiteSpectrum;

        // Without an over-black spectrum, OverBlackSpectraData, Opacity and Contrast keep their
        // default values.
        if (overBlackSpectrum == null) {
            return averagedMeasurementModel;
        }

        averagedMeasurementModel.OverBlackSpectraData = overBlackSpectrum;
        var averageOverBlackLabCh = colorCoordinateCalculator.LabChFromSpectrum(overBlackSpectrum, illuminantObserver.Illuminant, illuminantObserver.Observer, bandpassCorrectedState);

        // Opacity is computed from the two raw spectra, while contrast uses the LabCh values of
        // both. Both LabCh values come from the same illuminant, observer and bandpass state.
        averagedMeasurementModel.Opacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteSpectrum, overBlackSpectrum);
        averagedMeasurementModel.Contrast = contrastOpacityTransparencyCalculator.Contrast(averageOverWhiteLabCh, averageOverBlackLabCh);

        return averagedMeasurementModel;
    }
}
