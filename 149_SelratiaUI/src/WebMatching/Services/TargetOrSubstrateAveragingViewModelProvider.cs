/*
 * Creates averaging view models for target or substrate measurement. Each call gets a new instance
 * from the object factory and initializes it with the caller's over-black flag and limits, the
 * default illuminant and observer from the status object, the injected converter and a wildcard
 * spectrum condition.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;

namespace Selratia.Ui.WebMatching.Services;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Spectrometer.Abstractions.Constants;

public class TargetOrSubstrateAveragingViewModelProvider(
    IColibriStatusPoco colibriStatusPoco,
    IObjectFactory objectFactory,
    ISpectrumConditionFactory spectrumConditionFactory,
    IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter) 
    : ITargetOrSubstrateAveragingViewModelProvider
{
    public TargetOrSubstrateAveragingViewModel CreateAndInitialize(bool needsOverBlackMeasurement, int? minimumNumberOfAverages, int? maximumNumberOfMeasurements)
    {
        var targetOrSubstrateAveragingViewModel= objectFactory.Create<TargetOrSubstrateAveragingViewModel>();
        targetOrSubstrateAveragingViewModel.Initialize(
                needsOverBlackMeasurement,
                true,
                true,
                minimumNumberOfAverages ?? 3,
                maximumNumberOfMeasurements,
                GetStdIlluminantObserver(),
                overWhiteAndBlackModelConverter,
                spectrumConditionFactory.CreateFactsCondition(
                    spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard))
            );

        return targetOrSubstrateAveragingViewModel;
    }
    
    /// <summary>
    /// Reads the status object's defaults on every call, so a changed default illuminant or
    /// observer applies to the next view model created.
    /// </summary>
    private StdIlluminantObserver GetStdIlluminantObserver()
    {
        return StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant, colibriStatusPoco.DefaultStdObserver);
    }
}
