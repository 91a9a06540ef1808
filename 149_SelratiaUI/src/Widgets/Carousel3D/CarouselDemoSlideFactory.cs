/*
 * Builds two fixed demo collections of six CarouselSlide items each. In one, every slide has a
 * background colour, a caption and placeholder text but no src. In the other, every slide has an
 * image path and a caption but no bg or text. Each call creates a new collection and new slides,
 * so a caller may add, remove or edit items without affecting later calls. The colour set fits
 * options from GetDefaultForBackground, where sourceProp is null, so the carousel draws each slide
 * from bg.
 */
using Selratia.Ui.Widgets.Carousel3D.Interface;
using Selratia.Framework.Collections;

namespace Selratia.Ui.Widgets.Carousel3D
{
    public static class CarouselDemoSlideFactory
    {
        /// <summary>
        /// src is left null on these slides, so they only display correctly with options whose
        /// sourceProp is null.
        /// </summary>
        public static ImprovedObservableCollection<ICarouselSlide> CreateDefaultBgSlides()
        {
            ImprovedObservableCollection<ICarouselSlide> slides = new ImprovedObservableCollection<ICarouselSlide>
            {
                new CarouselSlide
                {
                    // Colours are CSS rgba strings with full opacity, passed unchanged as the
                    // slide's bg value.
                    bg = "rgba(112, 200, 192, 1)",
                    caption = "CAPTION 1",
                    text = "TEXT PLACEHOLDER"
                },
                new CarouselSlide
                {
                    bg = "rgba(246, 133, 31, 1)",
                    caption = "CAPTION 2",
                    text = "TEXT PLACEHOLDER"
    },
                new CarouselSlide
                {
                    bg = "rgba(199, 16, 64, 1)",
                    caption = "CAPTION 3",
                    text = "TEXT PLACEHOLDER"
                },
                new CarouselSlide
                {
                    bg = "rgba(181, 189, 0, 1)",
                    caption = "CAPTION 4",
                    text = "TEXT PLACEHOLDER"
                },
                new CarouselSlide
                {
                    bg = "rgba(36, 19, 95, 1)",
                    caption = "CAPTION 5",
                    text = "TEXT PLACEHOLDER"
                },
                new CarouselSlide
                {
                    bg = "rgba(153, 17, 153, 1)",
                    caption = "CAPTION 6",
                    text = "TEXT PLACEHOLDER"
                }
            };

            return slides;
        }

        /// <summary>
        /// Six image slides whose src paths are served through the ObriLin file route, for use
        /// with GetDefaultForImage, where sourceProp is "src".
        /// </summary>
        public static ImprovedObservableCollection<ICarouselSlide> CreateDefaultImageSlides()
        {
            ImprovedObservableCollection<ICarouselSlide> slides = new ImprovedObservableCollection<ICarouselSlide>
            {
                new CarouselSlide
                {
                    // These paths are site-relative, so they resolve against the host that serves
                    // the page. Each svg must exist under style/images for its slide to show an
                    // image.
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/color-spec.svg",
                    caption = "CAPTION 1"
                },
                new CarouselSlide
                {
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/color-match.svg",
                    caption = "CAPTION 2"
                },
                new CarouselSlide
                {
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/color-quality.svg",
                    caption = "CAPTION 3"
                },
                new CarouselSlide
                {
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/color-tint.svg",
                    caption = "CAPTION 4"
                },
                new CarouselSlide
                {
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/color-viz.svg",
                    caption = "CAPTION 5"
                },
                new CarouselSlide
                {
                    src = "/ramphastos/File/Colibri.Ui/Colibri.Ui/style/images/evaluation.svg",
                    caption = "CAPTION 6"
                },
        };

            return slides;
        }
    }
}
