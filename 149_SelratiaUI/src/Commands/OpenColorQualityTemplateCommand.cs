/*
 * Opens a color quality template in the color quality wizard. The element is loaded through an Oid
 * filter, and the first match wins. A missing element raises LoadingFailedException and a
 * non-template raises InvalidOperationException, both with the white-labelled job name in the
 * message. After FixAndUpgrade a start step is chosen, and the wizard command's result is returned
 * as is.
 */
namespace Selratia.Ui.Commands;

using System;
using System.Linq;
using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

public class OpenColorQualityTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenEntityCommand {
	private readonly IColorQualityRepository colorQualityRepository;
	private readonly IWhiteLabelService whiteLabelService;
	private readonly OpenColorQualityWizardCommand openColorQualityWizardCommand;

	public OpenColorQualityTemplateCommand(
		IColibriLoggerSingleton logger,
		IColorQualityRepository colorQualityRepository,
		OpenColorQualityWizardCommand openColorQualityWizardCommand,
		IWhiteLabelService whiteLabelService,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.colorQualityRepository = colorQualityRepository;
		this.openColorQualityWizardCommand = openColorQualityWizardCommand;
		this.whiteLabelService = whiteLabelService;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorQualityTemplateColibriCommand;

	public override string? DisplayName => this.whiteLabelService.OpenColorQualityTemplate();

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		var filter = new ColorQualityFilterSet(parameters.Oid);
		var element = (await this.colorQualityRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false))
			.FirstOrDefault();

		if (element == null) {
			throw new LoadingFailedException($"Loading of {this.whiteLabelService.JobName()} template ({parameters.Oid}) failed.");
		}

		// Only elements flagged IsTemplate may continue; an ordinary color quality throws instead
		// of opening in the wizard.
		if (!element.IsTemplate) {
			throw new InvalidOperationException($"{this.whiteLabelService.JobName()} '{element.Name}' ({element.Oid}) is not a template!");
		}

		element.FixAndUpgrade();
		// For example, a template whose job type is a correction opens on Targets, and any other
		// job type opens on JobInformation.
		var stepToOpen = ColorQualityWizardStepEnumeration.JobInformation;
		if (element.JobType.IsCorrection) {
			stepToOpen = ColorQualityWizardStepEnumeration.Targets;
		}

		// The caller's folder type is forwarded here, whereas the open color quality command
		// always passes ColorQuality; the two booleans match that command's call.
		return await this.openColorQualityWizardCommand.ExecuteAsync(new ColorQualityWizardOpenFileCommandParameters(
			element,
			parameters.MainViewModel,
			parameters.FolderType,
			true,
			false,
			stepToOpen
		), cancellationToken).ConfigureAwait(false);
	}
}
