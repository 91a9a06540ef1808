/*
 * Shows the color quality report template wizard for a given template. A wizard view model is
 * obtained from the object factory and initialized with the template, the validate-all flag and
 * the start step from the parameters. Only then is it set as the main view model's current view,
 * after which the command reports success. The parameters type below always uses the
 * ColorQualityReportTemplate folder and defaults the step to ReportTemplateInformation.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;
using Selratia.Ui.Interfaces;

public class OpenColorQualityReportTemplateWizardCommand : BaseCommandAsyncWithBaseResult<ColorQualityReportTemplateWizardOpenFileCommandParameters> {
	private readonly IWhiteLabelService whiteLabelService;
	private readonly IObjectFactory objectFactory;

	public OpenColorQualityReportTemplateWizardCommand(
		IColibriLoggerSingleton logger,
		IObjectFactory objectFactory,
		IWhiteLabelService whiteLabelService
	) : base(logger, objectFactory) {
		this.objectFactory = objectFactory;
		this.whiteLabelService = whiteLabelService;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorQualityReportTemplateWizardColibriCommand;

	public override string? DisplayName => this.whiteLabelService.Whiten(LiteralsResx.OpenColorQualityReportTemplate);

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		ColorQualityReportTemplateWizardOpenFileCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		var colorQualityReportTemplateWizardMainViewModel = this.objectFactory.Create<ColorQualityReportTemplateWizardMainViewModel>();

		// Initialize runs before the view switch, so the wizard already holds the template and its
		// starting step when it becomes current.
		colorQualityReportTemplateWizardMainViewModel.Initialize(
			parameters.Element,
			parameters.ValidateAllSteps,
			parameters.ColorQualityReportTemplateWizardStep
		);

		// Without ConfigureAwait, the method resumes on the caller's captured context after the
		// switch.
		await parameters.MainViewModel.SetCurrentViewModelAsync(colorQualityReportTemplateWizardMainViewModel, cancellationToken);

		return CommandResult.CreateSuccessCommandResult();
	}
}

/// <summary>
/// Open parameters for the report template wizard. Callers supply the template, the main view
/// model, the validation flag and optionally the step, while the folder type passed to the base is
/// always ColorQualityReportTemplate.
/// </summary>
public class ColorQualityReportTemplateWizardOpenFileCommandParameters : OpenModelBaseEntityCommandParameters<ColorQualityReportTemplate> {
	public ColorQualityReportTemplateWizardOpenFileCommandParameters(
		ColorQualityReportTemplate colorQualityReportTemplateElement,
		IMainViewModel mainViewModel,
		bool validateAllSteps,
		ColorQualityReportTemplateWizardStepEnumeration colorQualityReportTemplateWizardStep = ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation
	) : base(colorQualityReportTemplateElement, mainViewModel, FolderType.ColorQualityReportTemplate) {
		this.ValidateAllSteps = validateAllSteps;
		this.ColorQualityReportTemplateWizardStep = colorQualityReportTemplateWizardStep;
	}

	/// <summary>
	/// The step the wizard opens on; ReportTemplateInformation when the caller gives none.
	/// </summary>
	public ColorQualityReportTemplateWizardStepEnumeration ColorQualityReportTemplateWizardStep { get; }

	/// <summary>
	/// Handed to the wizard's Initialize; the report template open command always sets it to true.
	/// </summary>
	public bool ValidateAllSteps { get; }
}
