/*
 * Holds the options and the slide collection for the carousel, and exposes four commands that each
 * take an int slide index and only log it at debug level. Initialize must be called before use,
 * because Options and Slides are null until then. It replaces both, leaving an empty slide
 * collection that the caller fills afterwards.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.Carousel3D.Interface;
using Selratia.Ui.Widgets.Carousel3D.options;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.Carousel3D.ViewModels
{
    public class Carousel3DViewModel : RamphastosViewModel
    {
        private readonly IColibriLogger logger;

        [DInject]
        public Carousel3DViewModel(IColibriLogger logger)
        {
            WatchPropertyChanges = false;
            this.logger = logger;
        }

        public void Initialize(CarouselOptions carouselOptions)
        {
            Options = carouselOptions;

            // Every call to Initialize discards any slides added before it.
            Slides = new ImprovedObservableCollection<ICarouselSlide>();
        }

        private CarouselOptions options;
        public CarouselOptions Options
        {
            get => options;
            set => SetValue(ref options, value);
        }

        private ImprovedObservableCollection<ICarouselSlide> slides;
        public ImprovedObservableCollection<ICarouselSlide> Slides
        {
            get => slides;
            set => SetValue(ref slides, value);
        }

        private RamphastosCommand lastSlideCommand;
        /// <summary>
        /// Through the ?? operator, the command is created on first read. CreateValueCommand
        /// receives the field by ref, so later reads return the cached command. The other three
        /// commands follow the same pattern.
        /// </summary>
        public RamphastosCommand LastSlideCommand => lastSlideCommand ?? CreateValueCommand<int>(ref lastSlideCommand, index =>
        {
            logger.DebugFormat("LastSlideCommand : index = {0}", index);
        });

        private RamphastosCommand beforeChangeCommand;
        public RamphastosCommand BeforeChangeCommand => beforeChangeCommand ?? CreateValueCommand<int>(ref beforeChangeCommand, index =>
        {
            logger.DebugFormat("BeforeChangeCommand : index = {0}", index);
        });

        private RamphastosCommand selectedClickCommand;
        public RamphastosCommand SelectedClickCommand => selectedClickCommand ?? CreateValueCommand<int>(ref selectedClickCommand, index =>
        {
            logger.DebugFormat("SelectedClickCommand : index = {0}", index);
        });

        private RamphastosCommand slideChangedCommand;
        public RamphastosCommand SlideChangedCommand => slideChangedCommand ?? CreateValueCommand<int>(ref slideChangedCommand, index =>
        {
            logger.DebugFormat("SlideChangedCommand : index = {0}", index);
        });
    }
}
