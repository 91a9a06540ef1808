/*
 * Binds a multi-line text editor and sizes it from the number of text rows the property reports.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditTextPropertyViewModel : BasePropertyViewModel
    {
        public EditTextPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public string PropertyValue
        {
            get => Property?.PropertyValue;

            set
            {
                Property.PropertyValue = value;
                // Rows depends on the text, so the setter announces it after every change.
                OnPropertyChanged("Rows");
            }
        }

        public int Rows => Property?.GetNumberOfTextRows() ?? 1;

        public string Height => GetHeightInPixel(Rows);

        public static string GetHeightInPixel(int rows)
        {
            // Example: 3 rows gives 51, returned as "51px".
            var pixel = rows * 17; // 1 Row is 17 Pixel@100% Zoom
            return $"{pixel}px";
        }
    }
}
