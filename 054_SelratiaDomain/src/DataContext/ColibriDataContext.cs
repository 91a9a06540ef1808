/*
 * Binds widgets to a data context that owns a typed data source and a single current selection.
 * InitContext checks that the source exists and is also of the widget's required source type. Only
 * then does it hand both to the widget through SetContext, and after that it calls Initialize with
 * the settings. Setting SelectedItem to a new value first forwards it to the data source if that
 * implements IHandleSelection, then raises SelectionChanged to subscribers.
 */
using System.ComponentModel;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DataContext;

public abstract class ColibriDataContext<TSelection, TDataSource> : IColibriDataContext<TSelection> 
    where TDataSource : INotifyPropertyChanged, IDisposable
{
    private TSelection? selectedItem = default;
    public abstract TDataSource? DataSource { get; }

    public void InitContext<TWidget, TWidgetDataSource>(TWidget widget,IWidgetSettingsModel widgetSettings)
        where TWidget : class, IColibriDataContextWidget<TSelection, TWidgetDataSource>
        where TWidgetDataSource : class, INotifyPropertyChanged, IDisposable
    {
        if(DataSource == null)
            throw new InvalidOperationException("DataSource was null. DataContext was not or not correctly initialized.");
        
        // Example: a source implementing two interfaces passes for widgets needing either one,
        // while a widget needing a third interface fails here before the widget is touched.
        if(DataSource is not TWidgetDataSource typedDataSource)
            throw new InvalidOperationException($"This type of widget is not supported on the given context of type '{GetType()}'. " +
                                                $"Data-Source type '{DataSource.GetType()}' is not compatible with widget '{widget.GetType()}' because the data-source does not implement " +
                                                $" '{(typeof(TWidgetDataSource))}'");
        
        widget.SetContext(this, typedDataSource);
        widget.Initialize(widgetSettings);
    }
    
    /// <summary>
    /// Overrides that skip base.Dispose leave the data source undisposed.
    /// </summary>
    public virtual void Dispose()
    {
        DataSource?.Dispose();
    }
    
    //IColibriDataContext<TSelection>
    public event ContextSelectionChanged<TSelection>.SelectionChangedEventHandler? SelectionChanged;
    public TSelection? SelectedItem
    {
        get => selectedItem;
        set
        {
            // Assigning null clears the selection; repeating the current value
            // raises no event.
            if(System.Collections.Generic.EqualityComparer<TSelection?>.Default.Equals(value, selectedItem))
                return;
            
            selectedItem = value;
            OnSelectionChanged(selectedItem!);
        }
    }
    
    /// <summary>
    /// The data source hears of the new selection before event subscribers do.
    /// </summary>
    private void OnSelectionChanged(TSelection newSelection)
    {
        (DataSource as IHandleSelection<TSelection>)?.SelectionChanged(newSelection);
        SelectionChanged?.Invoke(new DataContextSelectionChangedEventArgs<TSelection>(this, newSelection));
    }
}
