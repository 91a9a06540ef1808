/*
 * Wraps one widget view model made by a factory and keeps display state around it: a generated id,
 * a title, and border and maximize flags. Initialize must run after construction. It stores the
 * data context first, then builds the widget, then sets the id and border defaults. If the widget
 * cannot be built, an error-message view model takes its place and the title becomes an error
 * literal, so the host still has a model to show. A change handler keeps Title in step with the
 * inner widget's title, and Dispose disposes the handler manager and, where possible, the inner
 * model.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
namespace Selratia.Ui.ColorQualityEditor.ViewModels;

public class ColorQualitySingleWidgetViewModel : ColibriViewModel, IDisposable
{
    private readonly Domain.Notification.PropertyChangedHandlerManager propertyChangedHandlerManager = new Domain.Notification.PropertyChangedHandlerManager();
    readonly Domain.Interfaces.Services.IColibriLoggerSingleton logger;
    readonly WidgetCreationFactory widgetCreator;
    private bool removeHeader;
    private Domain.DataContext.IColibriDataContext colibriDataContext;
    private string id;
    private bool maximized;
    private string title;
    private ObriLin.Core.RamphastosViewModel widgetViewModel;
    private bool borderEnabled;
    private string borderColor;

    public ColorQualitySingleWidgetViewModel(
        Domain.Interfaces.Services.IColibriLoggerSingleton logger,
	    WidgetCreationFactory widgetCreator
	)
    {
        this.logger = logger;
        this.widgetCreator = widgetCreator;
        WatchPropertyChanges = false;
	}

	public void Initialize(WidgetType newWidgetType, IColibriDataContext newDataContext, IWidgetSettingsModel widgetSettings)
	{
        // Must come before InitializeWidget, which passes the colibriDataContext field to the
        // factory; swapping the two lines would build the widget with a null or stale context.
        ColibriDataContext = newDataContext;
        InitializeWidget(newWidgetType, widgetSettings);
        Id = "id-" + SequentialGuidCreator.NewGuid();
        BorderEnabled = true;
        BorderColor = string.Empty;
    }

    /// <summary>
    /// Removes header from widget.
    /// </summary>
    public bool RemoveHeader
    {
        get => removeHeader;
        set => removeHeader = value;
    }

    [ObriLin.Core.Serialization.RamphastosSerializeSessionOnly]
    public Domain.DataContext.IColibriDataContext ColibriDataContext
    {
        get => colibriDataContext;
        private set => colibriDataContext = value;
    }

    public string Id
    {
        get => id;
        internal set => SetValue(ref id, value);
    }

    public bool Maximized
    {
        get => maximized;
        set => maximized = value;
    }

    public Type WidgetTypeType { get; set; }
    public Type ModelType { get; set; }
    public string Title
	{
		// With no title set, this falls back to the widget type's Name; it yields null if neither
		// exists.
		get => title ?? WidgetTypeType?.Name;
		set => SetValue(ref title, value);
	}

    public ObriLin.Core.RamphastosViewModel WidgetViewModel
    {
        get => widgetViewModel;
        set => SetValue(ref widgetViewModel, value);
    }


    public bool BorderEnabled
    {
        get => borderEnabled;
        set => SetValue(ref borderEnabled, value);
    }

    public string BorderColor
    {
        get => borderColor;
        set => SetValue(ref borderColor, value);
    }

    private void InitializeWidget(WidgetType widgetType, IWidgetSettingsModel widgetSettings)
    {
        try
        {
            // The "as" cast gives null when the factory returns any other type, with no exception;
            // the title then falls back to widgetType.Name below.
            WidgetViewModel = widgetCreator.CreateWidget(widgetType, widgetSettings, colibriDataContext) as ObriLin.Core.RamphastosViewModel;
            WidgetTypeType = widgetType.Type;
            ModelType = widgetType.SettingsModelType;
            Title = WidgetViewModel is IColibriDataContextWidget dataContextWidget ? dataContextWidget.Title : widgetType.Name;
            // Runs when the inner widget raises a change for Title. If the widget does not
            // implement the interface, or its title is null or empty, Title resets to the widget
            // type's name.
            propertyChangedHandlerManager.AddPropertyChangedHandler(WidgetViewModel, nameof(Title), () =>
            {
                if (WidgetViewModel is IColibriDataContextWidget widget && !string.IsNullOrEmpty(widget.Title))
                {
                    Title = widget.Title;
                }
                else
                {
                    Title = widgetType.Name;
                }
            });
        }
        catch (UserFriendlyException ex)
        {
            // Logged only as a warning, and the reason is shown both as a toast and inside the
            // error view model, e.g. "Chart : no data".
            logger.Warn(nameof(InitializeWidget), ex);
            ShowMessage(ex.Reason, LiteralsResx.WARNING, ToastModel.ToastrTypeEnum.Error);
            WidgetViewModel = new Widgets.SimpleErrorMessage.ViewModels.SimpleErrorMessageViewModel()
            {
                ErrorMessage = widgetType.Name + " : " + ex.Reason
            };
            Title = LiteralsResx.ERROR;
        }
        catch (Exception ex)
        {
            // Any other failure gives an error view model with no message text.
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.FILES, nameof(InitializeWidget));
            WidgetViewModel = new Widgets.SimpleErrorMessage.ViewModels.SimpleErrorMessageViewModel();
            Title = LiteralsResx.ERROR;
        }
    }

    public void Dispose()
    {
        // The inner model is disposed only when it implements IDisposable.
        propertyChangedHandlerManager.Dispose();
        (WidgetViewModel as IDisposable)?.Dispose();
    }
}
