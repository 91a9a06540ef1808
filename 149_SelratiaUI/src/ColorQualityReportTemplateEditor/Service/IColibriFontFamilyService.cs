/*
 * Returns ColibriFontFamily entries as a read-only collection that callers cannot add to.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Service
{
    public interface IColibriFontFamilyService
    {
        IReadOnlyCollection<ColibriFontFamily> GetFontFamilies();
    }
}
