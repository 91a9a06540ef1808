/*
 * Serves recipe previews by forwarding each request to the object given to Initialize. Every
 * preview returns null while no object is set. Initialize raises PropertyChanged. The prediction
 * and sequence events are declared here but are not raised by this class.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace Selratia.Domain.DataContext.RecipeDataContext;

[SuppressMessage("Microsoft.Design", "CA1063")]
public class GenericRecipeResultMeasurementPreviewDataSource : IRecipeResultMeasurementPreviewDataSource,
    IDataSource
{
    private IHasRecipeResultMeasurementPreviews data;

    public void Initialize(IHasRecipeResultMeasurementPreviews newData)
    {
        data = newData;

        // The name sent is the field name "data", so listeners that filter by property name must
        // match that string.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("data"));
    }


    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    public event RecipePredictionChangedEventHandler     RecipePredictionChanged;
    public event SelectedJobSequenceChangedEventHandler  SelectedSequenceChanged;
    /// <summary>
    /// The null-conditional call yields null when Initialize has not run or received null.
    /// </summary>
    public       IHasColorPreviewReadonly                PredictedPreview()           => data?.PredictedPreview();
    public       IHasColorPreviewReadonly                PhysicalPreview()            => data?.PhysicalPreview();
    public       IHasColorPreviewReadonly                TargetPreview()              => data?.TargetPreview();
    public       IHasColorPreviewReadonly                TargetSubstratePreview()     => data?.TargetSubstratePreview();

    #region IDisposable implementation

    /// <summary>
    /// Holds no subscriptions, so there is nothing to release.
    /// </summary>
    public void Dispose()
    {

    }

    #endregion

}
