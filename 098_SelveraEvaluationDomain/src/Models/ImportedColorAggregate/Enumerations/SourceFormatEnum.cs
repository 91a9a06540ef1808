/*
 * Lists the source formats of imported colors: Qtx, Cxf and Mes.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum SourceFormatEnum
{
    Qtx,
    Cxf,
    Mes
}
