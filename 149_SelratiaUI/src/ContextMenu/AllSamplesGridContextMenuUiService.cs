/*
 * Builds the right-click menu for a grid of job measurements and runs whichever entry the user
 * picks. InitContextMenu decides which commands to offer from the selection size, the job type and
 * the first selected measurement's classification. It wraps each command in a ContextMenuItem
 * together with its parameters and a string id. ExecuteContextMenuCommandsAsync later receives one
 * of those ids, waits for the loading animation, rebuilds the matching parameters from its own
 * arguments and runs that command. The id constants are what tie the two methods together, so any
 * entry added to the menu also needs a matching branch in the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;
using Selratia.Domain.Commands;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Time;
using Selratia.Ui.Commands;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;

namespace Selratia.Ui.ContextMenu;

public class AllSamplesGridContextMenuUiService
{
    /// <summary>
    /// Used only to record failures raised while dispatching a menu command, just before they are
    /// rethrown.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;

    #region JobMeasurementCxF3ExportSelectedCommand

    /// <summary>
    /// Each id constant below is used twice: as the ItemId of the menu entry and as the key matched
    /// in ExecuteContextMenuCommandsAsync. The ids must stay distinct, because the dispatcher takes
    /// the first branch that matches.
    /// </summary>
    private const string JobMeasurementCxF3ExportSelectedCommandId = "jobMeasurementCxF3ExportSelectedCommand";

    private readonly JobMeasurementCxF3ExportSelectedCommand jobMeasurementCxF3ExportSelectedCommand;

    #endregion

    #region JobMeasurementCxF3ExportAllCommand

    private const string JobMeasurementCxF3ExportAllCommandId = "jobMeasurementCxF3ExportAllCommand";

    private readonly JobMeasurementsCxF3ExportAllCommand jobMeasurementCxF3ExportAllCommand;

    #endregion

    #region RenameSelectedJobMeasurements

    private const string RenameSelectedJobMeasurementsId = "renameSelectedJobMeasurements";

    private readonly RenameSamplesCommand renameSamplesCommand;
    #endregion

    #region RenameAllJobMeasurements
    
    private const string RenameAllJobMeasurementsId = "renameAllJobMeasurements";

    private readonly RenameAllSamplesCommand renameAllSamplesCommand;
    #endregion

    #region SaveAveragedSampleCommand

    private const string SaveAveragedSampleCommandId = "averageSelectedJobMeasurements";

    private readonly SaveAveragedSampleCommand saveAveragedSampleCommand;

    #endregion

    #region SaveSampleCommand

    private const string SaveSampleId = "saveSample";

    private readonly SaveMeasurementCommand saveMeasurementCommand;

    #endregion

    #region SwapStandardCommand

    private const string SwapStandardId = "swapStandard";

    private readonly SwapStandardCommand swapStandardCommand;

    #endregion

    /// <summary>
    /// No null checks happen here. A null command only fails when InitContextMenu passes it to
    /// ContextMenuItem, whose constructor throws ArgumentNullException, and only for entries that
    /// are actually added.
    /// </summary>
    public AllSamplesGridContextMenuUiService(IColibriLoggerSingleton logger,
        JobMeasurementsCxF3ExportAllCommand jobMeasurementCxF3ExportAllCommand,
        JobMeasurementCxF3ExportSelectedCommand jobMeasurementCxF3ExportSelectedCommand,
        RenameSamplesCommand renameSamplesCommand,
        RenameAllSamplesCommand renameAllSamplesCommand,
        SwapStandardCommand swapStandardCommand,
        SaveAveragedSampleCommand saveAveragedSampleCommand,
        SaveMeasurementCommand saveMeasurementCommand)
    {
        this.logger = logger;
        this.jobMeasurementCxF3ExportAllCommand = jobMeasurementCxF3ExportAllCommand;
        this.jobMeasurementCxF3ExportSelectedCommand = jobMeasurementCxF3ExportSelectedCommand;
        this.renameSamplesCommand = renameSamplesCommand;
        this.renameAllSamplesCommand = renameAllSamplesCommand;
        this.swapStandardCommand = swapStandardCommand;
        this.saveAveragedSampleCommand = saveAveragedSampleCommand;
        this.saveMeasurementCommand = saveMeasurementCommand;
    }

    /// <summary>
    /// Returns a branch with a single group whose entries are added in a fixed order. Averaging and
    /// saving are added for any selection size. An added entry can still be hidden or greyed out,
    /// because ContextMenuItem consults the command's IsEnabled and CanExecute.
    /// </summary>
    public MenuBranch InitContextMenu(IModalStackProviderAndMainViewModel mainViewModel,
        IList<JobMeasurement> selectedJobMeasurements,
        IList<JobMeasurement> allJobMeasurements,
        IHasSamplesAndTargetContextsBase context)
    {
        // A null list, or one with zero or one item, counts as a single selection. Example: three
        // selected rows give true, so export-all is offered and export-selected, rename-selected
        // and swap-standard are left out. One selected row gives export-selected and
        // rename-selected instead, plus swap-standard when its guard allows it.
        var multipleSelected = selectedJobMeasurements != null && selectedJobMeasurements.Count > 1;

        // Define context menu items
        List<MenuNode> colorQualityListMenuItems = [];

        #region Measurement Context Items

        // Export all
        if (multipleSelected)
        {
            // Although this entry is offered only for a multi-row selection, it exports every
            // measurement in the grid, not just the selected ones.
            colorQualityListMenuItems.Add(new ContextMenuItem<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>(new JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters(mainViewModel, allJobMeasurements), jobMeasurementCxF3ExportAllCommand, JobMeasurementCxF3ExportAllCommandId));
        }

        // Rename All JobMeasurements
        if (context?.JobType != Constants.JobType.Industrial)
        {
            // Offered for every job type except Industrial. A null context makes the comparison
            // see null, which is not Industrial, so the entry is still added. It renames by Oid
            // across all measurements and shares its Parameters type with rename-selected.
            colorQualityListMenuItems.Add(new ContextMenuItem<RenameSamplesCommand.Parameters>(new RenameSamplesCommand.Parameters(mainViewModel, allJobMeasurements.Select(s => s.Oid).ToList(), context), renameAllSamplesCommand, RenameAllJobMeasurementsId));
        }

        // Individual processing
        if (!multipleSelected) // Only for individual measurement
        {
            // Export selected
            colorQualityListMenuItems.Add(new ContextMenuItem<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>(new JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters(mainViewModel, selectedJobMeasurements), jobMeasurementCxF3ExportSelectedCommand, JobMeasurementCxF3ExportSelectedCommandId));

            // Rename Selected JobMeasurements
            colorQualityListMenuItems.Add(new ContextMenuItem<RenameSamplesCommand.Parameters>(new RenameSamplesCommand.Parameters(mainViewModel, selectedJobMeasurements.Select(s => s.Oid).ToList(), context), renameSamplesCommand, RenameSelectedJobMeasurementsId));
        }

        // Averaged sample
        colorQualityListMenuItems.Add(new ContextMenuItem<SaveAveragedSampleCommand.Parameters>(new SaveAveragedSampleCommand.Parameters(mainViewModel, selectedJobMeasurements), saveAveragedSampleCommand, SaveAveragedSampleCommandId));

        // Save Measurement
        colorQualityListMenuItems.Add(new ContextMenuItem<SaveMeasurementCommand.SaveSampleCommandParameters>(new SaveMeasurementCommand.SaveSampleCommandParameters(mainViewModel as ColibriViewModel, selectedJobMeasurements), saveMeasurementCommand, SaveSampleId));

        // Individual Measurement with Standard as Target processing
        if (!multipleSelected)
        {
            // Not allowed to swap a Standard with itself
            if (selectedJobMeasurements?.FirstOrDefault()?.ClassificationType != Constants.MeasurementClassificationType.Target)
            {
                // The guard reads the first selected measurement, and anything not classified as
                // Target may be swapped in. The colour quality is taken from the current view
                // model only when that view model is a ColorQualityMainViewModel; otherwise null
                // is passed on.
                colorQualityListMenuItems.Add(new ContextMenuItem<SwapStandardCommand.Parameters>(new SwapStandardCommand.Parameters(mainViewModel, selectedJobMeasurements.FirstOrDefault(), (mainViewModel.CurrentViewModel as ColorQualityMainViewModel)?.ColorQuality), swapStandardCommand, SwapStandardId));
            }
        }

        #endregion

        // Create final context menu
        var contextMenu = new MenuBranch("AllSamples",
            () => "",
            [
                new MenuGroup(new List<MenuNode>(colorQualityListMenuItems))
            ]);

        return contextMenu;
    }

    /// <summary>
    /// Parameters are built afresh from these arguments rather than taken from the menu item.
    /// Callers must therefore pass the same selection and view model the menu was built with, or
    /// the command acts on different data than the menu checked.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId,
        IModalStackProviderAndMainViewModel mainViewModel,
        IList<JobMeasurement> selectedJobMeasurements,
        IList<JobMeasurement> allJobMeasurements,
        IHasSamplesAndTargetContextsBase context,
        CancellationToken cancellationToken = default)
    {
        // Every failure, including an unknown or null id, is logged and then rethrown with its
        // original stack by the bare throw.
        try
        {
            // The pause happens before any id is checked, so even an unknown id incurs it. The
            // token goes to this wait as well as to the command.
            await SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);
            // string.Equals is an ordinal, case-sensitive match. A null itemId throws
            // NullReferenceException here, which the catch logs and rethrows.
            if (itemId.Equals(JobMeasurementCxF3ExportSelectedCommandId))
            {
                var result = await jobMeasurementCxF3ExportSelectedCommand.ExecuteAsync(new JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters(mainViewModel, selectedJobMeasurements), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(JobMeasurementCxF3ExportAllCommandId))
            {
                var result = await jobMeasurementCxF3ExportAllCommand.ExecuteAsync(new JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters(mainViewModel, allJobMeasurements), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(RenameSelectedJobMeasurementsId))
            {
                var result = await renameSamplesCommand.ExecuteAsync(new RenameSamplesCommand.Parameters(mainViewModel, selectedJobMeasurements.Select(s => s.Oid).ToList(), context), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(RenameAllJobMeasurementsId))
            {
                var result = await renameAllSamplesCommand.ExecuteAsync(new RenameSamplesCommand.Parameters(mainViewModel, allJobMeasurements.Select(s => s.Oid).ToList(), context), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(SaveAveragedSampleCommandId))
            {
                var result = await saveAveragedSampleCommand.ExecuteAsync(new SaveAveragedSampleCommand.Parameters(mainViewModel, selectedJobMeasurements), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(SaveSampleId))
            {
                var result = await saveMeasurementCommand.ExecuteAsync(new SaveMeasurementCommand.SaveSampleCommandParameters(mainViewModel as ColibriViewModel, selectedJobMeasurements), cancellationToken).ConfigureAwait(false);
                return result;
            }

            if (itemId.Equals(SwapStandardId))
            {
                // Like the menu entry, this uses only the first selected measurement, and an empty
                // list passes FirstOrDefault's default. The Target check made in InitContextMenu
                // is not repeated here.
                var result = await swapStandardCommand.ExecuteAsync(new SwapStandardCommand.Parameters(mainViewModel, selectedJobMeasurements.FirstOrDefault(), (mainViewModel.CurrentViewModel as ColorQualityMainViewModel)?.ColorQuality), cancellationToken).ConfigureAwait(false);
                return result;
            }

            // Reached only when no constant matches. The exception passes through the catch below,
            // so it is logged before it reaches the caller.
            throw new InvalidOperationException($"Unknown command id '{itemId}'");
        }
        catch (Exception ex)
        {
            logger.Error("all samples context menu grid error:", ex);
            throw;
        }
    }
}
