/*
 * Produces a new CarouselOptions on each call, filled with shared defaults. The two results differ
 * only in sourceProp: "src" for image slides and null for background-colour slides.
 */
namespace Selratia.Ui.Widgets.Carousel3D.options
{
    public static class DefaultCarouselOptionsProvider
    {
        public static CarouselOptions GetDefaultForImage()
        {
            CarouselOptions carouselOption = new CarouselOptions();
            SetDefault(carouselOption);

            carouselOption.sourceProp = "src";

            return carouselOption;
        }

        public static CarouselOptions GetDefaultForBackground()
        {
            CarouselOptions carouselOption = new CarouselOptions();
            SetDefault(carouselOption);

            // Set to null explicitly so that the carousel takes each slide from bg. This matches
            // the value a new CarouselOptions already has.
            carouselOption.sourceProp = null;

            return carouselOption;
        }

        /// <summary>
        /// autoRotationSpeed is not set here, so it keeps the int default of 0.
        /// </summary>
        private static void SetDefault(CarouselOptions carouselOptions)
        {
            carouselOptions.visible = 3;
            carouselOptions.perspective = 35;
            carouselOptions.startSlide = 0;
            carouselOptions.border = 3;
            carouselOptions.dir = "ltr";
            carouselOptions.width = 200;
            carouselOptions.height = 169;
            carouselOptions.space = 150;
            carouselOptions.loop = true;
            carouselOptions.controls = true;
        }
    }
}
