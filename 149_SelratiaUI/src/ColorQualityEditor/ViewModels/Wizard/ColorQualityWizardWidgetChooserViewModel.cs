/*
 * Hosts one widget that the user switches among an authorized list of widget types, keyed by each
 * type's Oid. Initialize stores the data context and allowed list that every later widget creation
 * relies on, so it must run first. Changing SelectedWidgetTypeOid reuses a cached view model for
 * that type or asks the widget factory for a new one, which is then cached. A type that is not
 * allowed, or whose creation fails, shows an error message view model instead. Dispose releases
 * every cached widget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Microsoft.Extensions.Configuration;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Localization.Abstractions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.Widgets.SimpleErrorMessage.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardWidgetChooserViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Holds one created widget per type Oid, so switching back to a type returns the same instance
    /// with its state. Error fallbacks are never stored here, so a failed type is tried again on
    /// the next selection.
    /// </summary>
    private readonly IDictionary<Guid, RamphastosViewModel> widgetViewModelCache = new Dictionary<Guid, RamphastosViewModel>();
    private readonly IColibriLoggerSingleton logger;
    private readonly WidgetCreationFactory widgetCreator;
    private IColibriDataContext colibriDataContext;
    private ImprovedObservableCollection<WidgetType> widgetChooserTypes;
    private Guid selectedWidgetTypeOid;
    private bool borderEnabled;
    private string borderColor;
    private RamphastosViewModel selectedWidget;
    private string id;

    public ColorQualityWizardWidgetChooserViewModel(IColibriLoggerSingleton logger, WidgetCreationFactory widgetCreator) {
        this.WatchPropertyChanges = true;
        this.logger = logger;
        this.widgetCreator = widgetCreator;
    }

    public void Initialize(IEnumerable<WidgetType> authorizedWidgetTypes, WidgetType widgetType,
      IColibriDataContext newDataContext, IWidgetSettingsModel widgetSettings) {
        this.colibriDataContext = newDataContext;
        this.WidgetChooserTypes = new ImprovedObservableCollection<WidgetType>(authorizedWidgetTypes);
        // The widget is built with the given settings before the Oid is set. Setting the Oid then
        // finds the widget in the cache instead of building a second one without settings.
        this.InitializeSelectedWidget(widgetType, widgetSettings);
        this.SelectedWidgetTypeOid = widgetType.Oid;
        this.BorderEnabled = true;
        this.BorderColor = string.Empty;
        // Each call creates a new sequential Guid, so the Id is "id-" followed by that Guid.
        this.Id = "id-" + SequentialGuidCreator.NewGuid();
    }

    public ImprovedObservableCollection<WidgetType> WidgetChooserTypes {
        get => this.widgetChooserTypes;
        private set => this.SetValue(ref this.widgetChooserTypes, value);
    }

    public Guid SelectedWidgetTypeOid {
        get => this.selectedWidgetTypeOid;
        set {
            this.SetValue(ref this.selectedWidgetTypeOid, value);

            // The value is stored before the lookup, so the selection changes even when the widget
            // cannot be built.
            if (this.widgetViewModelCache.TryGetValue(this.selectedWidgetTypeOid, out var item)) {
                this.SelectedWidget = item;

                return;
            }

            // On a cache miss the widget is built with null settings, so a type first reached by
            // switching starts from the factory defaults.
            var widgetType = WidgetType.GetByOid(this.selectedWidgetTypeOid);
            this.InitializeSelectedWidget(widgetType, null);
        }
    }

    public bool BorderEnabled {
        get => this.borderEnabled;
        set => this.SetValue(ref this.borderEnabled, value);
    }

    public string BorderColor {
        get => this.borderColor;
        set => this.SetValue(ref this.borderColor, value);
    }

    public RamphastosViewModel SelectedWidget {
        get => this.selectedWidget;
        private set => this.SetValue(ref this.selectedWidget, value);
    }

    public string Id {
        get => this.id;
        internal set => this.SetValue(ref this.id, value);
    }

    public bool Maximized { get; set; }

    private void InitializeSelectedWidget(WidgetType widgetType, IWidgetSettingsModel widgetSettings) {
        try {
            // A null type, such as an Oid that GetByOid does not find, or a type outside the
            // authorized list, is logged and replaced by an empty error message view model.
            if (widgetType == null || !this.WidgetChooserTypes.Contains(widgetType)) {
                this.logger.ErrorFormat("WidgetChooserTypes (allowed widget list) does not contains widgetType {0}", widgetType?.Name);
                this.SelectedWidget = new SimpleErrorMessageViewModel();

                return;
            }

            this.SelectedWidget = this.widgetCreator.CreateWidget(widgetType, widgetSettings, this.colibriDataContext) as RamphastosViewModel;
            // The Oid must not already be in the cache. Callers reach this point only after a
            // cache miss, or from Initialize.
            this.widgetViewModelCache.Add(widgetType.Oid, this.SelectedWidget);
        }
        catch (UserFriendlyException exception) {
            this.logger.Warn("InitializeWidget", exception);
            this.ShowMessage(exception.Reason, LiteralsResx.WARNING, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning);
            // widgetType is not null here, because the null case returns before the factory is
            // called. The error view shows the type name followed by the exception reason.
            this.SelectedWidget = new SimpleErrorMessageViewModel { ErrorMessage = widgetType.Name + " : " + exception.Reason };
        }
        catch (Exception exception) {
            this.ShowErrorAndLogDetails(this.logger, exception, ColibriModuleEnum.ColorQuality,
              nameof(this.InitializeSelectedWidget));
            this.SelectedWidget = new SimpleErrorMessageViewModel();
        }
    }

    public void Dispose() {
        // Only cached widgets that implement IDisposable are disposed. The cache is then emptied,
        // so a later selection builds fresh widgets.
        foreach (var wwidgetViewModel in this.widgetViewModelCache.Values.OfType<IDisposable>()) {
            wwidgetViewModel.Dispose();
        }

        this.widgetViewModelCache.Clear();
    }
}
