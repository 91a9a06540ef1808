/*
 * Opens a color quality report template by loading it and delegating to the report template wizard
 * command. The template is looked up through an Oid filter marked ForNavigation, and the first
 * match is used. An empty result raises LoadingFailedException. The wizard is asked to validate
 * all steps and start on the report template information step, and its result becomes this
 * command's result.
 */
namespace Selratia.Ui.Commands;

using System.Linq;
using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

public class OpenColorQualityReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenEntityCommand {
	private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
	private readonly IWhiteLabelService whiteLabelService;
	private readonly OpenColorQualityReportTemplateWizardCommand openColorQualityReportTemplateWizardCommand;

	public OpenColorQualityReportTemplateCommand(
		IColibriLoggerSingleton logger,
		IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
		OpenColorQualityReportTemplateWizardCommand openColorQualityReportTemplateWizardCommand,
		IWhiteLabelService whiteLabelService,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
		this.openColorQualityReportTemplateWizardCommand = openColorQualityReportTemplateWizardCommand;
		this.whiteLabelService = whiteLabelService;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorQualityReportTemplateColibriCommand;

	public override string? DisplayName => this.whiteLabelService.OpenColorQualityReportTemplate();

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		var filter = new ColorQualityReportTemplateFilterSet(parameters.Oid);
		filter.ForNavigation = true;

		// Only the first element of the filtered result is taken; if several match, the rest are
		// ignored.
		var element = (await this.colorQualityReportTemplateRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false))
			.FirstOrDefault();

		if (element == null) {
			throw new LoadingFailedException($"Loading of color quality report template ({parameters.Oid}) failed.");
		}

		// No view model is built here. Whatever the wizard command returns, success or failure, is
		// passed back unchanged, and exceptions from it propagate.
		return await this.openColorQualityReportTemplateWizardCommand.ExecuteAsync(new ColorQualityReportTemplateWizardOpenFileCommandParameters(
			element,
			parameters.MainViewModel,
			validateAllSteps: true,
			colorQualityReportTemplateWizardStep: ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation
		), cancellationToken).ConfigureAwait(false);
	}
}
