using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.Collections;
using Selratia.SpectroServer.Abstraction.Dto;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// Target definition step in the colour-quality flow.
/// </summary>
public interface ITargetDefinitionViewModel
{
    /// <summary>
    ///     Does the targetDefinitionViewModel have a proper state? Or should calling method stay on this viewmodel?
    /// </summary>
    bool IsValid(ColorQuality aColorquality);


    /// <summary>
    ///     Does stuff, which should occur before switching the viewmodel.
    ///     If the targetDefinitionViewModel is not in a valid state, the calling method might decide to abort switching the
    ///     viewmodel.
    /// </summary>
    bool OnExitStep();

    /// <summary>
    ///     Handle new measurements
    /// </summary>
    /// <param name="sampleList"></param>
    /// <param name="spectroPipelineSourceEnum"></param>
    MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum);

    /// <summary>
    /// Handles measurement metadata sent separately from the samples.
    /// </summary>
    MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData);
}
