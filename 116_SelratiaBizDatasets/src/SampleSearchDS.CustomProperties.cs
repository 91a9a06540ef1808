using System.Collections.Generic;

namespace Selratia.Biz.Datasets {
    // Hand-kept (used by the classic client: StandardSearchForm hands the saved custom property criteria
    // to PropertiesBO.SetValues): the rows as property type ID -> value, the form
    // StandardSearchForm.CopyToTable writes them in (PropertyType_ID, Value). Rows without a
    // property type ID are left out; a repeated ID keeps its last value.
    public partial class SampleSearchDS {
        public partial class CustomPropertiesDataTable {
            public IDictionary<string, string> Dictionary {
                get {
                    var values = new Dictionary<string, string>();
                    foreach (CustomPropertiesRow row in this.Rows) {
                        if (row.RowState == System.Data.DataRowState.Deleted || row.IsPropertyType_IDNull()) {
                            continue;
                        }
                        values[row.PropertyType_ID] = row.IsValueNull() ? null : row.Value;
                    }
                    return values;
                }
            }
        }
    }
}
