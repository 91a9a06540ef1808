/*
 * Shows a brand's images in a 3D carousel. Initialize first sets the carousel's default image
 * options and then sets SelectedBrand. The SelectedBrand setter starts UpdateSlidesAsync on the
 * thread pool without awaiting it. That method hides the carousel, asks the brand-and-design
 * service for the brand's details, builds one carousel slide per image and waits for every slide
 * to initialize. It then swaps in the new slide collection and shows the carousel only if that
 * collection holds slides. A missing brand, no images, cancellation or any exception all end in
 * SetEmptySlides, which leaves the carousel empty and hidden.
 */
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.Carousel3D;
using Selratia.Ui.Widgets.Carousel3D.Interface;
using Selratia.Ui.Widgets.Carousel3D.options;
using Selratia.Ui.Widgets.Carousel3D.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class BrandPreviewViewModel : RamphastosViewModel
{
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly IColibriLogger logger;

    public BrandPreviewViewModel(
        IBrandAndDesignService brandAndDesignService,
        IColibriLogger logger,
        Carousel3DViewModel carousel3DViewModel)
    {
        this.brandAndDesignService = brandAndDesignService;
        this.logger = logger;
        WatchPropertyChanges = false;
        Carousel3DViewModel = carousel3DViewModel;
    }

    #region Properties

    #region SelectedBrand

    private BrandUiModel brand;

    /// <summary>
    /// Carousel options are set before SelectedBrand because the setter immediately starts loading
    /// slides into that carousel.
    /// </summary>
    public void Initialize(BrandUiModel brandUiModel)
    {
        Carousel3DViewModel.Initialize(DefaultCarouselOptionsProvider.GetDefaultForImage());
        SelectedBrand = brandUiModel;
    }

    public BrandUiModel SelectedBrand
    {
        get => brand;
        private set
        {
            SetValue(ref brand, value);

            // The discarded task lets the setter return at once. UpdateSlidesAsync catches its own
            // exceptions. Every assignment starts another load, even one that sets the same brand
            // again, because this line runs whatever SetValue does.
            _ = Task.Run(() => UpdateSlidesAsync(RamphastosCancellationToken));
        }
    }

    #endregion SelectedBrand

    #region CustomPropertiesCount
    /// <summary>
    /// Yields 0 when no brand is selected or when the brand's custom-property collection is null.
    /// </summary>
    public int CustomPropertiesCount => SelectedBrand?.CustomPropertiesAsReadOnly?.Count ?? 0;
    #endregion CustomPropertiesCount

    #region Carousel3DViewModel

    private Carousel3DViewModel carousel3DViewModel;

    public Carousel3DViewModel Carousel3DViewModel
    {
        get => carousel3DViewModel;
        private set => SetValue(ref carousel3DViewModel, value);
    }

    #endregion Carousel3DViewModel

    #region DisplayCarousel3DViewModel

    private bool displayCarousel3DViewModel;

    public bool DisplayCarousel3DViewModel
    {
        get => displayCarousel3DViewModel;
        private set => SetValue(ref displayCarousel3DViewModel, value);
    }

    #endregion DisplayCarousel3DViewModel

    #endregion Properties

    #region Methods

    private async Task UpdateSlidesAsync(CancellationToken cancellationToken)
    {
        try
        {
            // Hidden first so the previous brand's slides are not shown while the new details
            // load.
            DisplayCarousel3DViewModel = false;

            if (cancellationToken.IsCancellationRequested)
            {
                SetEmptySlides();
                return;
            }

            // An empty Oid is treated the same as no brand, so the service is never called for it.
            if (brand is null || Guid.Empty == brand.Oid)
            {
                SetEmptySlides();
                return;
            }

            var brandDetails = await brandAndDesignService
                .GetBrandDetailsAsync(brand.Oid, cancellationToken)
                .ConfigureAwait(false);

            if ((brandDetails?.Images is null)
                || !brandDetails.Images.Any()
                || cancellationToken.IsCancellationRequested)
            {
                SetEmptySlides();
                return;
            }

            ImprovedObservableCollection<ICarouselSlide> newSlides = [];
            Queue<Task> tasks = [];
            foreach (var image in brandDetails.Images)
            {
                var imageSlide = new CarouselBrandAndDesignSlide(
                    brandAndDesignService,
                    logger,
                    image.Oid,
                    image.Name);

                // Slides initialize with no cancellation token, so they run to completion even if
                // the view model's token is cancelled. The check after the slides are assigned
                // handles that case.
                Task t = imageSlide.InitAsync(CancellationToken.None);
                tasks.Enqueue(t);

                newSlides.Add(imageSlide);
            }

            // If any slide's InitAsync throws, WhenAll rethrows the error and the general catch
            // clears the carousel, discarding the slides that did load.
            await Task.WhenAll(tasks);
            Carousel3DViewModel.Slides = newSlides;

            // Example: a brand with 3 images yields 3 slides, and DisplayCarousel3DViewModel
            // becomes true.
            DisplayCarousel3DViewModel = newSlides.Count > 0;

            if (cancellationToken.IsCancellationRequested)
            {
                SetEmptySlides();
            }
        }
        catch (OperationCanceledException)
        {
            logger.Debug("UpdateSlidesAsync cancelled.");
            SetEmptySlides();
        }
        catch (Exception ex)
        {
            logger.ErrorFormat("Error: '{0}'.", ex);
            SetEmptySlides();
        }
    }

    /// <summary>
    /// Assigns a new empty collection instead of clearing the current one, so the carousel receives
    /// a different slides object.
    /// </summary>
    private void SetEmptySlides()
    {
        Carousel3DViewModel.Slides = [];
        DisplayCarousel3DViewModel = false;
    }

    #endregion Methods
}
