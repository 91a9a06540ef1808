/*
 * Describes one import/export option: an id, a display name, and a command that takes an
 * ImportExportViewModel and yields a ColibriViewModel.
 */
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ImportExport.Parent.Models
{
    public interface IImportExportModel
    {
        string Id { get; }
        string DisplayName { get; }
        IImportExportCommand<ImportExportViewModel, ColibriViewModel> ImportExportCommand { get; }
    }
}
