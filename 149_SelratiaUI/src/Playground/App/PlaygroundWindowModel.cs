/*
 * Window model for the playground. On initialization it sets the window title and makes a
 * PlaygroundBaseViewModel, created by the object factory, the root view model. Dispose passes
 * disposal to the root view model when it implements IDisposable and otherwise does nothing.
 */
using System;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Playground.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Playground.App
{
    public class PlaygroundWindowModel : RamphastosWindowModel
    {
        private readonly IObjectFactory objectFactory;

        public PlaygroundWindowModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override void Initialize()
        {
            WindowTitle = "Test";
            RootViewModel = CreatePlaygroundBaseViewModel();
        }

        public PlaygroundBaseViewModel CreatePlaygroundBaseViewModel() =>
            objectFactory.Create<PlaygroundBaseViewModel>();

        public override void Dispose()
        {
            (RootViewModel as IDisposable)?.Dispose();
        }
    }
}
