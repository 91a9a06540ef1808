/*
 * Main-menu command that deletes the default color quality report template. It loads the template
 * with GetOrCreateDefaultTemplateAsync, so if none exists one is created first and then deleted.
 * The template is passed to the DeleteAsync extension together with the color quality and folder
 * repositories, and the outcome is wrapped in a CommandResult. IsEnabled is overridden to return
 * false.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using System;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class DeleteColorQualityDefaultReportTemplateCommand: BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
	/// <summary>
	/// All three repositories arrive through the constructor; the color quality and folder
	/// repositories are used only as arguments to DeleteAsync.
	/// </summary>
	private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
	private readonly IColorQualityRepository colorQualityRepository;
	private readonly IFolderRepository folderRepository;
	
	public DeleteColorQualityDefaultReportTemplateCommand(IColibriLoggerSingleton logger, 
		IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
		IObjectFactory objectFactory,
		IColorQualityRepository colorQualityRepository,
		IFolderRepository folderRepository
	) : base(logger, objectFactory)
	{
		this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
		this.colorQualityRepository = colorQualityRepository;
		this.folderRepository = folderRepository;
	}
	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteColorQualityDefaultReportTemplateColibriCommand;
	/// <summary>
	/// Constant false, independent of any repository or view-model state.
	/// </summary>
	public override bool IsEnabled => false;
		
	protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
	{
		// ConfigureAwait(false) lets the rest of the method continue off the calling context;
		// nothing after it touches view-model state.
		var colorQualityReportTemplate = await colorQualityReportTemplateRepository.GetOrCreateDefaultTemplateAsync(cancellationToken).ConfigureAwait(false);
		// The new Progress<ProgressInformation> has no handler attached, so progress reports from
		// the delete reach no listener.
		var result = await colorQualityReportTemplateRepository.DeleteAsync(colorQualityRepository, folderRepository, colorQualityReportTemplate, cancellationToken, new Progress<ProgressInformation>()).ConfigureAwait(false);
		return new CommandResult(result, "");
	}
}
