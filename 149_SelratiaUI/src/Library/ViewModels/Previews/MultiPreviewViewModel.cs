/*
 * Previews a mixed selection of library elements and exports it as a single CxF3 file. Initialize
 * copies the selection; typed views split it into standards, substrates and recipes. The Has*
 * checks, together with command enablement, decide whether download is offered. OnCxF3Download
 * runs the export on a thread-pool task and blocks until it finishes. It exports only the first
 * non-empty category in the order standards, substrates, recipes. Full entities are loaded by Oid
 * from the repositories or the recipe service, and the matching command writes them into a memory
 * stream. Dispose cancels and disposes the shared token source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.Time;
using Selratia.Ui.Commands;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Serialization;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class MultiPreviewViewModel : ColibriViewModel, IDisposable
{
	private readonly IColibriLoggerSingleton logger;

	/// <summary>
	/// One source is shared by every download; only Dispose cancels and disposes it.
	/// </summary>
	private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

	private readonly ISampleRepository sampleRepository;

	private readonly ISubstrateRepository substrateRepository;

	protected readonly IRecipeBizService RecipeBizService;

	private readonly IUserState userState;

	protected readonly SampleCxF3ExportStreamCommand SampleCxF3ExportStreamCommand;

	private readonly RecipeCxF3ExportStreamCommand recipeCxF3ExportStreamCommand;

	private bool loading;

	private IList<IPreviewElement>? selectedElementsCollection;

	public bool Loading
	{
		get
		{
			return loading;
		}
		private set
		{
			SetValue(ref loading, value, "Loading");
		}
	}

	[RamphastosSerializeSessionOnly]
	private IList<IPreviewElement>? SelectedElementsCollection
	{
		get
		{
			return selectedElementsCollection;
		}
		set
		{
			SetValue(ref selectedElementsCollection, value, "SelectedElementsCollection");
			// SelectedElementsCount is derived from the collection, so its change is raised by
			// hand whenever the collection is replaced.
			OnPropertyChanged("SelectedElementsCount");
		}
	}

	public int SelectedElementsCount => SelectedElementsCollection?.Count ?? 0;

	public virtual bool ShowCxf3Download
	{
		get
		{
			// True when the sample command is enabled and there are standards or substrates;
			// otherwise the recipe command must be enabled and recipes present. With only recipes
			// selected, the first branch fails and the result is the recipe command's IsEnabled.
			if (!(SampleCxF3ExportStreamCommand.IsEnabled && HasStandards()) && (!SampleCxF3ExportStreamCommand.IsEnabled || !HasSubstrates()))
			{
				if (recipeCxF3ExportStreamCommand.IsEnabled)
				{
					return HasRecipes();
				}
				return false;
			}
			return true;
		}
	}

	[RamphastosSerializeSessionOnly]
	private IList<IPreviewStandard>? SelectedStandards => SelectedElementsCollection!.IgnoringCast<IPreviewStandard>();

	[RamphastosSerializeSessionOnly]
	private IList<IPreviewSubstrate>? SelectedSubstrates => SelectedElementsCollection!.IgnoringCast<IPreviewSubstrate>();

	[RamphastosSerializeSessionOnly]
	protected IList<IPreviewRecipe>? SelectedResults => SelectedElementsCollection!.IgnoringCast<IPreviewRecipe>();

	public MultiPreviewViewModel(SampleCxF3ExportStreamCommand sampleCxF3ExportStreamCommand, RecipeCxF3ExportStreamCommand recipeCxF3ExportStreamCommand, IColibriLoggerSingleton logger, ISampleRepository sampleRepository, ISubstrateRepository substrateRepository, IRecipeBizService recipeBizService, IUserState userState)
	{
		SampleCxF3ExportStreamCommand = sampleCxF3ExportStreamCommand;
		this.recipeCxF3ExportStreamCommand = recipeCxF3ExportStreamCommand;
		this.logger = logger;
		this.sampleRepository = sampleRepository;
		this.substrateRepository = substrateRepository;
		RecipeBizService = recipeBizService;
		this.userState = userState;
		WatchPropertyChanges = false;
		SelectedElementsCollection = new List<IPreviewElement>();
	}

	private void CancelAndDisposeCancellationTokenSource()
	{
		try
		{
			// Cancels only if cancellation was not already requested, then disposes; any exception
			// is logged, not thrown, so Dispose itself does not fail.
			if (cancellationTokenSource?.IsCancellationRequested == false)
			{
				cancellationTokenSource?.Cancel();
			}
			cancellationTokenSource?.Dispose();
		}
		catch (Exception e)
		{
			logger.Error(e);
		}
	}

	public void Dispose()
	{
		CancelAndDisposeCancellationTokenSource();
	}

	public void Initialize(IReadOnlyCollection<IPreviewElement> newSelectedElementsCollection)
	{
		if (newSelectedElementsCollection == null)
		{
			throw new ArgumentNullException("newSelectedElementsCollection");
		}
		// The collection is copied, so later changes to the caller's collection do not affect the
		// preview.
		SelectedElementsCollection = new List<IPreviewElement>(newSelectedElementsCollection);
	}

	public bool HasRecipes()
	{
		// The lifted comparison is false for a null list as well as an empty one.
		return SelectedResults?.Count > 0;
	}

	public bool HasStandards()
	{
		return SelectedStandards?.Count > 0;
	}

	public bool HasSubstrates()
	{
		return SelectedSubstrates?.Count > 0;
	}

	public FileLoadResult OnCxF3Download()
	{
		Stream? outputStream = null;
		try
		{
			// Rechecked here, so a call while download is hidden only logs and returns None.
			if (!ShowCxf3Download)
			{
				logger.Error("CxF3 Download is not allowed!");
				return FileLoadResult.None;
			}
			// Uses UTC time with the 12-hour "hh" specifier and no AM/PM marker, so 14:05 UTC
			// becomes "0205".
			var fileName = DateTime.UtcNow.ToString("yyyy-MM-dd_hhmm") + ".cxf";
			outputStream = new MemoryStream();
			// Loading is set inside the task, and a 200 ms wait that honours the token runs before
			// the export. .Result blocks the caller, and a fault arrives wrapped in an
			// AggregateException, which the catch below handles.
			var result = Task.Run(async () =>
			{
				Loading = true;
				await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200.0), cancellationTokenSource.Token).ConfigureAwait(false);
				return await ChooseCxf3ExportCommandAsync(outputStream, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
			}).Result;
			if (result.Success)
			{
				return new FileLoadResult(fileName, outputStream);
			}

			CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.Exception, new ExceptionWithStacktrace());
			logger.Error(result.Message!);
			return FileLoadResult.None;
		}
		catch (Exception e)
		{
			CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.Exception, e);
			logger.Error("Error in OnCxF3Download", e);
			throw;
		}
		finally
		{
			// Clears Loading on every path, including early returns and the rethrow.
			Loading = false;
		}
	}

	private Task<ICommandResultBase> ChooseCxf3ExportCommandAsync(Stream stream, CancellationToken cancellationToken = default(CancellationToken))
	{
		if (HasStandards())
		{
			return ExportStandardsAsync(stream, cancellationToken);
		}
		if (HasSubstrates())
		{
			return ExportSubstratesAsync(stream, cancellationToken);
		}
		if (HasRecipes())
		{
			return ExportRecipesAsync(stream, cancellationToken);
		}
		// Reached only when no category has elements; the exception passes through
		// OnCxF3Download's catch and is rethrown.
		throw new InvalidOperationException("No samples or recipes for CxF.");
	}

	protected virtual async Task<ICommandResultBase> ExportRecipesAsync(Stream stream, CancellationToken cancellationToken)
	{
		// Loads recipes by the previews' Oids and exports each recipe's LastSequenceResult. The
		// method is protected and virtual, so subclasses can override it.
		var recipes = await RecipeBizService.LoadRecipeFromGuidAsync(SelectedResults!.Select((IPreviewRecipe i) => i.Oid).ToList(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		return recipeCxF3ExportStreamCommand.Execute(new RecipeCxF3ExportStreamCommand.RecipeCxf3ExportParameters(recipes.Select((Recipe i) => i.LastSequenceResult).ToList(), stream));
	}

	private async Task<ICommandResultBase> ExportSubstratesAsync(Stream stream, CancellationToken cancellationToken)
	{
		// Substrates are loaded by Oid and sorted by name. Each expands to its export samples with
		// Formulation amounts, and all are flattened into one array.
		var parameter = (await substrateRepository.GetByOidsAsync(SelectedSubstrates!.Select((IPreviewSubstrate i) => i.Oid).ToList(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).OrderBy((i) => i.Name).SelectMany((i) => i.GetExportSamples(AmountTypeEnum.Formulation)).ToArray();
		return SampleCxF3ExportStreamCommand.Execute(new SampleCxF3ExportStreamCommand.SampleCxf3ExportParameters(parameter, stream));
	}

	private async Task<ICommandResultBase> ExportStandardsAsync(Stream stream, CancellationToken cancellationToken)
	{
		// Standards are loaded by Oid with forNavigation set to false, sorted by name and expanded
		// to Formulation export samples in the same way as substrates.
		var parameter = (await sampleRepository.GetByOidsAsync(SelectedStandards!.Select((IPreviewStandard i) => i.Oid).ToList(), forNavigation: false, cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).OrderBy((i) => i.Name).SelectMany((i) => i.GetExportSamples(AmountTypeEnum.Formulation)).ToArray();
		return SampleCxF3ExportStreamCommand.Execute(new SampleCxF3ExportStreamCommand.SampleCxf3ExportParameters(parameter, stream));
	}
}
