using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Fixed Oids of the default report templates: the default job template and the default standard,
/// when they hold no report settings of their own, use the template under these Oids. These are
/// the ids the default report templates take; the templates themselves are not seeded
/// (InitialData.GetReportSettings), so the values are new fixed ids and must never change.
/// </summary>
public static class ReportTemplate
{
    public static readonly Guid DefaultJobReportTemplateOid = new Guid("{51B95514-6B88-4656-A524-6F6193A355EB}");
    public static readonly Guid DefaultStandardReportTemplateOid = new Guid("{393B9D39-DFFA-4FE7-A658-063A4CD1509E}");
}
