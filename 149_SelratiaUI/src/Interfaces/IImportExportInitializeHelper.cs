/*
 * Supplies a list of importer models and reports whether at least one entry is allowed.
 */
using Selratia.Ui.ImportExport.Parent.Models;
using System.Collections.Generic;

namespace Selratia.Ui.Interfaces;

public interface IImportExportInitializeHelper
{
    IList<IImportExportModel> GetImporterModels();
    bool AtLeastOneEntryAllowed { get; }
}
