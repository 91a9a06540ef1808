using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is ColormatchTemplateDS.Designer.cs).
/// </summary>
public partial class ColormatchTemplateDS
{
    // used by ColormatchTemplateBO: the compressor reads and writes the blob form;
    // state and key are set only by the state-backed constructor, and FireChangedEvent does
    // nothing without them.
    private readonly IStreamCompressor streamCompressor;
    private readonly State state;
    private readonly string key;

    [DInject]
    public ColormatchTemplateDS(IStreamCompressor streamCompressor) : this()
    {
        this.streamCompressor = streamCompressor;
    }

    [Obsolete("Obsolete")]
    public ColormatchTemplateDS(IStreamCompressor streamCompressor, SerializationInfo info, StreamingContext context) : this(info, context)
    {
        this.streamCompressor = streamCompressor;
    }

    public ColormatchTemplateDS(IStreamCompressor streamCompressor, State state, string key) : this(streamCompressor)
    {
        this.state = state;
        this.key = key;
    }

    public ColormatchTemplateDS(IStreamCompressor streamCompressor, string compressedData) : this(streamCompressor)
    {
        Set(compressedData);
    }

    /// <summary>
    /// A copy whose rows start with no pending changes; state and key are not copied.
    /// </summary>
    public ColormatchTemplateDS(IStreamCompressor streamCompressor, ColormatchTemplateDS colormatchTemplate) : this(streamCompressor)
    {
        Merge(colormatchTemplate);
        AcceptChanges();
    }

    public void Set(string compressedData)
    {
        using (var stream = streamCompressor.DeCompressIntoStream(compressedData))
        {
            Set(new StreamReader(stream, Encoding.UTF8));
        }
    }

    public void Set(ColormatchTemplateDS colormatchTemplate)
    {
        Clear();
        Merge(colormatchTemplate);
        AcceptChanges();
        FireChangedEvent();
    }

    public void Set(TextReader stream)
    {
        Clear();
        ReadXml(stream);
        AcceptChanges();
        FireChangedEvent();
    }

    public string GetCompressedData()
    {
        return streamCompressor.Compress(this);
    }

    /// <summary>
    /// Puts this set into the UI state under its key, so that other views see the change.
    /// </summary>
    public void FireChangedEvent()
    {
        if (state != null && key != null)
        {
            state[key] = this;
        }
    }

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
