/*
 * Can size units for an import/export format; PoundCan alone lacks a StringValue attribute.
 */
using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

public enum CanSizeUnit
{
    [StringValue("KG")]
    KG,
    [StringValue("GR")]
    GR,
    [StringValue("MG")]
    MG,
    [StringValue("LT")]
    LT,
    [StringValue("ML")]
    ML,
    PoundCan
}
