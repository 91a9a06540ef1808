/*
 * Formula set choices, each carrying a StringValue equal to its name.
 */
using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

public enum FormulaSet
{
    [StringValue("COMPLETE")]
    COMPLETE,
    [StringValue("SELECTION")]
    SELECTION,
    [StringValue("PRICES")]
    PRICES
}
