/*
 * Computes the distance used to match job measurements, as the sum of colour differences over
 * their paired spectra. The constructor passes its shared services to the base class and keeps the
 * difference calculator. GetDistance converts each target and sample spectrum to LabCh and adds up
 * the DeltaE of each pair.
 */
using System;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Biz;
using HtmlAgilityPack;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Computation;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels
{
    public class JobMeasurementMeasurementAssignmentViewModel : GenericMeasurementAssignmentViewModel<JobMeasurement>
    {
        /// <summary>
        /// Used in GetDistance to turn each pair of LabCh values into a DeltaE.
        /// </summary>
        private readonly IColorDifferenceCalculator colorDifferenceCalculator;

        public JobMeasurementMeasurementAssignmentViewModel(
            IColibriLogger logger,
            IColibriStatusPoco selratiaStatusPoco,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColorDifferenceCalculator colorDifferenceCalculator,
            ILinAl linAl,
            IObjectFactory objectFactory
        ) : base(logger, linAl, colorCoordinateCalculator, selratiaStatusPoco, objectFactory)
        {
            this.colorDifferenceCalculator = colorDifferenceCalculator;
        }

        protected override double GetDistance(
            IMeasurementObjectWithModel<JobMeasurement> target,
            IMeasurementObjectWithModel<JobMeasurement> sample
        )
        {
            var illPos = ColibriStatusPoco.DefaultStdIlluminant;
            var obs = ColibriStatusPoco.DefaultStdObserver;

            // Spectra are paired by index, so their order in the target and the sample must match.
            var targetSpectra = target.GetModel().GetDataAs<AbstractJobMeasurementData>().GetSpectra();
            int nt = targetSpectra.Count;
            var sampleSpectra = sample.GetModel().GetDataAs<AbstractJobMeasurementData>().GetSpectra();
            int ns = sampleSpectra.Count;

            // Different spectrum counts give the largest possible distance instead of a partial
            // sum.
            if (nt != ns)
            {
                return double.MaxValue; // distance impossible
            }

            // Convert the stored bandpass correction state into the spectrometer vocabulary
            var bandpassState = target.GetModel().GetDataAs<AbstractJobMeasurementData>()
                .BandpassCorrectedState
                .ConvertToSpectrometer();

            // Running total of DeltaE values; for example, two pairs with DeltaE 1.2 and 0.8 give
            // 2.0.
            double distance = 0;

            // Compare each pair of corresponding spectra
            for (int i = 0; i < nt; i++)
            {
                // Calculate colorimetric values from spectra
                var labCh = ColorCoordinateCalculator.LabChFromSpectrum(targetSpectra[i], illPos, obs, bandpassState);
                // The sample is converted with the target's bandpass state as well, so both sides
                // use the same conversion settings.
                var refLabCh = ColorCoordinateCalculator.LabChFromSpectrum(sampleSpectra[i], illPos, obs, bandpassState);

                // Calculate DeltaE difference
                var res = colorDifferenceCalculator.DeltaLabCH(labCh, refLabCh);

                distance += res.DeltaE;
            }

            // If both sides have no spectra, the loop does not run and the distance is 0.
            return distance;
        }
    }
}
