/*
 * Builds a widget through the injected object factory, then passes it with the data context and
 * settings to the initializer stored on its WidgetType. The generic overload first finds that
 * WidgetType from the requested type.
 */
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using System;

namespace Selratia.Domain.DataContext
{
    public class WidgetCreationFactory
    {
        private readonly IObjectFactory factory;

        public WidgetCreationFactory(IObjectFactory factory)
        {
            this.factory = factory;
        }

        public TWidget CreateWidget<TWidget>(IWidgetSettingsModel widgetSettings, IColibriDataContext dataContext) where TWidget : class, IColibriDataContextWidget
        {
            // The lookup matches the exact type, so TWidget must be the registered widget
            // interface itself and not a class that implements it.
            var widgetType = WidgetType.GetByType(typeof(TWidget));

            if (widgetType == null)
            {
                throw new ArgumentException($"Type {typeof(TWidget)} is not registered in static {nameof(WidgetType)} class");
            }

            // InitContext has already thrown for any instance that is not a TWidget, null
            // included, so this cast returns the created widget.
            return CreateWidget(widgetType, widgetSettings, dataContext) as TWidget;
        }

        public object CreateWidget(WidgetType widgetType, IWidgetSettingsModel widgetSettings, IColibriDataContext dataContext)
        {
            if (widgetType == null)
            {
                throw new ArgumentNullException(nameof(widgetType));
            }

            var widgetInstance = factory.Create(widgetType.Type);

            // This runs after construction, so a data context of the wrong type throws
            // ArgumentException only after factory.Create has built the instance, and that
            // instance is not returned.
            widgetType.InitContext(dataContext, widgetInstance, widgetSettings);

            return widgetInstance;
        }
    }
}
