using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels
{
    public class AbstractSampleMeasurementAssignmentViewModel : GenericMeasurementAssignmentViewModel<AbstractSample>
    {
        public AbstractSampleMeasurementAssignmentViewModel(IColibriLogger logger, ILinAl linAl, IColibriStatusPoco selratiaStatusPoco, IColorCoordinateCalculator colorCoordinateCalculator, Framework.DependencyInjection.IObjectFactory objectFactory) : base(logger, linAl, colorCoordinateCalculator, selratiaStatusPoco, objectFactory) { }

        /// <summary>
        /// Every pair gets the same maximal distance, so distance never favours one target over
        /// another here.
        /// </summary>
        protected override double GetDistance(IMeasurementObjectWithModel<AbstractSample> target, IMeasurementObjectWithModel<AbstractSample> sample)
        {
            return double.MaxValue;
        }

        /// <summary>
        ///     Unlike <see cref="GenericMeasurementAssignmentViewModel{T}.AddMeasurement(Framework.Collections.ImprovedObservableCollection{T})">GenericMeasurementAssignmentViewModel's AddMeasurement</see>
        /// an abstract sample measurement received does NOT need feedback with measurement processing. Hence there 
        /// is no feedback pipeline that needs to be run for an abstract sample (therefore there is no need to fully add the behaviour in GenericMeasurementAssignmentViewModel).
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(Framework.Collections.ImprovedObservableCollection<AbstractSample> sampleList, Domain.Constants.SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            // Samples are added and auto-assigned right away; the result always reports the
            // measurement as handled, whatever the assignment outcome.
            AddSamples(sampleList);
            DoAutoAssignment();
            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = true,
                ResponsibleObjectType = this.GetType()
            };
        }
    }
}
