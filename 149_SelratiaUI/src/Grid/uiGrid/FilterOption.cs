/*
 * Holds a column's filter settings: a type string and, for list-style filters, the value/label
 * pairs offered to the user. ColumnDefiniton.filter carries one of these. Both properties start
 * null and are written through SetValue.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Notification;
using Newtonsoft.Json;
using ObriLin.Core.Sync;

namespace Selratia.Ui.Grid.uiGrid
{
    [IgnoreChangesOnMissingProperties]
    public class FilterOption : NotifyingObject
    {
        private string privateType;

        public string type
        {
            get
            {
                return privateType;
            }
            set
            {
                SetValue(ref privateType, value);
            }
        }

        private List<FilterSelectOptions> privateSelectOptions;
        public List<FilterSelectOptions> selectOptions
        {
            get
            {
                return privateSelectOptions;
            }
            set
            {
                SetValue(ref privateSelectOptions, value);
            }
        }
    }
}
