/*
 * One choice in a select-style column filter, pairing the stored value with the label shown to the
 * user. FilterOption.selectOptions holds a list of these, and both strings start null.
 */
using Selratia.Domain.Abstractions.Notification;
using ObriLin.Core.Sync;

namespace Selratia.Ui.Grid.uiGrid
{
    [IgnoreChangesOnMissingProperties]
    public class FilterSelectOptions : NotifyingObject
    {
        private string privateValue;

        public string value
        {
            get
            {
                return privateValue;
            }
            set
            {
                SetValue(ref privateValue, value);
            }
        }

        private string privateLabel;
        public string label
        {
            get
            {
                return privateLabel;
            }
            set
            {
                SetValue(ref privateLabel, value);
            }
        }
    }
}
