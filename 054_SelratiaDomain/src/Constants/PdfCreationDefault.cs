/*
 * Header and footer padding defaults for PDF creation, two points each.
 */
namespace Selratia.Domain.Constants;

public static class PdfCreationDefault
{
    public const int PaddingForHeaderInPoint = 2;
    public const int PaddingForFooterInPoint = 2;
}
