/*
 * Window model for the thickness definition editor. On Initialize it sets the localized title and
 * builds the root view model through the object factory. It blocks until that view model's
 * asynchronous initialization finishes.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;
using ObriLin.Core;
using System;

namespace Selratia.Ui.ThicknessDefinitionEditor.App
{
    public class ThicknessDefinitionEditorWindowModel : RamphastosWindowModel
    {
        private readonly IObjectFactory objectFactory;

        public ThicknessDefinitionEditorWindowModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override void Initialize()
        {
            WindowTitle = LiteralsResx.ThicknessDefinitionEditor;
            RootViewModel = CreateThicknessDefinitionEditorBaseViewModel();
        }

        public ThicknessDefinitionEditorBaseViewModel CreateThicknessDefinitionEditorBaseViewModel()
        {
            ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel = objectFactory.Create<ThicknessDefinitionEditorBaseViewModel>();
            // InitAsync runs on the thread pool and Wait blocks until it completes, so the
            // returned view model is fully initialized. A failure surfaces as an
            // AggregateException thrown from Wait.
            System.Threading.Tasks.Task.Run(() => thicknessDefinitionEditorBaseViewModel.InitAsync()).Wait();
            return thicknessDefinitionEditorBaseViewModel;
        }

        /// <summary>
        /// Disposes the root view model only when it implements IDisposable.
        /// </summary>
        public override void Dispose()
        {
            (RootViewModel as IDisposable)?.Dispose();
        }
    }
}
