/*
 * Represents a plain carousel slide whose four string properties are publicly settable and raise
 * change notifications through SetValue. Which of src or bg the carousel uses depends on the
 * sourceProp of the carousel options.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Ui.Widgets.Carousel3D.Interface;

namespace Selratia.Ui.Widgets.Carousel3D
{
    public class CarouselSlide : NotifyingObject, ICarouselSlide
    {
        private string privateSrc;
        public string src
        {
            get => privateSrc;
            set => SetValue(ref privateSrc, value);
        }

        private string privateBg;
        public string bg
        {
            get => privateBg;
            set => SetValue(ref privateBg, value);
        }

        private string privateCaption;
        public string caption
        {
            get => privateCaption;
            set => SetValue(ref privateCaption, value);
        }

        private string privateText;
        public string text
        {
            get => privateText;
            set => SetValue(ref privateText, value);
        }
    }
}
