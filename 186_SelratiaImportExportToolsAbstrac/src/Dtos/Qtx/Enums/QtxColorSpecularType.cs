/*
 * Lists QTX specular modes; unassigned values default to SpecularIncluded (0).
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

public enum QtxColorSpecularType
{
    SpecularIncluded,
    SpecularExcluded,
    Transmission
}
