/*
 * Describes one conversion option: an id, a display name, and a command that takes a
 * ConversionViewModel and yields a ColibriViewModel.
 */
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ConversionTools.Parent.Models
{
    public interface IConversionUiModel
    {
        string Id { get; }
        string DisplayName { get; }
        IConversionCommand<ConversionViewModel, ColibriViewModel> ConversionCommand { get; }
    }
}
