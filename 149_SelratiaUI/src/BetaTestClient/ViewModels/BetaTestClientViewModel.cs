/*
 * A test client that collects four picked items (a recipe, a physical sample, a target sample and
 * a substrate), a job id and name, and two ink film thickness percentages, and turns them into a
 * CxF request. The commands and loaders that call services first take the single-slot
 * loadingSemaphore, so Loading shows whether work is running and those steps run one at a time.
 * The picker commands give the library UI service a callback. The callback loads the full entity
 * through the data browser service and stores it through a setter, which refreshes the display
 * names and CanDownload. ProcessCommand sends the request to the beta service and keeps each
 * response in CreatedResponseMessages. The two download methods write either a newly built request
 * or a stored response into a MemoryStream through the CxF3 writer.
 */
namespace Selratia.Ui.BetaTestClient.ViewModels;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Time;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Framework.Interfaces;
using Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using Services;

public class BetaTestClientViewModel : ColibriViewModel
{
	private readonly IColibriLogger logger;
	/// <summary>
	/// Single permit that a command or loader holds while it works, so a CurrentCount of 0 means
	/// busy. Each holder releases it in a finally block, and only if its WaitAsync returned true.
	/// </summary>
	private readonly SemaphoreSlim loadingSemaphore = new(1, 1);
	private readonly ISubstrateRepository substrateRepository;
	private readonly ILibraryUiService libraryUiService;
	private readonly IBetaService betaRequestService;
	private readonly Selratia.ImportExportTools.Abstractions.Interfaces.Cxf.ICxF3StreamWriter cxF3StreamWriter;
	private readonly IDataBrowserBizService dataBrowserBizService;
	/// <summary>
	/// Responses gathered by ProcessCommand, in run order. Only ClearCommand removes entries, and
	/// OnResponseDownload looks them up by BetaTestFile.Id.
	/// </summary>
	private readonly List<BetaTestFile> createdResponseMessages = [];

	private LogViewModel logViewModel;
	private string jobId;
	private string jobName;
	private Guid? selectedDownloadFile;
	private Substrate substrate;
	private Sample physicalSample;
	private Sample targetSample;
	private Domain.DbEntities.JobAggregate.Recipe recipe;
	private double targetSampleInkFilmThicknessInPercent;
	private double physicalSampleInkFilmThicknessInPercent;
	private RamphastosVoidCommand selectRecipeCommand;
	private RamphastosVoidCommand selectPhysicalSampleCommand;
	private RamphastosVoidCommand selectTargetSampleCommand;
	private RamphastosVoidCommand selectSubstrateCommand;
	private RamphastosVoidCommand processCommand;
	private RamphastosVoidCommand clearCommand;

	public BetaTestClientViewModel(
		IColibriLogger logger,
		ISubstrateRepository substrateRepository,
		ILibraryUiService libraryUiService,
		IBetaService betaRequestService,
		Selratia.ImportExportTools.Abstractions.Interfaces.Cxf.ICxF3StreamWriter cxF3StreamWriter,
		LogViewModel lvm,
		IDataBrowserBizService dataBrowserBizService)
	{
		this.logger = logger;
		this.substrateRepository = substrateRepository;
		this.libraryUiService = libraryUiService;
		this.betaRequestService = betaRequestService;
		this.cxF3StreamWriter = cxF3StreamWriter;
		LogViewModel = lvm;
		this.dataBrowserBizService = dataBrowserBizService;
		WatchPropertyChanges = true;
		// Both thickness percentages start at 100, which CreateCxf passes to the service as a
		// factor of 1.0.
		TargetSampleInkFilmThicknessInPercent = 100;
		PhysicalSampleInkFilmThicknessInPercent = 100;
		SelectedDownloadFile = null;
	}

	public LogViewModel LogViewModel
	{
		get => logViewModel;
		private set => SetValue(ref logViewModel, value);
	}

	/// <summary>
	/// True while the semaphore's only permit is taken. Nothing stores it, so each holder raises
	/// its change notice by hand after acquiring and after releasing.
	/// </summary>
	public bool Loading => loadingSemaphore?.CurrentCount == 0;

	public string JobId
	{
		get => jobId;
		set
		{
			SetValue(ref jobId, value);
			// CanDownload is computed from jobId and jobName, so changing either one raises its
			// notice explicitly.
			OnPropertyChanged(nameof(CanDownload));
		}
	}

