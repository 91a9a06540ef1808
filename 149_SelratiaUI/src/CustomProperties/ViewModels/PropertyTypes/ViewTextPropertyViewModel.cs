/*
 * Shows a multi-line text property. It exposes the display value as text and a row count that
 * defaults to 1. It also exposes a pixel height that the edit view model's helper computes from
 * those rows.
 */
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewTextPropertyViewModel : BasePropertyViewModel
    {
        public ViewTextPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        public string PropertyValue => Property?.DisplayValue ?? "";
        public int Rows => Property?.GetNumberOfTextRows() ?? 1;
        public string Height => EditTextPropertyViewModel.GetHeightInPixel(Rows);
    }
}
