/*
 * View model for the disclaimer text, exposing through TypeofView the view type that displays it.
 */
using System;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.Views;
using ObriLin.Core;

namespace Selratia.Ui.Login.ViewModels
{
    public class DisclaimerTextViewModel : RamphastosViewModel, IDisclaimerTextViewModel
    {
        public DisclaimerTextViewModel()
        {
        }

        public Type TypeofView => typeof(DisclaimerTextView);
    }
}
