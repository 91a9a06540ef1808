/*
 * Pairs the simple error message view model with its view and builds a window around it. The
 * module registers the data template mapping. On Initialize, the window model asks the object
 * factory for a new view model and makes it the window's root content.
 */
using ObriLin.Core;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.SimpleErrorMessage.ViewModels;
using Selratia.Ui.Widgets.SimpleErrorMessage.Views;

namespace Selratia.Ui.Widgets.SimpleErrorMessage.App
{
    public class SimpleErrorMessageModule : RamphastosModule
    {
        protected override void Configure()
        {
            DataTemplateManager.RegisterDataTemplate<SimpleErrorMessageViewModel, SimpleErrorMessageView>();
        }
    }

    public class SimpleErrorMessageWindowModel : RamphastosWindowModel
    {
        private readonly IObjectFactory objectFactory;

        public SimpleErrorMessageWindowModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override void Initialize()
        {
            // ErrorMessage is not set here, so the view model starts with a null message until a
            // caller assigns one.
            var simpleErrorMessageViewModel = objectFactory.Create<SimpleErrorMessageViewModel>();
            RootViewModel = simpleErrorMessageViewModel;
            WindowTitle = "EmptyChart";
        }
    }
}
