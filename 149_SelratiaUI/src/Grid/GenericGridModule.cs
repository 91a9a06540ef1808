using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using ObriLin.Core;
using System;

namespace Selratia.Ui.Grid
{
    /// <summary>
    /// Represents a <c>GenericGridModule</c> used to configure dependency injections. It initializes the necessary
    /// components to manage a <c>GenericGridViewModel</c> with a specified generic type.
    /// </summary>
    public class GenericGridModule<T> : RamphastosModule
        where T : NotifyingObject, IEntity<Guid>
    {
        /// <summary>
        /// Imports the shared grid module first, then maps the generic grid view model for T onto
        /// the common grid view.
        /// </summary>
        protected override void Configure()
        {
            Import(new GridModule());
            // Each closed type T needs its own module instance, because the registration is per
            // generic view model type.
            DataTemplateManager.RegisterDataTemplate<ViewModels.GenericGridViewModel<T>, Views.GridView>();
        }
    }
}
