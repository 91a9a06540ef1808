/*
 * One carousel slide described by source, background, caption and text strings.
 */
namespace Selratia.Ui.Widgets.Carousel3D.Interface
{
    public interface ICarouselSlide
    {
        string src { get; }
        string bg { get; }
        string caption { get; }
        string text { get; }
    }
}
