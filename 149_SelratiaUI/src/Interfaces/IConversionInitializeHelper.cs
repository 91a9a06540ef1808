/*
 * Supplies the conversion models as a list, plus a flag for whether at least one entry is allowed.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Abstractions;

namespace Selratia.Ui.Interfaces
{
    public interface IConversionInitializeHelper
    {
        IList<Ui.ConversionTools.Parent.Models.IConversionUiModel> GetConversionModels();

        bool AtLeastOneEntryAllowed { get; }

    }
}
