/*
 * Pairs an INK_DISPLAY_TYPE value with a name string; both are set in the constructor and are
 * read-only afterwards.
 */
using Selratia.Domain.Constants;

namespace Selratia.Ui.ImportExport.Ifsx;
public class InkDisplayTypeMode
{
    public InkDisplayTypeMode(INK_DISPLAY_TYPE inkDisplayType, string name)
    {
        InkDisplayType = inkDisplayType;
        Name = name;
    }

    public INK_DISPLAY_TYPE InkDisplayType { get;  }
    public string Name { get;}
}
