/*
 * Creates and initializes an averaging view model from an over-black flag and optional minimum
 * average and maximum measurement counts.
 */
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;

namespace Selratia.Ui.Interfaces;

public interface ITargetOrSubstrateAveragingViewModelProvider
{
    TargetOrSubstrateAveragingViewModel CreateAndInitialize(
        bool needsOverBlackMeasurement,
        int? minimumNumberOfAverages,
        int? maximumNumberOfMeasurements);
}
