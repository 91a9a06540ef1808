/*
 * Opens a color quality element in its main editor or, when the element is not ready for that, in
 * the creation wizard. The element comes from the parameters when they carry one, else from the
 * user's color quality cache, else from the repository; if every source comes up empty, an
 * exception is thrown. After FixAndUpgrade, the main view model's Init picks the route. On success
 * the editor is shown and the spectro device target is set; on failure the wizard command runs at
 * the suggested step, toasts are shown, and the command still returns success.
 */
namespace Selratia.Ui.Commands;

using System;
using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;

public class OpenColorQualityCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenEntityCommand {
	private readonly IWhiteLabelService whiteLabelService;
	private readonly IColorQualityRepository colorQualityRepository;
	private readonly IObjectFactory objectFactory;
	private readonly OpenColorQualityWizardCommand openColorQualityWizardCommand;
	private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
	private readonly IUserState userState;

	/// <summary>
	/// IsEnabled needs at least one of these permissions, not both; a user holding only
	/// NewColorQualityFromBrandItem can still run the command.
	/// </summary>
	private static readonly Permission[] OneOfPermissions = [
		Permission.ColorQualityEdit,
		Permission.NewColorQualityFromBrandItem
	];


	public OpenColorQualityCommand(
		IColibriLoggerSingleton logger,
		IColorQualityRepository colorQualityRepository,
		IObjectFactory objectFactory,
		IWhiteLabelService whiteLabelService,
		OpenColorQualityWizardCommand openColorQualityWizardCommand,
		IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
		IUserState userState
	) : base(logger, objectFactory) {
		this.colorQualityRepository = colorQualityRepository;
		this.objectFactory = objectFactory;
		this.whiteLabelService = whiteLabelService;
		this.openColorQualityWizardCommand = openColorQualityWizardCommand;
		this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
		this.userState = userState;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorQualityColibriCommand;

	public override string? DisplayName => this.whiteLabelService.OpenColorQuality();

	public override bool IsEnabled => this.colibriClaimsPrincipalProvider.ClaimsPrincipal.HasOneOfColibriPermissions(OneOfPermissions);

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {

		// The as-cast yields null for any other parameter type, so only
		// ColorQualityOpenCommandParameters can hand over a preloaded element.
		var element = (parameters as ColorQualityOpenCommandParameters)?.Element;
		// The cache is consulted only when no element was handed over. For example, plain
		// parameters whose Oid is in the cache never reach the repository.
		if (element == null && this.userState.ColorQualityUserCache.TryGet(parameters.Oid, out var elementFromCache)) {
			element = elementFromCache;
		}

		// The repository load is the last resort and is skipped whenever either earlier source
		// produced an element.
		element ??= await this.colorQualityRepository.GetSingleAsync(parameters.Oid, cancellationToken);

		if (element == null) {
			throw new Exception($"Could not load '{parameters.Oid}'.");
		}

		// FixAndUpgrade runs before Init, so Init judges the element in its upgraded form.
		element.FixAndUpgrade();
		var colorQualityMainViewModel = this.objectFactory.Create<ColorQualityMainViewModel>();

		// A false return sends the element to the wizard. stepToOpen, when set, chooses the
		// wizard's first step; when it is null, Display is used.
		if (!colorQualityMainViewModel.Init(element, out var stepToOpen)) {
			Logger.Debug("Layout or custom properties not valid. Redirecting to Wizard!");

			// Both contexts stay active for the whole wizard hand-off, and they are disposed
			// before the return, inner one first.
			using (new ColorQualityViewSwitchContext()) {
				using var _ = new DoNotShowWarningToastrContext();

				// Switch to Wizard
				var wizardOpenResult = await this.openColorQualityWizardCommand.ExecuteAsync(new ColorQualityWizardOpenFileCommandParameters(
					element,
					parameters.MainViewModel,
					FolderType.ColorQuality,
					true,
					false,
					stepToOpen ?? ColorQualityWizardStepEnumeration.Display
				), cancellationToken).ConfigureAwait(false);

				// On failure the wizard's own message is shown as a warning with a new stack-trace
				// exception attached. On success every wizard step is validated, but only if the
				// current view model really is the wizard.
				if (!wizardOpenResult.Success) {
					parameters.MainViewModel.ShowMessage(
						wizardOpenResult.Message, 
						this.whiteLabelService.ModuleName(ColibriModule.ColorQuality),
						ToastrTypeEnum.Warning,
						ToastrMessageTypeEnum.Exclamation,
						e: new ExceptionWithStacktrace()
					);
				} else {
					(parameters.MainViewModel.CurrentViewModel as ColorQualityWizardMainViewModel)?
						.ProgressBarViewModel?.ValidateAllSteps();
				}

				// This info toast appears whether or not the wizard opened, and the command
				// reports success in both cases.
				parameters.MainViewModel.ShowMessage(
					LiteralsResx.SomeDataIsMissing, 
					this.whiteLabelService.ModuleName(ColibriModule.ColorQuality),
					ToastrTypeEnum.Warning,
					ToastrMessageTypeEnum.ToastInfo
				);

				return CommandResult.CreateSuccessCommandResult();
			}
		}

		// Only an element that passed Init reaches here. The editor becomes the current view
		// first, and only then is the device target set from it.
		await parameters.MainViewModel.SetCurrentViewModelAsync(
			colorQualityMainViewModel,
			cancellationToken,
			2000
		).ConfigureAwait(false);

		colorQualityMainViewModel.TrySetTargetOnSpectroDevice();

		return CommandResult.CreateSuccessCommandResult();
	}
}

/// <summary>
/// Open parameters that carry an already loaded color quality, which the open command prefers over
/// the cache and the repository. NewFromTemplate defaults to false and is only stored here.
/// </summary>
public class ColorQualityOpenCommandParameters : OpenModelBaseEntityCommandParameters<ColorQuality> {
	public ColorQualityOpenCommandParameters(
		ColorQuality colorQualityElement, 
		IMainViewModel mainViewModel, 
		FolderType folderType, 
		bool newFromTemplate = false
	) : base(colorQualityElement, mainViewModel, folderType) {
		this.NewFromTemplate = newFromTemplate;
	}

	public bool NewFromTemplate { get; }
}
