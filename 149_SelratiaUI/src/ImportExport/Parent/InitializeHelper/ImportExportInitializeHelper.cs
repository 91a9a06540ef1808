/*
 * Builds the list of importers offered on the import-export screen. The constructor creates one
 * command per supported format through the object factory, and GetImportCommands gathers them.
 * GetImporterModels keeps only the enabled commands, wraps each one in an ImportExportModel and
 * sorts the result by display name. AtLeastOneEntryAllowed applies the same enabled check without
 * building any models.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Commands;
using Selratia.Ui.ImportExport.Parent.Models;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ImportExport.Parent.InitializeHelper;

public class ImportExportInitializeHelper : IImportExportInitializeHelper
{
    private readonly IfsxImporterViewModelCommand ifsxImporterViewModelCommand;
    private readonly IfrxImporterViewModelCommand ifrxImporterViewModelCommand;
    private readonly Jb5ImporterViewModelCommand jb5ImporterViewModelCommand;
    private readonly CxfImporterViewModelCommand cxfImporterViewModelCommand;
    private readonly SmnxImporterViewModelCommand smnxImporterViewModelCommand;
    private readonly QtxImporterViewModelCommand qtxImporterViewModelCommand;

    public ImportExportInitializeHelper(IObjectFactory objectFactory)
    {
        ifsxImporterViewModelCommand = objectFactory.Create<IfsxImporterViewModelCommand>();
        ifrxImporterViewModelCommand = objectFactory.Create<IfrxImporterViewModelCommand>();
        jb5ImporterViewModelCommand = objectFactory.Create<Jb5ImporterViewModelCommand>();
        cxfImporterViewModelCommand = objectFactory.Create<CxfImporterViewModelCommand>();
        smnxImporterViewModelCommand = objectFactory.Create<SmnxImporterViewModelCommand>();
        qtxImporterViewModelCommand = objectFactory.Create<QtxImporterViewModelCommand>();
    }

    /// <summary>
    /// Virtual so a subclass can change the set of commands; GetImporterModels and
    /// AtLeastOneEntryAllowed both read from it, so they stay consistent.
    /// </summary>
    protected virtual List<IImportExportCommand<ImportExportViewModel, ColibriViewModel>> GetImportCommands()
    {
        var commands = new List<IImportExportCommand<ImportExportViewModel, ColibriViewModel>>
            { ifsxImporterViewModelCommand, ifrxImporterViewModelCommand, jb5ImporterViewModelCommand, cxfImporterViewModelCommand, smnxImporterViewModelCommand, qtxImporterViewModelCommand };
        return commands;
    }

    public virtual IList<IImportExportModel> GetImporterModels()
    {
        var commands = GetImportCommands();
        var result = CreateList(commands);
        return result;
    }

    private static IList<IImportExportModel> CreateList(
        IEnumerable<IImportExportCommand<ImportExportViewModel, ColibriViewModel>> importExportCommands)
    {
        IList<IImportExportModel> imModels = new List<IImportExportModel>();

        // Disabled commands are skipped, so if none is enabled the returned list is empty.
        foreach (var command in importExportCommands.Where(c => c.IsEnabled))
        {
            imModels.Add(CreateModel(command));
        }

        // Sorting reads each model's DisplayName, which invokes the stored delegate at sort time;
        // the result is a new list, not imModels itself.
        return imModels.OrderBy(i => i.DisplayName).ToList();
    }

    private static ImportExportModel CreateModel(IImportExportCommand<ImportExportViewModel, ColibriViewModel> command)
    {
        // DisplayNameDelegate() is called once here to fetch the delegate; the name itself is
        // produced later, on each DisplayName read.
        return new ImportExportModel
        {
            Id = command.Identifier,
            DisplayNameDelegate = command.DisplayNameDelegate(),
            ImportExportCommand = command
        };
    }

    /// <summary>
    /// Builds a fresh command list on every read and is true when any command is enabled.
    /// </summary>
    public bool AtLeastOneEntryAllowed =>
        GetImportCommands().Any(importExportCommand => importExportCommand.IsEnabled);
}
