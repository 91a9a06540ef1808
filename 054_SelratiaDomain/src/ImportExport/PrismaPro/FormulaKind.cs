/*
 * Formula kinds whose StringValue text is mixed case, unlike the uppercase member names.
 */
using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

public enum FormulaKind
{
    [StringValue("Collection")]
    COLLECTION,
    [StringValue("Customer")]
    CUSTOMER,
    [StringValue("Order")]
    ORDER
}
