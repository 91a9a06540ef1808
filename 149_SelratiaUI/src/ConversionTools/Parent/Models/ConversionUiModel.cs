/*
 * Holds one entry of the conversion tool list: an id, a display name read through a delegate on
 * every access, and the command that builds the tool's view model.
 */
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using System;

namespace Selratia.Ui.ConversionTools.Parent.Models;

public class ConversionUiModel : IConversionUiModel
{
    public string Id { get; set; }
    public string DisplayName => DisplayNameDelegate?.Invoke();
    public Func<string> DisplayNameDelegate { private get; set; }

    public IConversionCommand<ConversionViewModel, ColibriViewModel> ConversionCommand { get; set; }
}
