using System.Data;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is ColormatchTemplateDS.Designer.cs).
/// </summary>
public partial class ColormatchTemplateDS
{
    // used by 188_SelratiaPersistence
    /// <summary>
    /// Gives every control-state table its one row (the wizard screens read row 0) and fills each
    /// column the blob left empty with the control-state classes' defaults: enabled flags true,
    /// button and edit states 0, property lists empty. TemplateData holds the template's own id
    /// and names, not a control state, and is left as loaded.
    /// </summary>
    public void InitWithDefaults()
    {
        foreach (DataTable table in Tables)
        {
            if (table == TemplateData) continue;
            if (table.Rows.Count == 0) table.Rows.Add(table.NewRow());
            foreach (DataRow row in table.Rows)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (row.IsNull(column))
                        row[column] = column.DataType == typeof(bool) ? true : column.DataType == typeof(int) ? 0 : (object)string.Empty;
                }
            }
        }
    }
}
