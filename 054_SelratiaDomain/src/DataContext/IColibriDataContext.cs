using System;
using System.ComponentModel;
using Selratia.Domain.DataContext.DataSource;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Permissions;

namespace Selratia.Domain.DataContext
{
    /// <summary>
    /// Data context bound to a selection type; widgets that share the context see the same selected
    /// item.
    /// </summary>
    public interface IColibriDataContext<TSelection> : IColibriDataContext
    {
        /// <summary>
        /// The currently selected Element (Folder, ColorQuality, Condition, Widget, etc.)
        /// </summary>
        TSelection SelectedItem { get; set; }

        /// <summary>
        /// EventHandler that fires when the selection of the current data context changes.
        /// </summary>
        event ContextSelectionChanged<TSelection>.SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Initializes the client specific data context.
        /// </summary>
        /// <typeparam name="TWidget">the widget which holds this data context</typeparam>
        /// <typeparam name="TWidgetDataSource">The chart data source which belong to this data context AND TWidget</typeparam>
        /// <param name="widget">the widget. Data contexts can be shared among multiple widgets so this may vary even if the same data context is present</param>
        void InitContext<TWidget, TWidgetDataSource>(TWidget widget, IWidgetSettingsModel widgetSettings)
            where TWidget : class, IColibriDataContextWidget<TSelection, TWidgetDataSource>
            where TWidgetDataSource : class, INotifyPropertyChanged, IDisposable;
    }
}
