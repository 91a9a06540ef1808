/*
 * Lists QTX measurement kinds; default (0) is Reflectance, FourAngle is 4.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

public enum QtxColorMeasurementType
{
    Reflectance,
    Transmission,
    Coordinate,
    Unassigned,
    FourAngle
}
