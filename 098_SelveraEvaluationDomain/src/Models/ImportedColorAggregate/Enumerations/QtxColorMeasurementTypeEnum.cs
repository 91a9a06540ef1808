/*
 * Lists QTX color measurement kinds: reflectance, transmission or coordinate data.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum QtxColorMeasurementTypeEnum
{
    Reflectance,
    Transmission,
    Coordinate
}