	public string JobName
	{
		get => jobName;
		set
		{
			SetValue(ref jobName, value);
			OnPropertyChanged(nameof(CanDownload));
		}
	}

	public Guid? SelectedDownloadFile
	{
		get => selectedDownloadFile;
		set => SetValue(ref selectedDownloadFile, value);
	}

	/// <summary>
	/// True only when all four picked items are set and both job fields are non-empty. An item
	/// cleared by a failed type cast turns it back to false.
	/// </summary>
	public bool CanDownload
		=> substrate is not null
			&& recipe is not null
			&& physicalSample is not null
			&& targetSample is not null
			&& !string.IsNullOrEmpty(jobId)
			&& !string.IsNullOrEmpty(jobName)
			;

	/// <summary>
	/// Each display name falls back to an empty string while nothing is picked.
	/// </summary>
	public string SubstrateName => substrate?.Name ?? "";

	public string PhysicalSampleName => physicalSample?.Name ?? "";

	public string TargetSampleName => targetSample?.Name ?? "";

	public string ResultName => recipe?.Name ?? "";

	public double TargetSampleInkFilmThicknessInPercent
	{
		get => targetSampleInkFilmThicknessInPercent;
		set => SetValue(ref targetSampleInkFilmThicknessInPercent, value);
	}

	public double PhysicalSampleInkFilmThicknessInPercent
	{
		get => physicalSampleInkFilmThicknessInPercent;
		set => SetValue(ref physicalSampleInkFilmThicknessInPercent, value);
	}

	/// <summary>
	/// Returns the live list, not a copy. Changes are announced by raising this property's notice
	/// after Add or Clear.
	/// </summary>
	public List<BetaTestFile> CreatedResponseMessages => createdResponseMessages;

