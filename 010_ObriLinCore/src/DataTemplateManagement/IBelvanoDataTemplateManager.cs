using System;
using System.Collections.Generic;

namespace ObriLin.Core.DataTemplateManagement
{
    public interface IBelvanoDataTemplateManager {
        /// <summary>
        /// Both type arguments are constrained to the framework base types. The Type-based
        /// overloads below carry no such compile-time check.
        /// </summary>
        void RegisterDataTemplate<TViewModel, TView>() where TViewModel : BelvanoViewModel where TView : BelvanoView;
        void RegisterDataTemplate(Type viewModelType, Type viewType);
        /// <summary>
        /// Registers the view for a view model by an assembly name and a file, instead of by a view
        /// type.
        /// </summary>
        void RegisterDataTemplate<TViewModel>(string assembly, string file) where TViewModel : BelvanoViewModel;
        void RegisterDataTemplate(Type viewModelType, string assembly, string file);
        void RegisterDataTemplate<TViewModel>(string file) where TViewModel : BelvanoViewModel;
        void RegisterDataTemplate(Type viewModelType, string file);
        /// <summary>
        /// Takes the view model's Type and returns the view registered for it.
        /// </summary>
        BelvanoView GetView(Type viewModel);
        IEnumerable<BelvanoView> Views { get; }
        void RegisterDataTemplate(Type viewModelType, BelvanoView view);
    }

    /// <summary>
    /// Callback that receives the manager so registrations can be grouped in one place.
    /// </summary>
    public delegate void BelvanoDataTemplateSetterDelegate(IBelvanoDataTemplateManager templateManager);
}
