/*
 * Edit view model for a boolean custom property: it stores the value as the text form of a bool,
 * toggles it through a command, and ignores changes unless updating is allowed.
 */
using System.Globalization;
using Selratia.Domain.Constants;
using Selratia.Domain.Search;
using ObriLin.Core.Commands;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class EditBoolPropertyViewModel : BasePropertyViewModel
    {
        private bool isUpdateAllowed;
        private bool isReadAllowed;
        private RamphastosVoidCommand checkCommand;

        public EditBoolPropertyViewModel(SearchCustomProperty property) : base(property)
        {
            // A blank value starts as false, so the first toggle has a value to negate.
            if (string.IsNullOrWhiteSpace(Property.PropertyValue))
            {
                Property.PropertyValue = bool.FalseString;
            }
        }

        public bool? PropertyValue
        {
            // Text that bool.TryParse rejects reads as null.
            get => bool.TryParse(Property?.PropertyValue, out var result)
                ? result
                : (bool?)null;
            set
            {
                if (IsUpdateAllowed == false)
                {
                    return;
                }

                if (value == null)
                {
                    Property.PropertyValue = null;
                    return;
                }

                // A bool's string form is True or False whatever culture is passed.
                Property.PropertyValue = value.Value.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// These overrides keep their own fields, separate from the base class's, and the virtual
        /// base members read them.
        /// </summary>
        public override bool IsUpdateAllowed
        {
            get => isUpdateAllowed;
            set => SetValue(ref isUpdateAllowed, value);
        }

        public override bool IsReadAllowed
        {
            get => isReadAllowed;
            set => SetValue(ref isReadAllowed, value);
        }

        public RamphastosVoidCommand CheckCommand =>
            CreateCommand(
               ref checkCommand,
               () => CheckCheckbox(),
                nameof(CheckCommand));

        private void CheckCheckbox()
        {
            if (IsUpdateAllowed == false)
            {
                return;
            }
            // Negating null stays null, so an unparseable value is cleared rather than toggled; a
            // stored False becomes True.
            PropertyValue = !PropertyValue;
        }
    }
}
