using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // baseinterface for TrendChart DataSources
    public interface  IHasColorimetryData : IHasJobConditions, IHasJobSubstrate,
        INotifyPropertyChanged,
        System.IDisposable,
        IHasRecipePredictionChangedEvent,
        IHasSelectedJobSequenceChangedEvent,
        IHasRecipeCorrectionDeltaAttributeType
    {
        /// <summary>
        /// Sample, target and predicted measurement for the current selection; the Last members
        /// refer to the latest ones.
        /// </summary>
        JobMeasurement SampleMeasurement { get; }

        JobMeasurement TargetMeasurement { get; }

        JobMeasurement PredictedMeasurement { get; }

        JobMeasurement LastSampleMeasurement { get; }

        JobMeasurement LastPredictedMeasurement { get; }

        /// <summary>
        /// Last measurements recipe which is PHYSICAL
        /// It means it belongs to a sequence, which is note a recipe prediction
        /// </summary>
        JobMeasurementRecipe LastPhysicalJobMeasurementRecipe { get; }

        /// <summary>
        /// Returns the colorant set that has been used to measure the last measurement recipe.
        /// This is always the colorant set that was defined by the last phyical job measurement recipe!
        /// </summary>
        ColorantSet ColorantSetForLastMeasurementRecipe { get; }
    }

}
