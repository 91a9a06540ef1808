/*
 * Shows a preview of one SKU: its standards, its color quality templates and a 3D image carousel.
 * Initialize sets up the carousel, stores the SKU and starts LoadAsync on the thread pool without
 * waiting for it. LoadAsync runs under a one-slot semaphore. It fetches the SKU details from the
 * brand-and-design service, maps them into the two grids, and builds carousel slides whose images
 * load in parallel before the finished set is swapped in. A "start-job" action raised by the
 * template grid runs StartJobAsync, which executes the new color quality command and shows a modal
 * error toast if it fails. Dispose detaches that grid handler.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Widgets.Carousel3D;
using Selratia.Ui.Widgets.Carousel3D.Interface;
using Selratia.Ui.Widgets.Carousel3D.options;
using Selratia.Ui.Widgets.Carousel3D.ViewModels;
using ObriLin.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class SkuPreviewViewModel
        : ColibriViewModel, IDisposable
    {
        public SkuPreviewViewModel(
            IBrandAndDesignService brandAndDesignService,
            IColibriLogger logger,
            Carousel3DViewModel carousel3DViewModel,
            IColorCoordinateCalculator colorCoordinateCalculator,
            NewColorQualityFromBrandItemCommand newColorQualityFromBrandItemCommand,
            SkuStandardUiModelGridOptionsProvider skuStandardUiModelGridOptionsProvider,
            SkuColorQualityTemplateUiModelGridOptionsProvider skuColorQualityTemplateUiModelGridOptionsProvider)
        {
            this.brandAndDesignService = brandAndDesignService;
            this.logger = logger;

            WatchPropertyChanges = false;


            // 3D Carousel
            Carousel3DViewModel = carousel3DViewModel;

            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.newColorQualityFromBrandItemCommand = newColorQualityFromBrandItemCommand;

            // Both grids start with options built from null data; LoadAsync later fills them
            // through SetData or clears them.
            SkuStandardGridViewModel = new GenericGridViewModel<SkuStandardUiModel>(
                    options: skuStandardUiModelGridOptionsProvider.GetGridOptions(data: null));
            SkuColorQualityTemplateGridViewModel = new GenericGridViewModel<SkuColorQualityTemplateUiModel>(
                options: skuColorQualityTemplateUiModelGridOptionsProvider.GetGridOptions(data: null));


            // This subscription is what routes template-row actions to StartJobAsync; Dispose
            // removes it.
            SkuColorQualityTemplateGridViewModel.CustomAction += OnCustomAction;
        }

        #region View bindable properties

        /// <summary>
        /// Selected SKU that will be displayed in preview form.
        /// </summary>
        public SkuUiModel SelectedSku
        {
            get => sku;
            private set => SetValue(ref sku, value);
        }

        /// <summary>
        /// Yields 0 when either the SKU or its custom property collection is null.
        /// </summary>
        public int CustomPropertiesCount => SelectedSku?.CustomProperties?.Count ?? 0;

        public Carousel3DViewModel Carousel3DViewModel
        {
            get => carousel3DViewModel;
            private set => SetValue(ref carousel3DViewModel, value);
        }

        /// <summary>
        /// SKU data for statndards grid.
        /// </summary>
        public GenericGridViewModel<SkuStandardUiModel> SkuStandardGridViewModel
        {
            get => skuStandardGridViewModel;
            private set => SetValue(ref skuStandardGridViewModel, value);
        }

        /// <summary>
        /// SKU data for color quality templates grid.
        /// </summary>
        public GenericGridViewModel<SkuColorQualityTemplateUiModel> SkuColorQualityTemplateGridViewModel
        {
            get => skuColorQualityTemplateGridViewModel;
            private set => SetValue(ref skuColorQualityTemplateGridViewModel, value);
        }

        public bool DisplayCarousel3DViewModel
        {
            get => displayCarousel3DViewModel;
            private set => SetValue(ref displayCarousel3DViewModel, value);
        }

        public string StandardsLabel => CustomizedLiterals.Standards;

        #endregion

        #region Logic

        /// <summary>
        /// Asynchronously loads the SKU details: its standards, color quality templates and carousel images.
        /// </summary>
        private async Task LoadAsync(
            CancellationToken cancellationToken = default)
        {

            // Records whether the semaphore was actually taken, so the finally block releases it
            // only in that case; a cancelled wait leaves it false.
            bool waitSuccess = false;

            try
            {

                // With an infinite timeout, only cancellation can stop the wait. The count of 1
                // makes overlapping loads, such as two quick Initialize calls, run one after
                // another.
                waitSuccess = await semaphoreSlim
                    .WaitAsync(millisecondsTimeout: Timeout.Infinite, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                // A missing SKU or one with an empty Oid empties both grids and the carousel; the
                // finally block still runs, hides the carousel and releases the semaphore.
                if (sku is null || Guid.Empty == sku.Oid)
                {
                    SkuStandardGridViewModel.Options.data.Clear();
                    SkuColorQualityTemplateGridViewModel.Options.data.Clear();
                    SetEmptySlides();
                    return;
                }

                // The request is passed CancellationToken.None, so the method's token is not
                // forwarded to the service call.
                IBrandItemDetailsResponseDto brandItemSkuResponse =
                    await brandAndDesignService
                        .GetSkuDetailsAsync(
                            oid: sku.Oid,
                            cancellationToken: CancellationToken.None)
                        .ConfigureAwait(continueOnCapturedContext: false);

                // The element type selects the IStandardResponseDto overload of Map.
                List<SkuStandardUiModel> skuStandards = brandItemSkuResponse
                    .Standards
                    .Select(i => Map(i))
                    .ToList();

                SkuStandardGridViewModel.SetData(
                    new ImprovedObservableCollection<SkuStandardUiModel>(skuStandards));

                // Each template is mapped through the overload that also decides, from the SKU
                // status, whether a job may be started.
                List<SkuColorQualityTemplateUiModel> cqJobTemplates = brandItemSkuResponse
                    .CqJobTemplates
                    .Select(i => Map(i))
                    .ToList();

                SkuColorQualityTemplateGridViewModel.SetData(
                    new ImprovedObservableCollection<SkuColorQualityTemplateUiModel>(
                        cqJobTemplates));

                // With no images, the grids keep their new data and only the carousel is emptied.
                if (!brandItemSkuResponse.Images.Any())
                {
                    SetEmptySlides();
                    return;
                }

                // Slides are gathered in a separate collection and given to the carousel only
                // after all of them have finished initializing.
                ImprovedObservableCollection<ICarouselSlide> newSlides = [];
                var tasks = new Queue<Task>();
                // Each InitAsync call starts right away inside the loop, so all images load
                // concurrently; the queue only holds the tasks for the WhenAll below.
                foreach (var response in brandItemSkuResponse.Images)
                {
                    CarouselBrandAndDesignSlide carouselSlide = new(
                        brandAndDesignService: brandAndDesignService,
                        logger: logger,
                        imageOid: response.Oid,
                        caption: response.Name);
                    newSlides.Add(carouselSlide);
                    Task initTask = carouselSlide.InitAsync(
                        ct: CancellationToken.None);
                    tasks.Enqueue(initTask);
                }


                // If any slide fails to initialize, WhenAll rethrows, the assignment below is
                // skipped and the carousel keeps its previous slides.
                await Task.WhenAll(tasks);

                Carousel3DViewModel.Slides = newSlides;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is only logged at debug level; the user sees no error.
                logger.Debug("UpdateSlidesAsync cancelled.");
            }
            catch (Exception ex)
            {
                // Any other failure goes to the shared error helper, tagged with the
                // BrandAndDesign module and this method's name.
                ShowErrorAndLogDetails(
                    logger,
                    ex,
                    ColibriModule.ColibriModuleEnum.BrandAndDesign,
                    $"{nameof(LoadAsync)}");
            }
            finally
            {
                // Visibility follows whatever slides the carousel holds at the end. For example,
                // three loaded images give Count 3, so the carousel is shown, while an error keeps
                // the earlier slides and their visibility.
                DisplayCarousel3DViewModel = Carousel3DViewModel.Slides.Count > 0;
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }
            }
        }

        /// <summary>
        /// The StartJobModel reuses the template's Oid. Starting a job is allowed only when the
        /// selected SKU is Approved; LoadAsync has already checked that the SKU is not null.
        /// </summary>
        private SkuColorQualityTemplateUiModel Map(
            IColorQualityTemplateResponseDto i)
        {
            return new SkuColorQualityTemplateUiModel(
                oid: i.Oid,
                name: i.Name,
                owner: i.JobOwner,
                modifiedAt: i.ModifiedAt,
                startJobModel: new StartJobModel(
                        oid: i.Oid,
                        isStartJobAllowed: SelectedSku.Status == BrandLifeCycleStatus.Approved));
        }

        private SkuStandardUiModel Map(IStandardResponseDto i)
        {
            // The standard's preview RGB goes through the calculator's GetRgb and then
            // ColorPreview to produce the grid's color preview value; the CIE L, a and b values
            // are copied as they are.
            var standardRgb = i.PreviewRgb;
            var standardRgbPreview = colorCoordinateCalculator
                    .GetRgb(standardRgb.R, standardRgb.G, standardRgb.B);
            var standardRgbHex = colorCoordinateCalculator.ColorPreview(standardRgbPreview);

            return new SkuStandardUiModel(
                oid: i.Oid,
                colorPreview: standardRgbHex,
            name: i.Name,
                cieL: i.CieL,
                cieA: i.CieA,
                cieB: i.CieB,
                createdAt: i.CreatedAt,
                modifiedAt: i.ModifiedAt);
        }

        /// <summary>
        /// Replaces the carousel slides with a new empty collection instead of clearing the old
        /// one, and hides the carousel.
        /// </summary>
        private void SetEmptySlides()
        {
            Carousel3DViewModel.Slides = [];
            DisplayCarousel3DViewModel = false;
        }

        private async Task StartJobAsync(Guid templateOid)
        {

            // The parameters carry Root cast to IMainViewModel, which is null when Root is not
            // one, plus the SKU Oid and the template Oid.
            var startNewJobCmdParams =
                new NewColorQualityFromBrandItemCommand.NewColorQualityFromBrandItemCommandParameters(
                    Root as IMainViewModel,
                    SelectedSku.Oid,
                    templateOid);

            var startJobOperationResult = await newColorQualityFromBrandItemCommand.ExecuteAsync(
                parameters: startNewJobCmdParams,
                cancellationToken: RamphastosCancellationToken);

            // On success nothing is shown here; only a failed result reaches the modal error toast
            // with the command's message.
            if (startJobOperationResult.Success)
            {
                return;
            }

            ShowMessage(
                    message: startJobOperationResult.Message,
                    title: LiteralsResx.ERROR,
                    toastrTypeEnum: ToastrTypeEnum.Error,
                    toastrMessageTypeEnum: ToastrMessageTypeEnum.Modal,
                    e: null);
        }

        #region Events

        /// <summary>
        /// Only the "start-job" action is handled; args.Oid is the template Oid placed in
        /// StartJobModel by Map. Other action names are ignored.
        /// </summary>
        private void OnCustomAction(object sender, CustomActionEventHandlerArgs args)
        {
            try
            {
                if (args.ActionName == "start-job")
                {
                    // The handler returns at once; StartJobAsync runs on the thread pool, outside
                    // the try block, and reports failed results on its own.
                    _ = Task.Run(async () => await StartJobAsync(args.Oid));
                }

            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(
                    logger,
                    ex,
                    ColibriModule.ColibriModuleEnum.BrandAndDesign,
                    $"{nameof(OnCustomAction)}");
            }
        }

        #endregion

        #region IDispose

        /// <summary>
        /// <see href="https://learn.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose" />
        /// </summary>
        public void Dispose()
        {
            // Detaching the handler stops the grid from holding a reference to this view model
            // through its CustomAction event.
            if (SkuColorQualityTemplateGridViewModel != null)
            {
                SkuColorQualityTemplateGridViewModel.CustomAction -= OnCustomAction;
            }

        }
        #endregion

        #endregion

        #region Fields

        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IColibriLogger logger;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        /// <summary>
        /// The count of 1 lets only one LoadAsync body run at a time.
        /// </summary>
        private readonly SemaphoreSlimExtended semaphoreSlim = new(1);
        private readonly NewColorQualityFromBrandItemCommand newColorQualityFromBrandItemCommand;

        /// <summary>
        /// Backs SelectedSku; LoadAsync reads this field directly when deciding whether there is
        /// anything to load.
        /// </summary>
        private SkuUiModel sku;
        private Carousel3DViewModel carousel3DViewModel;
        private GenericGridViewModel<SkuStandardUiModel> skuStandardGridViewModel;
        private GenericGridViewModel<SkuColorQualityTemplateUiModel> skuColorQualityTemplateGridViewModel;
        private bool displayCarousel3DViewModel;

        #endregion

        /// <summary>
        /// The carousel gets default image options on each call. SelectedSku is set before the load
        /// starts so that LoadAsync sees the new SKU, and the method returns before loading has
        /// finished.
        /// </summary>
        public void Initialize(SkuUiModel skuUiModel)
        {
            Carousel3DViewModel.Initialize(
                DefaultCarouselOptionsProvider.GetDefaultForImage());
            SelectedSku = skuUiModel;

            // No token is passed, so this load can only end by finishing or by failing.
            _ = Task.Run(() => LoadAsync());
        }
    }
}
