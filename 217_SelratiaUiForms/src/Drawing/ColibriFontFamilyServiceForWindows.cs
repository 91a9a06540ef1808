/*
 * Lists the installed Windows font families as ColibriFontFamily values. The list is taken once
 * and shared by all instances.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Ui.ColorQualityReportTemplateEditor.Service;

namespace Selratia.Ui.Forms.Drawing;

public class ColibriFontFamilyServiceForWindows : IColibriFontFamilyService
{
    /// <summary>
    /// The list is built when the type is first initialized. Fonts installed after that are not
    /// included.
    /// </summary>
    private static readonly IReadOnlyCollection<ColibriFontFamily> List =
        new InstalledFontCollection().Families.Select(fontFamily => new ColibriFontFamily(fontFamily.Name)).ToList();

    public IReadOnlyCollection<ColibriFontFamily> GetFontFamilies()
    {
        return List;
    }
}
