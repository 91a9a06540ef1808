/*
 * Immutable pair of integer column and row coordinates for one print chart cell.
 */
namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class ColorQualityPrintChartPosition
{
    public ColorQualityPrintChartPosition(int xCoord, int yCoord)
    {
        XCoord = xCoord;
        YCoord = yCoord;
    }

    public int XCoord { get; }
    public int YCoord { get; }
}
