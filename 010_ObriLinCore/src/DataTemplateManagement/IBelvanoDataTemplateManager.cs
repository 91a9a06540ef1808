/*
 * Declares how view model types are paired with views. The registration overloads accept a view
 * type, a view instance, or a file name with or without an assembly name. GetView and Views read
 * the pairings back.
 */
using System;
using System.Collections.Generic;

namespace ObriLin.Core.DataTemplateManagement
{
    public interface IRamphastosDataTemplateManager {
        void RegisterDataTemplate<TViewModel, TView>() where TViewModel : RamphastosViewModel where TView : RamphastosView;
        void RegisterDataTemplate(Type viewModelType, Type viewType);
        void RegisterDataTemplate<TViewModel>(string assembly, string file) where TViewModel : RamphastosViewModel;
        void RegisterDataTemplate(Type viewModelType, string assembly, string file);
        void RegisterDataTemplate<TViewModel>(string file) where TViewModel : RamphastosViewModel;
        void RegisterDataTemplate(Type viewModelType, string file);
        RamphastosView GetView(Type viewModel);
        IEnumerable<RamphastosView> Views { get; }
        void RegisterDataTemplate(Type viewModelType, RamphastosView view);
    }

    /// <summary>
    /// Callback that receives a template manager, so registrations can run against whichever
    /// manager is passed in.
    /// </summary>
    public delegate void BelvanoDataTemplateSetterDelegate(IRamphastosDataTemplateManager templateManager);
}