	/// <summary>
	/// Created on first access and cached. It holds the loading permit while the template picker
	/// runs. Errors are shown and logged, not rethrown.
	/// </summary>
	public RamphastosVoidCommand SelectRecipeCommand
		=> selectRecipeCommand ??= CreateCommand(ref selectRecipeCommand, async () =>
			{
				var waitSuccess = false;
				try
				{
					waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
					OnPropertyChanged(nameof(Loading));
					// The animation wait runs alongside the picker and is awaited after it, so
					// Loading stays true for at least as long as that wait.
					var waitForLoadingTask = Task.Run(() => SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken), RamphastosCancellationToken);
					await libraryUiService.SelectColormatchTemplateAsync(this, OnRecipeOrTemplateSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken);
					await waitForLoadingTask.ConfigureAwait(false);
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SelectRecipeCommand));
				}
				finally
				{
					// WaitAsync with an infinite timeout either returns true or throws on
					// cancellation. A false flag therefore means the permit was never taken and
					// must not be released.
					if (waitSuccess)
					{
						loadingSemaphore.Release();
					}

					OnPropertyChanged(nameof(Loading));
				}
			}, nameof(SelectRecipeCommand));

	/// <summary>
	/// Same pattern as SelectRecipeCommand; the picker's result goes to OnPhysicalSampleSelected.
	/// </summary>
	public RamphastosVoidCommand SelectPhysicalSampleCommand
		=> selectPhysicalSampleCommand ??= CreateCommand(ref selectPhysicalSampleCommand, async () =>
			{
				var waitSuccess = false;
				try
				{
					waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
					OnPropertyChanged(nameof(Loading));
					var waitForLoadingTask = Task.Run(() => SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken), RamphastosCancellationToken);

					await libraryUiService.SelectSampleFromModalLibraryAsync(this, OnPhysicalSampleSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);

					await waitForLoadingTask.ConfigureAwait(false);
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SelectPhysicalSampleCommand));
				}
				finally
				{
					if (waitSuccess)
					{
						loadingSemaphore.Release();
					}

					OnPropertyChanged(nameof(Loading));
				}
			}, nameof(SelectPhysicalSampleCommand));

	/// <summary>
	/// Same pattern as SelectRecipeCommand; the picker's result goes to OnTargetSampleSelected.
	/// </summary>
	public RamphastosVoidCommand SelectTargetSampleCommand
		=> selectTargetSampleCommand ??= CreateCommand(ref selectTargetSampleCommand, async () =>
			{
				var waitSuccess = false;
				try
				{
					waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
					OnPropertyChanged(nameof(Loading));
					var waitForLoadingTask = Task.Run(() => SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken), RamphastosCancellationToken);
					await libraryUiService.SelectSampleFromModalLibraryAsync(this, OnTargetSampleSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
					await waitForLoadingTask.ConfigureAwait(false);
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SelectTargetSampleCommand));
				}
				finally
				{
					if (waitSuccess)
					{
						loadingSemaphore.Release();
					}

					OnPropertyChanged(nameof(Loading));
				}
			}, nameof(SelectTargetSampleCommand));

	/// <summary>
	/// Same pattern as SelectRecipeCommand; the substrate picker's result goes to
	/// OnSubstrateSelected.
	/// </summary>
	public RamphastosVoidCommand SelectSubstrateCommand
		=> selectSubstrateCommand ??= CreateCommand(ref selectSubstrateCommand, async () =>
			{
				var waitSuccess = false;
				try
				{
					waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
					OnPropertyChanged(nameof(Loading));
					var waitForLoadingTask = Task.Run(() => SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken), RamphastosCancellationToken);
					await libraryUiService.SelectSubstrateFromModalLibraryAsync(this, OnSubstrateSelected, cancelAction: null, cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
					await waitForLoadingTask.ConfigureAwait(false);
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SelectSubstrateCommand));
				}
				finally
				{
					if (waitSuccess)
					{
						loadingSemaphore.Release();
					}

					OnPropertyChanged(nameof(Loading));
				}
			}, nameof(SelectSubstrateCommand));

	/// <summary>
	/// Sends a request built from the current fields to the beta service and stores the returned
	/// CxF under the current JobName.
	/// </summary>
	public RamphastosVoidCommand ProcessCommand
		=> processCommand ??= CreateCommand(ref processCommand, async () =>
			{
				var waitSuccess = false;
				try
				{
					waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
					OnPropertyChanged(nameof(Loading));
					var waitForLoadingTask = Task.Run(() => SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken), RamphastosCancellationToken);

					Progress<ProgressInformation> progress = new();
					// Progress reports from the service are passed on to the log view.
					progress.ProgressChanged += (_, information)
						=> LogViewModel.UpdateProgress(information);
					// The request is rebuilt from the fields as they are at this moment.
					CxF cxfRequest = CreateCxf();
					CxF betaRequest = await betaRequestService.ProcessRequestAsync(
						cxfRequest,
						progress,
						RamphastosCancellationToken).ConfigureAwait(false);
					createdResponseMessages.Add(new BetaTestFile(JobName, betaRequest));
					OnPropertyChanged(nameof(CreatedResponseMessages));
					// The selection is set to the first stored response, not the one just added.
					// After three runs, the first run's Id is still the one selected.
					SelectedDownloadFile = createdResponseMessages.FirstOrDefault()?.Id;

					await waitForLoadingTask.ConfigureAwait(false);
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(ProcessCommand));
				}
				finally
				{
					if (waitSuccess)
					{
						loadingSemaphore.Release();
					}

					OnPropertyChanged(nameof(Loading));
				}
			}, nameof(ProcessCommand));

	/// <summary>
	/// Runs synchronously and does not take the loading semaphore. It empties the stored responses
	/// and clears the download selection.
	/// </summary>
	public RamphastosVoidCommand ClearCommand
		=> clearCommand ??= CreateCommand(ref clearCommand, () =>
			{
				try
				{
					createdResponseMessages.Clear();
					OnPropertyChanged(nameof(CreatedResponseMessages));
					SelectedDownloadFile = null;
				}
				catch (Exception e)
				{
					ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(ClearCommand));
				}
			}, nameof(ClearCommand));

	/// <summary>
	/// Writes a newly built request, not a stored one, into an in-memory stream named after
	/// JobName; for example, the job name Trial gives Trial.cxf. On failure it shows and logs the
	/// error and returns FileLoadResult.None.
	/// </summary>
	public FileLoadResult OnRequestDownload()
	{
		try
		{
			var fileName = $"{JobName}.cxf";
			// The stream goes to the caller inside the FileLoadResult and is not disposed here.
			var stream = new MemoryStream();

			CxF file = CreateCxf();

			cxF3StreamWriter.WriteToStream(stream, file);

			return new FileLoadResult(fileName, stream);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnRequestDownload));
			return FileLoadResult.None;
		}
	}

	/// <summary>
	/// Writes the stored response whose Id matches SelectedDownloadFile. The file name comes from
	/// that response's Name, which is the JobName at processing time, not the current one.
	/// </summary>
	public FileLoadResult OnResponseDownload()
	{
		try
		{
			var fileId = SelectedDownloadFile ?? Guid.Empty;
			var stream = new MemoryStream();
			// A selection that matches no stored response throws here, and the catch below turns
			// that into FileLoadResult.None.
			var file = createdResponseMessages.FirstOrDefault(i => i.Id == fileId)
				?? throw new InvalidOperationException($"Could not find file '{fileId}'.");
			var fileName = $"{file.Name}.cxf";

			cxF3StreamWriter.WriteToStream(stream, file.GetFile());

			return new FileLoadResult(fileName, stream);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnResponseDownload));
			return FileLoadResult.None;
		}
	}

	/// <summary>
	/// Each percent field is divided by 100 before it reaches the service; for example, 85 becomes
	/// 0.85. The samples, substrate and recipe are passed as they are, including null.
	/// </summary>
	private CxF CreateCxf()
	{
		return betaRequestService.CreateCxfRequest(
			JobId,
			JobName,
			targetSample,
			TargetSampleInkFilmThicknessInPercent / 100,
			physicalSample,
			PhysicalSampleInkFilmThicknessInPercent / 100,
			substrate,
			recipe);
	}

	/// <summary>
	/// Only the first picked element is used; an empty selection passes null on. Cancellations are
	/// logged at debug level instead of being shown as errors.
	/// </summary>
	private async Task OnPhysicalSampleSelected(object sender, ElementSelectedEventArgs elementSelectedEventArgs)
	{
		try
		{
			await SetSampleAsync(
				elementSelectedEventArgs.Elements.FirstOrDefault(),
				SetPhysicalSample).ConfigureAwait(false);
		}
		catch (OperationCanceledException e)
		{
			logger.Debug(e);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnPhysicalSampleSelected));
		}
	}

	/// <summary>
	/// Same as OnPhysicalSampleSelected, but the result is stored as the target sample.
	/// </summary>
	private async Task OnTargetSampleSelected(object sender, ElementSelectedEventArgs elementSelectedEventArgs)
	{
		try
		{
			await SetSampleAsync(
				elementSelectedEventArgs.Elements.FirstOrDefault(),
				SetTargetSample).ConfigureAwait(false);
		}
		catch (OperationCanceledException e)
		{
			logger.Debug(e);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnTargetSampleSelected));
		}
	}

	/// <summary>
	/// Only the first picked element is used. Cancellations are logged at debug level, other errors
	/// are shown.
	/// </summary>
	private async Task OnSubstrateSelected(object sender, ElementSelectedEventArgs elementSelectedEventArgs)
	{
		try
		{
			await SetSubstrateAsync(elementSelectedEventArgs.Elements.FirstOrDefault()).ConfigureAwait(false);
		}
		catch (OperationCanceledException e)
		{
			logger.Debug(e);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnSubstrateSelected));
		}
	}

	/// <summary>
	/// Unlike the sample and substrate handlers, this one has no separate cancellation catch, so a
	/// cancellation is shown as an error.
	/// </summary>
	private async Task OnRecipeOrTemplateSelected(object sender, ElementSelectedEventArgsGeneric<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement> elementSelectedEventArgs)
	{
		try
		{
			var libraryDataElement = elementSelectedEventArgs.Elements.FirstOrDefault();
			await SetRecipeAsync(libraryDataElement).ConfigureAwait(false);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(OnRecipeOrTemplateSelected));
		}
	}

	/// <summary>
	/// Shared by both sample paths: sampleSetter decides which field gets the result. It holds the
	/// loading permit while the library service opens the single-sample view for previewElement.
	/// </summary>
	private async Task SetSampleAsync(
		Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement previewElement,
		Action<Sample> sampleSetter,
		CancellationToken cancellationToken = default)
	{
		var waitSuccess = false;

		try
		{
			waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
			OnPropertyChanged(nameof(Loading));

			// The open handler uses the cancellationToken parameter, which defaults to none. The
			// permit and this call use RamphastosCancellationToken instead.
			await libraryUiService.SelectSingleSampleAsync(
				this,
				previewElement,
				openElementEventHandlerAsync: (s, e)
					=> OpenSingleSampleSelectedEventHandlerAsync(e, sampleSetter, cancellationToken),
				cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SetSampleAsync));
		}
		finally
		{
			if (waitSuccess)
			{
				loadingSemaphore.Release();
			}

			OnPropertyChanged(nameof(Loading));
		}
	}

	/// <summary>
	/// Loads the full entity for the first opened element and passes it to the setter. Anything
	/// that is not a Sample arrives as null and clears that picked item.
	/// </summary>
	private async Task OpenSingleSampleSelectedEventHandlerAsync(
		ElementSelectedEventArgs e,
		Action<Sample> sampleSetter,
		CancellationToken cancellationToken)
	{
		var element = await dataBrowserBizService.LoadElementAsync(e.Elements?.FirstOrDefault(), cancellationToken);
		sampleSetter(element as Sample);
	}

	/// <summary>
	/// Raises the name notice and the CanDownload notice, since both are computed from this field.
	/// </summary>
	private void SetPhysicalSample(Sample sample)
	{
		physicalSample = sample;
		OnPropertyChanged(nameof(PhysicalSampleName));
		OnPropertyChanged(nameof(CanDownload));
	}

	private void SetTargetSample(Sample sample)
	{
		targetSample = sample;
		OnPropertyChanged(nameof(TargetSampleName));
		OnPropertyChanged(nameof(CanDownload));
	}

	/// <summary>
	/// Loads the full substrate under the loading permit. An element of another type becomes null
	/// through the cast and clears the current substrate.
	/// </summary>
	private async Task SetSubstrateAsync(Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement previewElement)
	{
		var waitSuccess = false;

		try
		{
			waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
			OnPropertyChanged(nameof(Loading));

			var newSubstrate = await dataBrowserBizService.LoadElementAsync(previewElement, RamphastosCancellationToken).ConfigureAwait(false) as Substrate;
			SetSubstrate(newSubstrate);
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SetSubstrateAsync));
		}
		finally
		{
			if (waitSuccess)
			{
				loadingSemaphore.Release();
			}

			OnPropertyChanged(nameof(Loading));
		}
	}

	/// <summary>
	/// Also called by SetRecipeAsync to fill in a substrate taken from the recipe.
	/// </summary>
	private void SetSubstrate(Substrate newSubstrate)
	{
		substrate = newSubstrate;
		OnPropertyChanged(nameof(SubstrateName));
		OnPropertyChanged(nameof(CanDownload));
	}

	/// <summary>
	/// Loads the chosen entry and keeps it only if it is a Recipe. Otherwise the exception leaves
	/// the previous recipe in place and the error is shown through the catch.
	/// </summary>
	private async Task SetRecipeAsync(Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement libraryDataElement)
	{
		var waitSuccess = false;

		try
		{
			waitSuccess = await loadingSemaphore.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
			OnPropertyChanged(nameof(Loading));

			var element = await dataBrowserBizService.LoadElementAsync(libraryDataElement, RamphastosCancellationToken).ConfigureAwait(false);
			var loadedRecipe = element as Domain.DbEntities.JobAggregate.Recipe;

			if (loadedRecipe is null)
			{
				throw new InvalidOperationException($"Could not load recipe '{libraryDataElement?.Oid}'.");
			}

			recipe = loadedRecipe;

			OnPropertyChanged(nameof(ResultName));
			OnPropertyChanged(nameof(CanDownload));

			// Fills in the substrate only when none is picked yet and the recipe's last sequence
			// result names one for its target sample. A substrate the user already picked is never
			// replaced here.
			if (substrate is null && recipe.LastSequenceResult?.TargetSample?.SubstrateOid is not null)
			{
				var substrateData = await substrateRepository.GetSingleAsync(
					recipe.LastSequenceResult.TargetSample.SubstrateOid.Value,
					RamphastosCancellationToken).ConfigureAwait(false);

				SetSubstrate(substrateData);
			}
		}
		catch (Exception e)
		{
			ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.SpectroAdminTools, nameof(SetRecipeAsync));
		}
		finally
		{
			if (waitSuccess)
			{
				loadingSemaphore.Release();
			}

			OnPropertyChanged(nameof(Loading));
		}
	}

	/// <summary>
	/// Wraps one service response with a display name and an Id that the download selection refers
	/// to.
	/// </summary>
	public class BetaTestFile(string name, CxF file)
	{
		/// <summary>
		/// A new Id is created for each instance, so two responses under the same job name can
		/// still be told apart.
		/// </summary>
		public Guid Id { get; } = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

		public string Name { get; } = name;

		/// <summary>
		/// Kept private; callers reach it only through GetFile.
		/// </summary>
		private CxF File { get; } = file;

		public CxF GetFile() => File;
	}
}
