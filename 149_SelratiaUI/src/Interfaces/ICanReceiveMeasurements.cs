/*
 * Measurement intake: one method takes a sample collection with its pipeline source, the other
 * takes measurement metadata, and each returns a MeasurementReceivedHandler.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.Collections;
using Selratia.SpectroServer.Abstraction.Dto;

namespace Selratia.Ui.Interfaces
{
    public interface ICanReceiveMeasurements
    {
        MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum);
        MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData);
    }
}
