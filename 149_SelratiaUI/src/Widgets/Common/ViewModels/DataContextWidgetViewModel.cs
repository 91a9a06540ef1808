namespace Selratia.Ui.Widgets.Common.ViewModels;

using System.ComponentModel;
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Ui;

/// <summary>
/// A tolerant and sharable ViewModel abstract base class for view models that need to propagate changes in detail data 
/// displayed in 'DetailsPaneViewModel'
/// </summary>
public abstract class DataContextWidgetViewModel<TSelection, TWidgetDataSource> : WidgetViewModel, IColibriDataContextWidget<TSelection, TWidgetDataSource>
        where TWidgetDataSource : INotifyPropertyChanged
{
    /// <summary>
    /// Stays null until SetContext is called, so derived classes must not read Context or
    /// DataSource earlier.
    /// </summary>
    private IColibriDataContext<TSelection> context;

    protected DataContextWidgetViewModel()
    {
    }

    /// <summary>
    /// Read-only to derived classes; only SetContext can change it.
    /// </summary>
    protected IColibriDataContext<TSelection> Context => this.context;

    protected TWidgetDataSource DataSource { get; private set; }

    /// <inheritdoc/>
    public void SetContext<TDataSource>(IColibriDataContext<TSelection> colibriDataContext, TDataSource datasource) where TDataSource : TWidgetDataSource
    {
        // Both values are replaced on every call, so a later call rebinds the widget to a new
        // selection and source.
        this.DataSource = datasource;
        this.context = colibriDataContext;
    }

    /// <inheritdoc/>
    public abstract void Dispose();

    /// <inheritdoc/>
    public abstract void Initialize(Selratia.Domain.Interfaces.Ui.Widgets.Settings.IWidgetSettingsModel widgetSettings);

    /// <inheritdoc/>
    public abstract Selratia.Domain.Interfaces.Ui.Widgets.Settings.IWidgetSettingsModel GetSettings();

    /// <inheritdoc/>
    public abstract string Title { get; }
}
