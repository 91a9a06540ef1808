using System.Drawing;

namespace Selratia.Biz.LocalSettings
{
    /// <summary>
    /// A font kept in the local print settings; the Windows side wraps a System.Drawing font in it.
    /// </summary>
    public interface IColibriFont
    {
        Font Font { get; }
    }
}
