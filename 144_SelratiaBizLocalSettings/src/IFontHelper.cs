/*
 * Declares the conversion of an IColibriFont to and from a string, plus creation of a default
 * font.
 */
namespace Selratia.Biz.LocalSettings
{
    public interface IFontHelper
    {
        string Serialize(IColibriFont font);
        IColibriFont Deserialize(string fontString);
        IColibriFont CreateDefaultFont();
    }
}
