/*
 * Wraps one row of the UISettings table as a name/value pair whose value is read and written as a
 * string through Value.
 */
using Selratia.Biz.Datasets;

#pragma warning disable

namespace Selratia.BusinessObject
{
    // ---------------- UISettings -------------------------------	
    public class UISettings : Base<
        UIFormsDS,
        UIFormsDS.UISettingsDataTable,
        UIFormsDS.UISettingsRow,
        UISettingsSet,
        UISettings>
    {
        private UISettings()
            : base()
        {
        }

        public UISettings(UISettingsSet parentSet)
            : base(parentSet.DataTable.NewUISettingsRow(), parentSet)
        {
        }

        /// <summary>
        /// The row is added to the table as it is created, so the setting exists as soon as this
        /// constructor returns.
        /// </summary>
        public UISettings(string name, string value, UISettingsSet parentSet)
            :
            base(parentSet.DataTable.AddUISettingsRow(name, value), parentSet)
        {
        }

        public UISettings(UIFormsDS.UISettingsRow UISettingsRow, UISettingsSet parentSet)
            : base(UISettingsRow, parentSet)
        {
        }

        public string Value
        {
            get
            {
                // Reads and writes the row's settingValue column directly; no conversion is done.
                return this.dataRow.settingValue;
            }
            set
            {
                this.dataRow.settingValue = value;
            }
        }
    }
}
