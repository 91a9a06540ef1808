/*
 * Main-menu command that deletes the default color quality template. It fetches the template via
 * GetOrCreateDefaultTemplateAsync, which creates one when none exists. It then deletes it through
 * the repository's DeleteAsync extension and returns the outcome as a CommandResult. IsEnabled is
 * overridden to return false.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class DeleteColorQualityDefaultTemplateCommand: BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
	private readonly IColorQualityRepository colorQualityRepository;
	
	public DeleteColorQualityDefaultTemplateCommand(IColibriLoggerSingleton logger, 
		IColorQualityRepository colorQualityRepository,
		IObjectFactory objectFactory
	) : base(logger, objectFactory)
	{
		this.colorQualityRepository = colorQualityRepository;
	}
	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteColorQualityDefaultTemplateColibriCommand;
	/// <summary>
	/// Constant false, regardless of any state.
	/// </summary>
	public override bool IsEnabled => false;
		
	protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
	{
		var colorQuality = await colorQualityRepository.GetOrCreateDefaultTemplateAsync(cancellationToken).ConfigureAwait(false);
		// Progress object has no handler, so progress reports are dropped; the delete outcome is
		// what the command returns.
		var result = await colorQualityRepository.DeleteAsync(colorQuality, cancellationToken, new Progress<ProgressInformation>()).ConfigureAwait(false);
		return new CommandResult(result, "");
	}
}
