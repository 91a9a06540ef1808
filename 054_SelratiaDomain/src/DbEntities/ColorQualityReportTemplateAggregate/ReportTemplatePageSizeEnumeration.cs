/*
 * Paper sizes offered for report templates, covering ISO A and B series, architectural sizes and
 * letter-style formats; values are implicit, so inserting a member renumbers those after it.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplatePageSizeEnumeration
    {
        A0,
        A1,
        A2,
        A3,
        A4,
        A5,
        A6,
        A7,
        A8,
        A9,
        A10,
        ArchA,
        ArchB,
        ArchC,
        ArchD,
        ArchE,
        B0,
        B1,
        B2,
        B3,
        B4,
        B5,
        Flsa,
        HalfLetter,
        Ledger,
        Legal,
        Letter,
        Letter11x17
    }
}
