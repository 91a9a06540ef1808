/*
 * Internal extension for syncing a view model and setting the message-box view model.
 */
using System;

namespace ObriLin.Core
{
    internal interface IRamphastosControllerInternal : IRamphastosController, IDisposable, IHasWindowModel
    {
        void SyncViewModel(RamphastosViewModel viewModel);
        void SetMessageBoxViewModel(RamphastosViewModel viewModel);
    }
}
