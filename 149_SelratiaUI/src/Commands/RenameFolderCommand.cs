/*
 * Renames a folder by passing the current claims principal, the logger, the folder and the new
 * name to the folder repository's RenameAsync, then wrapping the returned success flag and message
 * in a CommandResult. The command adds no validation or exception handling of its own, so name
 * rules, rights checks and failures are whatever RenameAsync applies or throws.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands;

public class RenameFolderCommand : BaseCommandAsyncWithBaseResult<RenameFolderCommand.Parameters>
{
    private readonly IFolderRepository folderRepository;

    private readonly IObjectFactory objectFactory;
    private readonly IColibriLoggerSingleton logger;

    public RenameFolderCommand(IFolderRepository folderRepository, IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.folderRepository = folderRepository;
        this.logger = logger;
        this.objectFactory = objectFactory;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // The principal is taken from a provider created on each execution instead of being stored
        // at construction.
        var (success, result) = await folderRepository.RenameAsync(objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal, logger, parameters.Folder, parameters.NewName, cancellationToken)
                                                      .ConfigureAwait(false);

        return new CommandResult(success, result);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RenameFolderColibriCommand;

    public class Parameters
    {
        public Parameters(IPreviewFolder folder, string newName)
        {
            Folder = folder;
            NewName = newName;
        }

        public IPreviewFolder Folder { get; }
        public string NewName { get; }
    }
}
