/*
 * Exposes a nullable averaging view model, and a method that creates and initializes one from an
 * over-black flag and optional minimum and maximum measurement counts.
 */
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;

namespace Selratia.Ui.Interfaces;

public interface IHasTargetOrSubstrateAveragingViewModel
{
    TargetOrSubstrateAveragingViewModel? TargetOrSubstrateAveragingViewModel { get; }
    void CreateAndInitializeTargetOrSubstrateAveragingViewModel(bool needsOverBlackMeasurement, int? minimumNumberOfMeasurements, int? maximumNumberOfMeasurements);
}
