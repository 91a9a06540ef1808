/*
 * Five selectable coordinate options; declaration order gives them values 0 to 4.
 */
using Selratia.Domain.Extensions;

namespace Selratia.Ui.CieLabDefinition.Models
{
    public enum CieCoordinateSelectionEnum
    {
        Lab,
        Lch,
        XYZ,
        Yxy,       
        RGB
    }
}
