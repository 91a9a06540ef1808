/*
 * Export sample extending the abstract sample with a color preview, ingredients, substrate, print
 * info and thickness info.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSample : IExportAbstractSample
{
    string ColorPreview { get; }
    IReadOnlyCollection<IExportIngredientData> OrderedIngredients { get; }
    IExportSubstrate Substrate { get; }
    IExportPrintInfo PrintInfo { get; }
    IExportThicknessInfo ThicknessInfo { get; }
}
