/*
 * Hosts four specific advanced-search view models (standard, brand, substrate and color quality)
 * and shows the tab that matches the selected library folder. SetFolderAsync sets the visibility
 * flags, then lazily builds that tab's search model once through its biz service and hands the sub
 * view model a search callback. When a sub view model submits, the callback has the same biz
 * service turn its model into a filter, configurations and custom-property containers, then
 * forwards them to the delegate stored by InitializeAsync. Incoming measurements go to the visible
 * tab first and fall back to the base class. Dispose tears down all four sub view models.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Search;
using Selratia.SpectroServer.Abstraction.Dto;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch
{
	/// <summary>
	/// Implements IDisposable because it disposes the four sub view models it receives, so it is
	/// treated as their owner.
	/// </summary>
	public class SpecificAdvancedSearchBaseViewModel : ColibriViewModel, System.IDisposable
	{
		public SpecificAdvancedSearchBaseViewModel(StandardAdvancedSearchViewModel s, BrandAdvancedSearchViewModel b, 
			SubstrateAdvancedSearchViewModel u, ColorQualityAdvancedSearchViewModel c, 
            ISpecificStandardAdvancedSearchBizService specificStandardAdvancedSearchBizService, IColibriLogger logger,
            ISpecificBrandAdvancedSearchBizService specificBrandAdvancedSearchBizService,
            ISpecificSubstrateAdvancedSearchBizService specificSubstrateAdvancedSearchBizService,
            ISpecificColorQualityAdvancedSearchBizService specificColorQualityAdvancedSearchBizService)
		{
			WatchPropertyChanges = false;

			// Assigned through the private setters, which route through SetValue, so the
			// properties can raise change notification.
			StandardAdvancedSearchViewModel = s;
			BrandAdvancedSearchViewModel = b;
			SubstrateAdvancedSearchViewModel = u;
			ColorQualityAdvancedSearchViewModel= c;

			this.specificStandardAdvancedSearchBizService = specificStandardAdvancedSearchBizService;
			this.logger = logger;

            this.specificBrandAdvancedSearchBizService = specificBrandAdvancedSearchBizService;
			this.specificSubstrateAdvancedSearchBizService = specificSubstrateAdvancedSearchBizService;
			this.specificColorQualityAdvancedSearchBizService = specificColorQualityAdvancedSearchBizService;
        }

		/// <summary>
		/// Checks the visible tabs in the fixed order standard, brand, substrate, color quality.
		/// The first sub view model whose handler reports MeasurementWasHandled == true wins. A
		/// null sub view model, a null handler or a false flag falls through to the next check.
		/// Example: with only the brand tab shown and the brand handler returning false, the base
		/// implementation handles the measurement.
		/// </summary>
		public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
		{
			if (ShowStandardAdvancedSearch)
			{
				var handler = StandardAdvancedSearchViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
				if (handler?.MeasurementWasHandled == true)
				{
					return handler;
				}
			}

			if (ShowBrandAdvancedSearch)
			{
				var handler = BrandAdvancedSearchViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
				if (handler?.MeasurementWasHandled == true)
				{
					return handler;
				}
			}

			if (ShowSubstrateAdvancedSearch)
			{
				var handler = SubstrateAdvancedSearchViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
				if (handler?.MeasurementWasHandled == true)
				{
					return handler;
				}
			}

			if (ShowColorQualityAdvancedSearch)
			{
				var handler = ColorQualityAdvancedSearchViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
				if (handler?.MeasurementWasHandled == true)
				{
					return handler;
				}
			}

			return base.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
		}

		/// <summary>
		/// Each sub view model gets TryTriggerDispose(false) and then Dispose, and this instance's
		/// own TryTriggerDispose runs last. Everything sits in one try block, so an exception from
		/// any step skips the remaining steps; it is logged and not rethrown.
		/// </summary>
		public void Dispose()
		{
			try
			{
				StandardAdvancedSearchViewModel?.TryTriggerDispose(false);
				StandardAdvancedSearchViewModel?.Dispose();

				BrandAdvancedSearchViewModel?.TryTriggerDispose(false);
				BrandAdvancedSearchViewModel?.Dispose();

				SubstrateAdvancedSearchViewModel?.TryTriggerDispose(false);
				SubstrateAdvancedSearchViewModel?.Dispose();

				ColorQualityAdvancedSearchViewModel?.TryTriggerDispose(false);
				ColorQualityAdvancedSearchViewModel?.Dispose();

				TryTriggerDispose(false);
			}
			catch (System.Exception ex)
			{
                logger.Error(ex);
			}
		}

        /// <summary>
        /// Forwards spectra only to the brand and standard color pickers, whichever tab is visible.
        /// Substrate and color quality are not involved, and a null view model or picker is
        /// skipped.
        /// </summary>
        public void OnMeasurement(IList<OverwhiteSpectrum> spectra)
        {
			BrandAdvancedSearchViewModel?.SpecificColorPickerViewModel?.OnMeasurement(spectra);
            StandardAdvancedSearchViewModel?.SpecificColorPickerViewModel?.OnMeasurement(spectra);
        }

		#region Tabs

		/// <summary>
		/// indicates the standard specific advanced search should be show in the UI
		/// </summary>
		public bool ShowStandardAdvancedSearch{ get => showStandardAdvancedSearch; private set => SetValue(ref showStandardAdvancedSearch, value); }
		/// <summary>
		/// Written only by SetFolderAsync; false until a folder is selected.
		/// </summary>
		private bool showStandardAdvancedSearch = false;
		public StandardAdvancedSearchViewModel StandardAdvancedSearchViewModel { get => standardAdvancedSearchViewModel; private set => SetValue(ref standardAdvancedSearchViewModel, value); }
		private StandardAdvancedSearchViewModel standardAdvancedSearchViewModel;

		/// <summary>
		/// indicates the brand specific advanced search should be show in the UI
		/// </summary>
		public bool ShowBrandAdvancedSearch { get => showBrandAdvancedSearch; private set => SetValue(ref showBrandAdvancedSearch, value); }
		private bool showBrandAdvancedSearch = false;
		public BrandAdvancedSearchViewModel BrandAdvancedSearchViewModel { get => brandAdvancedSearchViewModel; private set => SetValue(ref brandAdvancedSearchViewModel, value); }
		private BrandAdvancedSearchViewModel brandAdvancedSearchViewModel;

		/// <summary>
		/// indicates the substrate specific advanced search should be show in the UI
		/// </summary>
		public bool ShowSubstrateAdvancedSearch { get => showSubstrateAdvancedSearch; private set => SetValue(ref showSubstrateAdvancedSearch, value); }
		private bool showSubstrateAdvancedSearch = false;
		public SubstrateAdvancedSearchViewModel SubstrateAdvancedSearchViewModel { get => substrateAdvancedSearchViewModel; private set => SetValue(ref substrateAdvancedSearchViewModel, value); }
		private SubstrateAdvancedSearchViewModel substrateAdvancedSearchViewModel;

		/// <summary>
		/// indicates the color quality specific advanced search should be show in the UI
		/// </summary>
		public bool ShowColorQualityAdvancedSearch { get => showColorQualityAdvancedSearch; private set => SetValue(ref showColorQualityAdvancedSearch, value); }
		private bool showColorQualityAdvancedSearch = false;
		public ColorQualityAdvancedSearchViewModel ColorQualityAdvancedSearchViewModel { get => colorQualityAdvancedSearchViewModel; private set => SetValue(ref colorQualityAdvancedSearchViewModel, value); }
		private ColorQualityAdvancedSearchViewModel colorQualityAdvancedSearchViewModel;

		/// <summary>
		/// indicates if the UI is currently showing any kind of specific search tab
		/// </summary>
		public bool IsShowingSomething => ShowStandardAdvancedSearch || ShowBrandAdvancedSearch || ShowSubstrateAdvancedSearch || ShowColorQualityAdvancedSearch;

		#endregion

		/// <summary>
		/// Only stores the delegate that starts the search and completes synchronously. It must run
		/// before any search callback fires; otherwise the null-conditional invoke skips the search
		/// while the callback still reports true.
		/// </summary>
		public Task InitializeAsync(LibraryNavigationViewModel.StartAdvancedSearch newStartAdvancedSearchDelegate, CancellationToken ct)
		{
			try
			{
				startAdvancedSearchDelegate = newStartAdvancedSearchDelegate;
			}
			catch (System.Exception ex)
			{
				logger.Error("Constructor problem", ex);
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Each flag is compared against a different FolderType member, so any folder type other
		/// than those four hides every tab and leaves IsShowingSomething false. The flags are set
		/// before the awaits, so the tab becomes visible while its model is still loading. Because
		/// of ConfigureAwait(false), code after the first await may continue off the calling
		/// thread.
		/// </summary>
		public async Task SetFolderAsync(FolderType selectedFolderType)
		{
			ShowBrandAdvancedSearch = selectedFolderType == FolderType.Brand;
			ShowStandardAdvancedSearch = selectedFolderType == FolderType.Standard;
			ShowSubstrateAdvancedSearch = selectedFolderType == FolderType.Backing;
			ShowColorQualityAdvancedSearch = selectedFolderType == FolderType.ColorQuality;

			OnPropertyChanged(nameof(IsShowingSomething));

			if (ShowBrandAdvancedSearch)
			{
				await InitBrandSearchAsync().ConfigureAwait(false);
			}

			if(ShowStandardAdvancedSearch)
			{
                await InitStandardSearchAsync().ConfigureAwait(false);
            }

			if (ShowSubstrateAdvancedSearch)
			{
				await InitSubstrateSearchAsync().ConfigureAwait(false);
			}

			if (ShowColorQualityAdvancedSearch)
			{
				await InitColorQualitySearchAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Runs the brand setup once. The initialized flag is set only after Initialize succeeds,
		/// so a failed attempt is retried on the next selection of the brand folder. Errors are
		/// shown and logged, not rethrown, which means SetFolderAsync still completes.
		/// </summary>
		async Task InitBrandSearchAsync()
		{
			if (brandAdvancedSearchInitialized)
			{
				// already initialized
				return;
			}

			try
			{
				// Builds the brand search model from the biz service, observing the view model's
				// RamphastosCancellationToken.
				var model = await specificBrandAdvancedSearchBizService
					.CreateBrandAdvancedSearchModelAsync(RamphastosCancellationToken)
					.ConfigureAwait(false);

				// Hands OnBrandSearchAsync to the sub view model as the callback it invokes when
				// the user submits the brand search.
				BrandAdvancedSearchViewModel.Initialize(model, OnBrandSearchAsync, RamphastosCancellationToken);
				brandAdvancedSearchInitialized = true;
            }
            catch (System.Exception ex)
            {
				ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Library, nameof(InitBrandSearchAsync));
            }
		}

        /// <summary>
        /// Same one-time pattern as the brand setup. The flag is set only on success, so a failure
        /// is retried, and exceptions are shown and logged.
        /// </summary>
        async Task InitStandardSearchAsync()
        {
            if (standardAdvancedSearchInitialized)
            {
                // already initialized
                return;
            }

            try
            {
                var model = await specificStandardAdvancedSearchBizService
                    .CreateStandardAdvancedSearchModelAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // Registers OnStandardSearchAsync as the standard tab's submit callback.
                StandardAdvancedSearchViewModel.Initialize(model, OnStandardSearchAsync, RamphastosCancellationToken);
                standardAdvancedSearchInitialized = true;
            }
            catch (System.Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Library, nameof(InitStandardSearchAsync));
            }
        }

		/// <summary>
		/// Same one-time, retry-on-failure pattern for the substrate tab.
		/// </summary>
		async Task InitSubstrateSearchAsync()
		{
			if (substrateAdvancedSearchInitialized)
			{
				// already initialized
				return;
			}

			try
			{
                var model = await specificSubstrateAdvancedSearchBizService
                    .CreateSubstrateAdvancedSearchModelAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // Registers OnSubstrateSearchAsync as the substrate tab's submit callback.
                SubstrateAdvancedSearchViewModel.Initialize(model, OnSubstrateSearchAsync, RamphastosCancellationToken);
				substrateAdvancedSearchInitialized = true;
			}
			catch (System.Exception ex)
			{
				ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Library, nameof(InitSubstrateSearchAsync));
			}
		}

		/// <summary>
		/// Same one-time, retry-on-failure pattern for the color quality tab.
		/// </summary>
		async Task InitColorQualitySearchAsync()
		{
			if (colorQualityAdvancedSearchInitialized)
			{
				// already initialized
				return;
			}

			try
			{
                var model = await specificColorQualityAdvancedSearchBizService
                    .CreateColorQualityAdvancedSearchModelAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // Registers OnColorQualitySearchAsync as the color quality tab's submit callback.
                ColorQualityAdvancedSearchViewModel.Initialize(model, OnColorQualitySearchAsync, RamphastosCancellationToken);
				colorQualityAdvancedSearchInitialized = true;
			}
			catch (System.Exception ex)
			{
				ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Library, nameof(InitColorQualitySearchAsync));
			}
		}

		/// <summary>
		/// The biz service returns a tuple with the search filter, search configuration,
		/// post-processing configuration and one custom-properties container per entity kind. All
		/// of these are passed to the delegate in its parameter order. Unlike the init methods,
		/// there is no try/catch here, so an exception from the biz service reaches the sub view
		/// model that invoked the callback.
		/// </summary>
		async Task<bool> OnStandardSearchAsync(StandardAdvancedSearchModel model)
		{
			var tuple = await specificStandardAdvancedSearchBizService
				.CreateFilterAndConfigurationsAsync(model, RamphastosCancellationToken)
                .ConfigureAwait(false);

			startAdvancedSearchDelegate?.Invoke(tuple.SearchFilter, tuple.SearchConfiguration, tuple.AdvancedSearchPostProcessingConfiguration, 
				tuple.StandardCustomPropertiesContainer, 
				tuple.CatalogCustomPropertiesContainer, 
				tuple.SampleCustomPropertiesContainer, 
				tuple.ResultCustomPropertiesContainer, 
				tuple.JobCustomPropertiesContainer, 
                tuple.ColorQualityCustomPropertiesContainer,
				tuple.JobMeasurementCustomPropertiesContainer, 
				tuple.SubstrateCustomPropertiesContainer, 
				tuple.BrandCustomPropertiesContainer,
				tuple.SkuCustomPropertiesContainer, RamphastosCancellationToken);

            // Returned whenever the method completes, including when no delegate was set.
            return true;
		}

		/// <summary>
		/// Mirrors OnStandardSearchAsync, using the brand biz service to build the tuple from the
		/// brand model.
		/// </summary>
		async Task<bool> OnBrandSearchAsync(BrandAdvancedSearchModel model)
		{
            var tuple = await specificBrandAdvancedSearchBizService
                .CreateFilterAndConfigurationsAsync(model, RamphastosCancellationToken)
                .ConfigureAwait(false);

            startAdvancedSearchDelegate?.Invoke(tuple.SearchFilter, tuple.SearchConfiguration, tuple.AdvancedSearchPostProcessingConfiguration,
                tuple.StandardCustomPropertiesContainer,
                tuple.CatalogCustomPropertiesContainer,
                tuple.SampleCustomPropertiesContainer,
                tuple.ResultCustomPropertiesContainer,
                tuple.JobCustomPropertiesContainer,
                tuple.ColorQualityCustomPropertiesContainer,
                tuple.JobMeasurementCustomPropertiesContainer,
                tuple.SubstrateCustomPropertiesContainer,
                tuple.BrandCustomPropertiesContainer,
                tuple.SkuCustomPropertiesContainer, RamphastosCancellationToken);

            return true;
        }

		/// <summary>
		/// Mirrors OnStandardSearchAsync, using the substrate biz service; exceptions propagate to
		/// the caller.
		/// </summary>
		async Task<bool> OnSubstrateSearchAsync(SubstrateAdvancedSearchModel model)
		{
            var tuple = await specificSubstrateAdvancedSearchBizService
                .CreateFilterAndConfigurationsAsync(model, RamphastosCancellationToken)
                .ConfigureAwait(false);

            startAdvancedSearchDelegate?.Invoke(tuple.SearchFilter, tuple.SearchConfiguration, tuple.AdvancedSearchPostProcessingConfiguration,
                tuple.StandardCustomPropertiesContainer,
                tuple.CatalogCustomPropertiesContainer,
                tuple.SampleCustomPropertiesContainer,
                tuple.ResultCustomPropertiesContainer,
                tuple.JobCustomPropertiesContainer,
                tuple.ColorQualityCustomPropertiesContainer,
                tuple.JobMeasurementCustomPropertiesContainer,
                tuple.SubstrateCustomPropertiesContainer,
                tuple.BrandCustomPropertiesContainer,
                tuple.SkuCustomPropertiesContainer, RamphastosCancellationToken);

            return true;
        }

		/// <summary>
		/// Mirrors OnStandardSearchAsync, using the color quality biz service; exceptions propagate
		/// to the caller.
		/// </summary>
		async Task<bool> OnColorQualitySearchAsync(ColorQualityAdvancedSearchModel model)
		{
            var tuple = await specificColorQualityAdvancedSearchBizService
                .CreateFilterAndConfigurationsAsync(model, RamphastosCancellationToken)
                .ConfigureAwait(false);

            startAdvancedSearchDelegate?.Invoke(tuple.SearchFilter, tuple.SearchConfiguration, tuple.AdvancedSearchPostProcessingConfiguration,
                tuple.StandardCustomPropertiesContainer,
                tuple.CatalogCustomPropertiesContainer,
                tuple.SampleCustomPropertiesContainer,
                tuple.ResultCustomPropertiesContainer,
                tuple.JobCustomPropertiesContainer,
                tuple.ColorQualityCustomPropertiesContainer,
                tuple.JobMeasurementCustomPropertiesContainer,
                tuple.SubstrateCustomPropertiesContainer,
                tuple.BrandCustomPropertiesContainer,
                tuple.SkuCustomPropertiesContainer, RamphastosCancellationToken);

            return true;
        }

		#region Delegates and Events and Handlers

		/// <summary>
		/// delegate to start a advanced search
		/// </summary>
		LibraryNavigationViewModel.StartAdvancedSearch startAdvancedSearchDelegate;

        #endregion

		#region Private Services

		/// <summary>
		/// Each service both creates its tab's initial model and converts a submitted model into
		/// the search filter and configurations.
		/// </summary>
		readonly ISpecificStandardAdvancedSearchBizService specificStandardAdvancedSearchBizService;
        readonly ISpecificBrandAdvancedSearchBizService specificBrandAdvancedSearchBizService;
		readonly ISpecificSubstrateAdvancedSearchBizService specificSubstrateAdvancedSearchBizService;
		readonly ISpecificColorQualityAdvancedSearchBizService specificColorQualityAdvancedSearchBizService;

		/// <summary>
		/// Used by Dispose, InitializeAsync and the init methods' error reporting.
		/// </summary>
		readonly IColibriLogger logger;

		#endregion

		#region Private fields

		/// <summary>
		/// One-time initialization guards, one per tab; each is set to true only after its model
		/// was created and handed to the sub view model.
		/// </summary>
		bool brandAdvancedSearchInitialized = false;
        bool standardAdvancedSearchInitialized = false;
        bool substrateAdvancedSearchInitialized = false;
		bool colorQualityAdvancedSearchInitialized = false;

		#endregion
	}
}
