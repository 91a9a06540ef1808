/*
 * Holds one importer entry: its id, the command that runs it, and a display name computed on each
 * read from a settable delegate.
 */
using System;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ImportExport.Parent.Models;

public class ImportExportModel : IImportExportModel
{
    public string Id { get; set; }

    /// <summary>
    /// Null when no delegate has been set.
    /// </summary>
    public string DisplayName => DisplayNameDelegate?.Invoke();

    public Func<string> DisplayNameDelegate { private get; set; }

    public IImportExportCommand<ImportExportViewModel, ColibriViewModel> ImportExportCommand { get; set; }
}
