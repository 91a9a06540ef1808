/*
 * Declares a titled widget whose settings can be initialized and read back, and a generic variant
 * that also receives a data context and a data source.
 */
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using System;

namespace Selratia.Domain.Interfaces.Ui;

public interface IColibriDataContextWidget
{
  void Initialize(IWidgetSettingsModel widgetSettings);
  IWidgetSettingsModel GetSettings();
  string Title { get; }
}

/// <summary>
/// TWidgetDataSource is contravariant, and SetContext accepts any data source type derived from it.
/// </summary>
public interface IColibriDataContextWidget<TSelection, in TWidgetDataSource> : IColibriDataContextWidget, IDisposable
{
  void SetContext<TDataSource>(IColibriDataContext<TSelection> colibriDataContext, TDataSource datasource)
    where TDataSource : TWidgetDataSource;
}
