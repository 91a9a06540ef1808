/*
 * Shows a real-number property by parsing its stored text with the invariant culture, so a dot is
 * the decimal separator.
 */
using Selratia.CustomProperties.Abstractions;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Search;
using System.Globalization;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewRealPropertyViewModel : BasePropertyViewModel
    {
        public ViewRealPropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }
        /// <summary>
        /// Text that does not parse gives null, as does a missing property. For example, "1.5"
        /// gives 1.5, while "1,5" gives null.
        /// </summary>
        public double? PropertyValue => double.TryParse(Property?.PropertyValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
    }
}
