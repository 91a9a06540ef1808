/*
 * Synchronous command that takes a path string and acts on it according to what exists on disk: an
 * existing file is revealed in the file browser, an existing folder is opened with the default
 * program, and anything else yields a failed result carrying a localized message.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class OpenFilePathCommand : BaseCommandSyncWithBaseResult<string>, IOpenFilePathCommand
{
    private readonly IFileManager fileManager;

    public OpenFilePathCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        // The file manager comes from the static ServiceLocator.ObjectFactory; the injected
        // objectFactory is passed only to the base constructor.
        this.fileManager = ServiceLocator.ObjectFactory.Create<IFileManager>();
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenFilePathColibriCommand;

    protected override ICommandResultBase OnExecute(string parameters)
    {
        // A file path is checked first, so a path that is a file never reaches the directory
        // branch.
        if (System.IO.File.Exists(parameters))
        {
            this.fileManager.RevealInExplorer(parameters);
            return CommandResult.CreateSuccessCommandResult();
        }

        if (System.IO.Directory.Exists(parameters))
        {
            this.fileManager.OpenWithDefaultProgram(parameters);
            return CommandResult.CreateSuccessCommandResult();
        }

        // Reached for null, empty or nonexistent paths, since File.Exists and Directory.Exists
        // both return false for those.
        return new CommandResult(false, LiteralsResx.LogFilePathEmpty);
    }
}
