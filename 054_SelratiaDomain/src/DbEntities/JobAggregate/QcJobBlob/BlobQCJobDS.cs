/*
 * Holds a QC job blob as a typed DataSet of six named tables, loaded either by copying another
 * instance or by reading UTF-8 XML that the injected IStreamCompressor decompresses from a string,
 * and saved by handing the whole DataSet to that compressor. The constructors and InitClass create
 * the tables, and the deserialization paths rebuild typed tables from a plain DataSet. InitVars
 * keeps the cached table fields pointing at the tables actually held in base.Tables, and
 * SchemaChanged calls it again whenever a table is removed. BlobRow wraps one row of the Blob
 * table, and its typed column getters turn a DBNull cast failure into a StrongTypingException.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

[Serializable]
[DesignerCategory("code")]
[ToolboxItem(true)]
[XmlSchemaProvider("GetTypedDataSetSchema")]
[XmlRoot("BlobQCJobDS")]
[HelpKeyword("vs.data.DataSet")]
public partial class BlobQCJobDS : DataSet
{
    /// <summary>
    /// Assigned only by the injecting constructor, so an instance built through the parameterless
    /// constructor or Clone has no compressor, and Set(string) and GetCompressedData need one built
    /// by injection.
    /// </summary>
    private readonly IStreamCompressor streamCompressor;
    /// <summary>
    /// Cached references to the six tables, set by InitClass and rebound by InitVars so the typed
    /// properties return the tables currently in base.Tables, or null when a table is absent.
    /// </summary>
    private BlobDataTable tableBlob;
    private TabAttributesDataTable tableTabAttributes;
    private VisibilityDataTable tableVisibility;
    private AttributePrecisionDataTable tableAttributePrecision;
    private StatisticsTabAttributesDataTable tableStatisticsTabAttributes;
    private StatisticsAttributePrecisionDataTable tableStatisticsAttributePrecision;
    /// <summary>
    /// Backing field for the overridden SchemaSerializationMode; InitClass sets it to IncludeSchema
    /// and Clone copies it to the copy.
    /// </summary>
    private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

    /// <summary>
    /// Chains to the parameterless constructor so all six tables exist before the compressor is
    /// stored.
    /// </summary>
    [DInject]
    public BlobQCJobDS(IStreamCompressor streamCompressor)
        : this()
    {
        this.streamCompressor = streamCompressor;
    }
    /// <summary>
    /// Clear empties every table so rows from an earlier load are not kept beside the merged ones,
    /// and AcceptChanges then marks the merged rows Unchanged so the fresh copy does not report
    /// pending edits.
    /// </summary>
    public void Set(BlobQCJobDS blobQcJobDs)
    {
        Clear();
        Merge(blobQcJobDs);
        AcceptChanges();
    }
    
    /// <summary>
    /// The decompressed stream is read as UTF-8 XML through Set(TextReader), and the using block
    /// disposes it once reading has finished.
    /// </summary>
    public void Set(string compressedData)
    {
        using (var inputStream = streamCompressor.DeCompressIntoStream(compressedData))
        {
            Set(new StreamReader(inputStream, System.Text.Encoding.UTF8));
        }
    }

    /// <summary>
    /// ReadXml fills the existing typed tables after Clear has emptied them, and AcceptChanges
    /// makes the loaded rows the baseline state.
    /// </summary>
    public void Set(TextReader stream)
    {
        Clear();
        ReadXml(stream);
        AcceptChanges();
    }
    
    /// <summary>
    /// The returned string comes from streamCompressor.Compress applied to the whole DataSet, the
    /// counterpart of the decompression in Set(string).
    /// </summary>
    public string GetCompressedData()
    {
        var m_stream = new MemoryStream();
        WriteXml(m_stream);
        return streamCompressor.Compress(this);
    }

    /// <summary>
    /// BeginInit and EndInit bracket the table creation. The handler is attached only after
    /// InitClass has added the tables, so those additions do not reach SchemaChanged.
    /// </summary>
    public BlobQCJobDS()
    {
        BeginInit();
        InitClass();
        CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
        base.Tables.CollectionChanged += schemaChangedHandler;
        base.Relations.CollectionChanged += schemaChangedHandler;
        EndInit();
    }

    /// <summary>
    /// Deserialization constructor; passing false to the base keeps it from building the schema, so
    /// this body restores the tables either from binary data or from the serialized XML schema.
    /// </summary>
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    protected BlobQCJobDS(SerializationInfo info, StreamingContext context)
        : base(info, context, false)
    {
        // In binary form the base has already restored the tables, so only the cached fields are
        // rebound, with InitVars(false) skipping each table's own InitVars.
        if (IsBinarySerialized(info, context))
        {
            InitVars(false);
            CollectionChangeEventHandler binaryHandler = SchemaChanged;
            Tables.CollectionChanged += binaryHandler;
            Relations.CollectionChanged += binaryHandler;
            return;
        }

        // The schema string stored under the "XmlSchema" entry drives both branches below.
        var strSchema = (string)info.GetValue("XmlSchema", typeof(string))!;
        // With IncludeSchema the schema is loaded into a plain DataSet first so its tables can be
        // wrapped in typed tables before merging; with ExcludeSchema the schema is read straight
        // into this instance.
        if (DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema)
        {
            var ds = new DataSet();
            ds.ReadXmlSchema(CreateSchemaReader(strSchema));
            AddTypedTables(ds);
            DataSetName = ds.DataSetName;
            Prefix = ds.Prefix;
            Namespace = ds.Namespace;
            Locale = ds.Locale;
            CaseSensitive = ds.CaseSensitive;
            EnforceConstraints = ds.EnforceConstraints;
            // Merge with MissingSchemaAction.Add brings in any schema parts the typed tables lack,
            // and InitVars then rebinds the fields to the merged tables.
            Merge(ds, false, MissingSchemaAction.Add);
            InitVars();
        }
        else
        {
            ReadXmlSchema(CreateSchemaReader(strSchema));
        }

        // Row data is read only after the schema is in place, and the SchemaChanged handlers are
        // attached last so the setup above does not trigger them.
        GetSerializationData(info, context);
        CollectionChangeEventHandler schemaChangedHandler = SchemaChanged;
        base.Tables.CollectionChanged += schemaChangedHandler;
        Relations.CollectionChanged += schemaChangedHandler;
    }

    /// <summary>
    /// These table properties return the cached fields, so they reflect the last InitVars call and
    /// can be null if a deserialized schema lacked that table.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public BlobDataTable Blob => tableBlob;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public TabAttributesDataTable TabAttributes => tableTabAttributes;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public VisibilityDataTable Visibility => tableVisibility;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public AttributePrecisionDataTable AttributePrecision => tableAttributePrecision;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public StatisticsTabAttributesDataTable StatisticsTabAttributes => tableStatisticsTabAttributes;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public StatisticsAttributePrecisionDataTable StatisticsAttributePrecision => tableStatisticsAttributePrecision;

    /// <summary>
    /// Overridden so the mode lives in a local field that InitClass and Clone set, rather than in
    /// the base value.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override SchemaSerializationMode SchemaSerializationMode
    {
        get => _schemaSerializationMode;
        set => _schemaSerializationMode = value;
    }

    /// <summary>
    /// Same collections as the base, hidden from designer serialization because the typed
    /// properties already expose the tables.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new DataTableCollection Tables => base.Tables;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new DataRelationCollection Relations => base.Relations;

    /// <summary>
    /// Repeats the parameterless constructor's table setup inside an init bracket, but without
    /// attaching SchemaChanged.
    /// </summary>
    protected override void InitializeDerivedDataSet()
    {
        BeginInit();
        InitClass();
        EndInit();
    }

    /// <summary>
    /// base.Clone yields an instance of this runtime type, which makes the cast hold. InitVars
    /// points the copy's cached fields at its own tables, and only the schema mode is copied
    /// explicitly, not streamCompressor.
    /// </summary>
    public override DataSet Clone()
    {
        var cln = (BlobQCJobDS)base.Clone();
        cln.InitVars();
        cln.SchemaSerializationMode = SchemaSerializationMode;
        return cln;
    }

    /// <summary>
    /// Returning false for both keeps the collections out of serialized output, since the typed
    /// schema recreates the tables and relations.
    /// </summary>
    protected override bool ShouldSerializeTables() => false;

    protected override bool ShouldSerializeRelations() => false;

    /// <summary>
    /// With IncludeSchema, Reset drops the current tables so the XML, read into a plain DataSet,
    /// can be wrapped by AddTypedTables and merged without clashing with the existing tables.
    /// Otherwise the XML is read into the existing typed tables.
    /// </summary>
    protected override void ReadXmlSerializable(XmlReader reader)
    {
        if (DetermineSchemaSerializationMode(reader) == SchemaSerializationMode.IncludeSchema)
        {
            Reset();
            var ds = new DataSet();
            ds.ReadXml(reader);
            AddTypedTables(ds);
            DataSetName = ds.DataSetName;
            Prefix = ds.Prefix;
            Namespace = ds.Namespace;
            Locale = ds.Locale;
            CaseSensitive = ds.CaseSensitive;
            EnforceConstraints = ds.EnforceConstraints;
            Merge(ds, false, MissingSchemaAction.Add);
            InitVars();
            return;
        }

        ReadXml(reader);
        InitVars();
    }

    /// <summary>
    /// The schema is written to memory and the position is reset to 0, because without the rewind
    /// XmlSchema.Read would start at the end of the stream and find nothing.
    /// </summary>
    protected override XmlSchema? GetSchemaSerializable()
    {
        var stream = new MemoryStream();
        WriteXmlSchema(new XmlTextWriter(stream, null));
        stream.Position = 0;
        return XmlSchema.Read(new XmlTextReader(stream), null);
    }

    /// <summary>
    /// Rebinds the cached fields and lets each typed table rebind its own column fields.
    /// </summary>
    internal void InitVars()
    {
        InitVars(true);
    }

    /// <summary>
    /// The indexer returns null for a missing name, and the null-forgiving operator only silences
    /// the compiler, so the cast stores null and the checks skip that table. A table with the name
    /// but a different type makes the cast throw InvalidCastException.
    /// </summary>
    internal void InitVars(bool initTable)
    {
        tableBlob = (BlobDataTable)base.Tables["Blob"]!;
        if (initTable && tableBlob != null)
        {
            tableBlob.InitVars();
        }

        tableTabAttributes = (TabAttributesDataTable)base.Tables["TabAttributes"]!;
        if (initTable && tableTabAttributes != null)
        {
            tableTabAttributes.InitVars();
        }

        tableVisibility = (VisibilityDataTable)base.Tables["Visibility"]!;
        if (initTable && tableVisibility != null)
        {
            tableVisibility.InitVars();
        }

        tableAttributePrecision = (AttributePrecisionDataTable)base.Tables["AttributePrecision"]!;
        if (initTable && tableAttributePrecision != null)
        {
            tableAttributePrecision.InitVars();
        }

        tableStatisticsTabAttributes = (StatisticsTabAttributesDataTable)base.Tables["StatisticsTabAttributes"]!;
        if (initTable && tableStatisticsTabAttributes != null)
        {
            tableStatisticsTabAttributes.InitVars();
        }

        tableStatisticsAttributePrecision = (StatisticsAttributePrecisionDataTable)base.Tables["StatisticsAttributePrecision"]!;
        if (initTable && tableStatisticsAttributePrecision != null)
        {
            tableStatisticsAttributePrecision.InitVars();
        }
    }

    /// <summary>
    /// Sets the DataSet identity and constraint enforcement, then adds the six tables in a fixed
    /// order, which determines their index in Tables.
    /// </summary>
    private void InitClass()
    {
        DataSetName = "BlobQCJobDS";
        Prefix = "";
        Namespace = "http://tempuri.org/BlobQCJobDS.xsd";
        EnforceConstraints = true;
        SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
        tableBlob = new BlobDataTable();
        base.Tables.Add(tableBlob);
        tableTabAttributes = new TabAttributesDataTable();
        base.Tables.Add(tableTabAttributes);
        tableVisibility = new VisibilityDataTable();
        base.Tables.Add(tableVisibility);
        tableAttributePrecision = new AttributePrecisionDataTable();
        base.Tables.Add(tableAttributePrecision);
        tableStatisticsTabAttributes = new StatisticsTabAttributesDataTable();
        base.Tables.Add(tableStatisticsTabAttributes);
        tableStatisticsAttributePrecision = new StatisticsAttributePrecisionDataTable();
        base.Tables.Add(tableStatisticsAttributePrecision);
    }

    /// <summary>
    /// Wraps each expected table found in the plain DataSet in its typed table through a copy
    /// constructor and skips absent names. This runs before Merge so the merge fills typed tables
    /// instead of adding plain ones.
    /// </summary>
    private void AddTypedTables(DataSet ds)
    {
        if (ds.Tables["Blob"] != null)
        {
            base.Tables.Add(new BlobDataTable(ds.Tables["Blob"]!));
        }
        if (ds.Tables["TabAttributes"] != null)
        {
            base.Tables.Add(new TabAttributesDataTable(ds.Tables["TabAttributes"]!));
        }
        if (ds.Tables["Visibility"] != null)
        {
            base.Tables.Add(new VisibilityDataTable(ds.Tables["Visibility"]!));
        }
        if (ds.Tables["AttributePrecision"] != null)
        {
            base.Tables.Add(new AttributePrecisionDataTable(ds.Tables["AttributePrecision"]!));
        }
        if (ds.Tables["StatisticsTabAttributes"] != null)
        {
            base.Tables.Add(new StatisticsTabAttributesDataTable(ds.Tables["StatisticsTabAttributes"]!));
        }
        if (ds.Tables["StatisticsAttributePrecision"] != null)
        {
            base.Tables.Add(new StatisticsAttributePrecisionDataTable(ds.Tables["StatisticsAttributePrecision"]!));
        }
    }

    /// <summary>
    /// DtdProcessing.Prohibit makes the reader throw if the schema text contains a DTD.
    /// </summary>
    private static XmlTextReader CreateSchemaReader(string schema)
    {
        return new XmlTextReader(new StringReader(schema)) { DtdProcessing = DtdProcessing.Prohibit };
    }

    /// <summary>
    /// Returning false keeps each typed table property out of designer serialization, in line with
    /// ShouldSerializeTables.
    /// </summary>
    private bool ShouldSerializeBlob() => false;

    private bool ShouldSerializeTabAttributes() => false;

    private bool ShouldSerializeVisibility() => false;

    private bool ShouldSerializeAttributePrecision() => false;

    private bool ShouldSerializeStatisticsTabAttributes() => false;

    private bool ShouldSerializeStatisticsAttributePrecision() => false;

    /// <summary>
    /// Only removals rebind the fields, so a removed table's field becomes null instead of pointing
    /// at a detached table; additions leave the fields unchanged.
    /// </summary>
    private void SchemaChanged(object sender, CollectionChangeEventArgs e)
    {
        if (e.Action == CollectionChangeAction.Remove)
        {
            InitVars();
        }
    }

    /// <summary>
    /// The XmlSchemaProvider attribute names this method. It returns a complex type holding an
    /// xs:any for the DataSet's namespace, and it adds the DataSet's own schema to the set unless a
    /// byte-identical schema for that namespace is already there.
    /// </summary>
    public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
    {
        var ds = new BlobQCJobDS();
        var type = new XmlSchemaComplexType();
        var sequence = new XmlSchemaSequence();
        var any = new XmlSchemaAny { Namespace = ds.Namespace };
        sequence.Items.Add(any);
        type.Particle = sequence;
        var dsSchema = ds.GetSchemaSerializable()!;
        if (xs.Contains(dsSchema.TargetNamespace))
        {
            // Both streams are disposed on return. knownSchemaStream is truncated with
            // SetLength(0) so one buffer is reused for each candidate schema.
            using var ownSchemaStream = new MemoryStream();
            using var knownSchemaStream = new MemoryStream();
            dsSchema.Write(ownSchemaStream);
            foreach (XmlSchema schema in xs.Schemas(dsSchema.TargetNamespace))
            {
                knownSchemaStream.SetLength(0);
                schema.Write(knownSchemaStream);
                // Only candidates of equal length are compared byte by byte. With two 10-byte
                // schemas that first differ at byte 4, ReadByte has advanced Position to 5, which
                // is not 10, so the next candidate is tried.
                if (ownSchemaStream.Length == knownSchemaStream.Length)
                {
                    ownSchemaStream.Position = 0;
                    knownSchemaStream.Position = 0;
                    while (ownSchemaStream.Position != ownSchemaStream.Length
                           && ownSchemaStream.ReadByte() == knownSchemaStream.ReadByte())
                    {
                    }

                    if (ownSchemaStream.Position == ownSchemaStream.Length)
                    {
                        return type;
                    }
                }
            }
        }

        // Reached when no matching schema was found, so the schema is added once and the same type
        // is returned.
        xs.Add(dsSchema);
        return type;
    }

    public partial class BlobRow : DataRow, IReadOnlyQcJobBlob
    {
        /// <summary>
        /// Typed table captured in the constructor so the column getters can use its column objects
        /// without casting Table on each access.
        /// </summary>
        private readonly BlobDataTable tableBlob;

        /// <summary>
        /// A DBNull FilterStandardStatus yields the literal "StatusT" here and null in the next
        /// getter, while a stored value is returned unchanged by both.
        /// </summary>
        public string GetFilterStandardStatusOrDefault() => IsFilterStandardStatusNull() ? "StatusT" : FilterStandardStatus;
        public string? GetFilterStandardStatus() => IsFilterStandardStatusNull() ? null : FilterStandardStatus;
        /// <summary>
        /// These getters forward to the row's bool properties and add no DBNull handling of their
        /// own.
        /// </summary>
        public bool GetStatusRelativeMode() => StatusRelativeMode;
        public bool GetDensityLambdaMaxRelativeMode() => DensityLambdaMaxRelativeMode;
        public bool GetDensityDinRelativeMode() => DensityDinRelativeMode;
        public bool GetDensityIsoERelativeMode() => DensityIsoERelativeMode;
        public bool GetDensityIsoTRelativeMode() => DensityIsoTRelativeMode;

        /// <summary>
        /// Internal because rows come from the table through a DataRowBuilder; casting Table here
        /// fixes the row to a BlobDataTable.
        /// </summary>
        internal BlobRow(DataRowBuilder rb)
            : base(rb)
        {
            tableBlob = (BlobDataTable)Table;
        }

        /// <summary>
        /// Casting a DBNull cell to int throws InvalidCastException, which is rethrown as
        /// StrongTypingException with the original as its inner exception; the setter stores the
        /// value unchecked.
        /// </summary>
        public int Precision
        {
            get
            {
                try
                {
                    return (int)this[tableBlob.PrecisionColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'Precision' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.PrecisionColumn] = value;
        }

        /// <summary>
        /// Follows the same pattern for a string column: a DBNull cell fails the cast and is
        /// reported as StrongTypingException.
        /// </summary>
        public string TabNames
        {
            get
            {
                try
                {
                    return (string)this[tableBlob.TabNamesColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'TabNames' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.TabNamesColumn] = value;
        }

        public int PrecisionOfThickness
        {
            get
            {
                try
                {
                    return (int)this[tableBlob.PrecisionOfThicknessColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'PrecisionOfThickness' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.PrecisionOfThicknessColumn] = value;
        }

        /// <summary>
        /// A bool column read the same way, so a DBNull cell throws StrongTypingException.
        /// </summary>
        public bool ShowPassedOnPrintout
        {
            get
            {
                try
                {
                    return (bool)this[tableBlob.ShowPassedOnPrintoutColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'ShowPassedOnPrintout' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.ShowPassedOnPrintoutColumn] = value;
        }

        public int TargetColorDepth
        {
            get
            {
                try
                {
                    return (int)this[tableBlob.TargetColorDepthColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'TargetColorDepth' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.TargetColorDepthColumn] = value;
        }

        /// <summary>
        /// The double-valued properties from here through dE_2000_kh follow the same pattern: the
        /// cast fails on DBNull, and the setter boxes the double into the column.
        /// </summary>
        public double dCMC_l
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dCMC_lColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dCMC_l' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dCMC_lColumn] = value;
        }

        public double dCMC_c
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dCMC_cColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dCMC_c' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dCMC_cColumn] = value;
        }

        public double dE_94_kl
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_94_klColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_94_kl' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_94_klColumn] = value;
        }

        public double dE_94_kc
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_94_kcColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_94_kc' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_94_kcColumn] = value;
        }

        public double dE_94_kh
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_94_khColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_94_kh' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_94_khColumn] = value;
        }

        public double dE_2000_kl
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_2000_klColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_2000_kl' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_2000_klColumn] = value;
        }

        public double dE_2000_kc
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_2000_kcColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_2000_kc' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_2000_kcColumn] = value;
        }

        public double dE_2000_kh
        {
            get
            {
                try
                {
                    return (double)this[tableBlob.dE_2000_khColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'dE_2000_kh' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.dE_2000_khColumn] = value;
        }

        /// <summary>
        /// The last int column uses the same DBNull-to-StrongTypingException translation as
        /// Precision.
        /// </summary>
        public int DefinedWavelength
        {
            get
            {
                try
                {
                    return (int)this[tableBlob.DefinedWavelengthColumn];
                }
                catch (InvalidCastException e)
                {
                    throw new StrongTypingException("The value for column 'DefinedWavelength' in table 'Blob' is DBNull.", e);
                }
            }
            set => this[tableBlob.DefinedWavelengthColumn] = value;
        }
    }
}
