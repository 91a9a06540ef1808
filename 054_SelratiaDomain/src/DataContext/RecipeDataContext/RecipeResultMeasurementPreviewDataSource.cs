/*
 * Exposes a Result's predicted, physical, target and target-substrate samples as previews, and
 * relays its change notifications. Initialize unsubscribes from the old result, stores the new
 * one, subscribes to it, then raises PropertyChanged. A change on the Result is forwarded with its
 * original sender. A change on the predicted sample becomes RecipePredictionChanged. Dispose
 * removes the subscriptions.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace Selratia.Domain.DataContext.RecipeDataContext;

[SuppressMessage("Microsoft.Design", "CA1063")]
public class RecipeResultMeasurementPreviewDataSource : IRecipeResultMeasurementPreviewDataSource
{
    private Result result;

    public void Initialize(Result newResult)
    {
        // Must run before result is replaced, because UnregisterEvents works on the current field.
        // Otherwise the old result would keep raising events into this object.
        UnregisterEvents();

        result = newResult;

        RegisterEvents();

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("result"));
    }

    private void RegisterEvents()
    {
        if (result != null)
        {
            result.PropertyChanged += Result_PropertyChanged;

            // Binds to the PredictedSample held at this moment. A null predicted sample is
            // skipped.
            if (result.PredictedSample != null)
            {
                result.PredictedSample.PropertyChanged += PredictedSample_PropertyChanged;
            }
        }
    }

    private void UnregisterEvents()
    {
        if (result != null)
        {
            result.PropertyChanged -= Result_PropertyChanged;

            if (result.PredictedSample != null)
            {
                result.PredictedSample.PropertyChanged -= PredictedSample_PropertyChanged;
            }
        }
    }

    private void Result_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Passes the Result as sender, not this object, so listeners see the original source.
        PropertyChanged?.Invoke(sender, e);
    }

    private void PredictedSample_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Every predicted-sample change, whatever the property, becomes the same event with
        // argument 0.
        RecipePredictionChanged?.Invoke(new RecipePredictionChangedEventArgs(0));
    }

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    public event RecipePredictionChangedEventHandler    RecipePredictionChanged;
    public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

    public IHasColorPreviewReadonly PredictedPreview() => result?.PredictedSample;
    public IHasColorPreviewReadonly PhysicalPreview()  => result?.PhysicalSample;
    public IHasColorPreviewReadonly TargetPreview()    => result?.TargetSample;

    /// <summary>
    /// Null when there is no result or no target sample.
    /// </summary>
    public IHasColorPreviewReadonly TargetSubstratePreview() => result?.TargetSample?.Substrate;

    #region IDisposable implementation

    public void Dispose()
    {
        UnregisterEvents();
    }

    #endregion
}
