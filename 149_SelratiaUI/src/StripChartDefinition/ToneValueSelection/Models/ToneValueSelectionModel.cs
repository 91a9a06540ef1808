/*
 * A get-only pairing of a colour preview string with the selection entries shown on one dialog
 * tab; the entry list itself can still be changed.
 */
using System.Collections.Generic;
using Selratia.Ui.MultipleSelection.Models;

namespace Selratia.Ui.StripChartDefinition.ToneValueSelection.Models
{
    public class ToneValueSelectionModel
    {
        public ToneValueSelectionModel(string colorPreview, List<SelectionModel> selectionModels)
        {
            ColorPreview = colorPreview;
            SelectionModels = selectionModels;
        }

        public string ColorPreview { get; }

        public List<SelectionModel> SelectionModels { get; }
    }
}
