/*
 * Builds the measurement context menu over a set of preview elements and sends a selected item to
 * one of four injected commands. Three quick-action items form the first group and the
 * history-clear item forms a second group. Two item ids come from the commands' own Identifier
 * properties; the other two come from string constants. ExecuteContextMenuCommandsAsync first
 * awaits the loading animation wait. It then compares the id against both identifiers and both
 * constants and runs the matching command with parameters rebuilt from its arguments. Any
 * exception is written to the console and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Time;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;

namespace Selratia.Ui.ContextMenu;

public class MeasurementContextMenuUiService
{
    private readonly QuickColorQualityJobFromDefaultTemplateCommand quickJobCommand;
    private readonly PreQuickColorQualityJobFromTemplateCommand quickJobFromTemplateCommand;
    private readonly QuickStandardCommand quickStandardCommand;
    private readonly ClearMeasurementHistoryCommand clearMeasurementHistoryCommand;

    /// <summary>
    /// Only the quick standard and history-clear items have fixed ids. The two job commands supply
    /// theirs at run time through Identifier.
    /// </summary>
    private const string QuickStandardCommandId = "QuickStandardCommand";
    private const string ClearMeasurementHistoryId = "ClearMeasurementHistoryCommand";

    public MeasurementContextMenuUiService(
        PreQuickColorQualityJobFromTemplateCommand quickJobFromTemplateCommand,
        QuickColorQualityJobFromDefaultTemplateCommand quickJobCommand,
        QuickStandardCommand quickStandardCommand,
        ClearMeasurementHistoryCommand clearMeasurementHistoryCommand)
    {
        this.quickJobFromTemplateCommand = quickJobFromTemplateCommand;
        this.quickJobCommand = quickJobCommand;
        this.quickStandardCommand = quickStandardCommand;
        this.clearMeasurementHistoryCommand = clearMeasurementHistoryCommand;
    }

    /// <summary>
    /// items and mainViewModel go into the three quick-action parameters; measurementsViewModel
    /// goes only into the history-clear parameters. Both job items use FolderType.ColorQuality but
    /// carry different identifiers, and those identifiers tell them apart both in their parameters
    /// and on dispatch.
    /// </summary>
    public MenuBranch InitContextMenu(
        IModalStackProviderAndMainViewModel mainViewModel,
        IReadOnlyCollection<IPreviewElement> items,
        IMeasurementsViewModel measurementsViewModel
    )
    {
        return new MenuBranch( // Root node
            "MeasurementContext", // Root node id
            () => "", // Title getter for root node
            [
                new MenuGroup( // Submenu of menu branch
                    [
                        new ContextMenuItem<ContextMenuCommandParameters>( // Menu item leaf
                            new ContextMenuCommandParameters(
                                items,
                                mainViewModel,
                                FolderType.ColorQuality,
                                quickJobCommand.Identifier),
                            quickJobCommand,
                            quickJobCommand.Identifier
                        ),
                        new ContextMenuItem<OpenPreviewElementsCommandParameters>( // Menu item leaf
                            new OpenPreviewElementsCommandParameters(
                                items,
                                mainViewModel,
                                FolderType.Standard),
                            quickStandardCommand,
                            QuickStandardCommandId
                        ),
                        new ContextMenuItem<ContextMenuCommandParameters>( // Menu item leaf
                            new ContextMenuCommandParameters(
                                items,
                                mainViewModel,
                                FolderType.ColorQuality,
                                quickJobFromTemplateCommand.Identifier),
                            quickJobFromTemplateCommand,
                            quickJobFromTemplateCommand.Identifier
                        ),
                    ]
                ),
                new MenuGroup([
                    new ContextMenuItem<ClearMeasurementHistoryCommandParameters>( // Menu item leaf
                            new ClearMeasurementHistoryCommandParameters(
                                measurementsViewModel
                            ),
                            clearMeasurementHistoryCommand,
                            ClearMeasurementHistoryId
                        )
                    ]
                )
            ]
        );
    }

    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        IReadOnlyCollection<IPreviewElement> items,
        IModalStackProviderAndMainViewModel mainViewModel,
        IMeasurementsViewModel measurementsViewModel,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The wait comes before any id check, so even an unknown id waits first. Any exception
            // the wait raises is logged and rethrown like a command failure.
            await SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);
            // The job identifiers are checked before the constants, so if an Identifier equalled a
            // constant id, the job command would run. A null itemId throws NullReferenceException
            // here. The ! after Identifier has no run-time effect, and the value passed matches
            // the one in the menu leaf.
            if (itemId.Equals(quickJobCommand.Identifier))
            {
                return await quickJobCommand.ExecuteAsync(
                    new ContextMenuCommandParameters(
                        items,
                        mainViewModel,
                        FolderType.ColorQuality,
                        quickJobCommand.Identifier!),
                    cancellationToken).ConfigureAwait(false);
            }

            if (itemId.Equals(quickJobFromTemplateCommand.Identifier))
            {
                return await quickJobFromTemplateCommand.ExecuteAsync(
                    new ContextMenuCommandParameters(
                        items,
                        mainViewModel,
                        FolderType.ColorQuality,
                        quickJobFromTemplateCommand.Identifier!),
                    cancellationToken).ConfigureAwait(false);
            }

            if (itemId.Equals(QuickStandardCommandId))
            {
                // The menu item is built with FolderType.Standard, and this call passes
                // the same FolderType.Standard.
                return await quickStandardCommand.ExecuteAsync(
                    new OpenPreviewElementsCommandParameters(
                        items,
                        mainViewModel,
                        FolderType.Standard),
                    cancellationToken).ConfigureAwait(false);
            }

            if (itemId.Equals(ClearMeasurementHistoryId))
            {
                return await clearMeasurementHistoryCommand.ExecuteAsync(
                    new ClearMeasurementHistoryCommandParameters(measurementsViewModel),
                    cancellationToken).ConfigureAwait(false);
            }

            // An unknown id is thrown inside the try, so it is also written to the console before
            // it leaves the method.
            throw new InvalidOperationException($"Unknown command id '{itemId}'");
        }
        catch (Exception e)
        {
            // The exception is printed and then rethrown with throw;, which keeps the original
            // stack trace. Callers see the same exception, including InvalidOperationException for
            // unknown ids.
            Console.WriteLine(e);
            throw;
        }
    }
}
