/*
 * Keeps the per-job settings of the quality control table: which attribute columns appear on each
 * of five tab pages, the tab names with their screen and print visibility, per-attribute
 * precisions, color difference weighting factors, illuminants, trend attributes and several
 * display flags. The constructor loads everything from the job's BlobQCJobDS through
 * ReadFromDataSet. That method resets columns and tabs from the static defaults, seeds the job
 * from a default template dataset when it has no blob, then overlays the stored rows.
 * WriteToDataSet rebuilds the TabAttributes and AttributePrecision tables and fills the first Blob
 * row from the in-memory state. Column definitions come from the static DefaultColumns cache,
 * which all instances share and which is rebuilt when the connection string or the current user's
 * Valdalio permission changes; each instance holds one column per default column and tab page, and
 * a column shows on a tab when that tab's entry is Visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Print;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Biz.Spectrum;
using Selratia.Computation;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using static Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;
using Selratia.Permissions;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.QC.Model;

/// <summary>
/// Summary description for QcDisplay.
/// </summary>
public class QcDisplayData : NotifyImpl, IQCDisplayData
{
    /// <summary>
    /// Static cache behind DefaultColumns, shared by every instance in the process; null means the
    /// next read of DefaultColumns must rebuild it.
    /// </summary>
    private static List<QCTableColumn>? defaultColumns;
    /// <summary>
    /// Connection string the cached column list was built for; when SelratiaPersistenceManager
    /// later reports a different one, DefaultColumns rebuilds the list even if nothing else
    /// changed.
    /// </summary>
    private static string? connectionString;
    /// <summary>
    /// Valdalio permission answer the cache was built with; null until the first build. When the
    /// current principal gives a different answer, DefaultColumns discards the cache before
    /// deciding whether to rebuild.
    /// </summary>
    private static bool? cachedHasValdalioPermission;

    /// <summary>
    /// Builds a new list on every read: a ColorPreview column and an Nr column, each wrapped in
    /// StandardPrintGridColumn, followed by one new QCTableColumn per DefaultColumns entry made
    /// with the copy constructor. Callers get fresh column objects here, unlike DefaultColumns and
    /// GetLimitColumns, which hand out the cached instances themselves.
    /// </summary>
    public static List<IPrintGridColumn> AllColumns
    {
        get
        {
            List<IPrintGridColumn> result = new List<IPrintGridColumn>();
            // The two leading columns use QC_ATTRIBUTE_TYPE.OTHER with the numbers 60 and 20, and
            // are not part of DefaultColumns, so GetCaption and the per-tab columns of an instance
            // never contain them.
            StandardPrintGridColumn c = new StandardPrintGridColumn(new QCTableColumn(0, "ColorPreview", QC_ATTRIBUTE_TYPE.OTHER, 60), true);
            result.Add(c);
            StandardPrintGridColumn nr = new StandardPrintGridColumn(new QCTableColumn(0, "Nr", QC_ATTRIBUTE_TYPE.OTHER, 20), true);
            result.Add(nr);
            foreach (QCTableColumn column in DefaultColumns)
            {
                result.Add(new QCTableColumn(column));
            }
            return result;
        }
    }

    /// <summary>
    /// Returns the shared list of column definitions: the entries of StaticDefaultColumns, without
    /// the delta color strength column when the user lacks the Valdalio permission, plus one column
    /// for each distinct job, standard and sample custom property ID. Returns null when
    /// ServiceLocator.ObjectFactory is not set. The list is rebuilt only when the permission answer
    /// or the persistence connection string differs from what was recorded at the last build;
    /// otherwise every caller receives the same list object.
    /// </summary>
    public static List<QCTableColumn>? DefaultColumns
    {
        get
        {
            // Without an object factory there is no user state to ask for permissions, so nothing
            // is built and the existing cache fields are left as they are.
            if (ServiceLocator.ObjectFactory == null)
            {
                return null;
            }
            // The null-conditional calls leave principal null when no user state is available, and
            // then the permission answer below is null as well.
            var principal = ServiceLocator.ObjectFactory
                ?.Create<IUserState>()
                .Principal;
            
            // Comparing the nullable answer with the cached one discards the cache whenever the
            // effective user gains or loses the permission. Example: the cache was built with
            // true, a user without the permission is now active, false differs from true,
            // defaultColumns becomes null and the list is rebuilt below without the delta color
            // strength column.
            var hasColibriPermissionValdalio = principal?.HasColibriPermission(Permission.ValdalioPermission);
            if (hasColibriPermissionValdalio != cachedHasValdalioPermission)
            {
                defaultColumns = null;
            }
            
            // A rebuild also happens when the persistence connection string changed since the last
            // build, even if the permission answer is the same.
            if (defaultColumns == null || SelratiaPersistenceManager.Instance.ConnectionString != connectionString)
            {
                // cache for better speed
                cachedHasValdalioPermission = principal.HasColibriPermission(Permission.ValdalioPermission);
                connectionString = SelratiaPersistenceManager.Instance.ConnectionString;
                // The list starts with the very QCTableColumn objects of StaticDefaultColumns, not
                // copies, so changing one of them through this list also changes the static array;
                // removing an entry from the list, however, leaves the array intact. The initial
                // capacity covers the static entries and grows when custom properties are
                // appended.
                defaultColumns = new(StaticDefaultColumns.Length);
                defaultColumns.AddRange(StaticDefaultColumns);
                
                // cachedHasValdalioPermission was just assigned from a non-nullable answer, so
                // Value holds that answer here.
                if (!cachedHasValdalioPermission.Value)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one column
                    // carries this name; at this point the list holds only the static entries,
                    // where the name occurs once. When nothing matches, null comes back and
                    // nothing is removed.
                    var limitDeltaColorStrengthGall = defaultColumns.SingleOrDefault(d =>
                        d.ColumnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_COLOR_STRENGTH));
                    if (limitDeltaColorStrengthGall != null)
                    {
                        defaultColumns.Remove(limitDeltaColorStrengthGall);
                    }
                }
                
                // addedIds spans all three loops, so an ID already added as a job field is skipped
                // when it shows up again among standard or sample property types. Example: job and
                // sample types both defining ID X give one JOB_FIELD column X and no SAMPLE_FIELD
                // column. Custom columns are appended after the static ones, in job, standard,
                // sample order, which is also their order in the per-tab column lists built from
                // this list.
                var addedIds = new HashSet<string>();
                // add job custom properties
                foreach (ICustomPropertyType customPropertyType in new CustomPropertyContainerImpl(CustomPropertiesType.JOB)
                     .CustomPropertyTypes)
                {
                    if (!addedIds.Contains(customPropertyType.ID))
                    {
                        addedIds.Add(customPropertyType.ID);
                        // Each custom column goes into group CUSTOM_PROPERTIES with 4 as its
                        // second argument, the property ID as its name, the attribute type of its
                        // origin and the property type's Label as the last argument.
                        QCTableColumn column = new QCTableColumn(QC_PARAMETER_GROUP.CUSTOM_PROPERTIES, 4,
                            customPropertyType.ID, QC_ATTRIBUTE_TYPE.JOB_FIELD, customPropertyType.Label);
                        defaultColumns.Add(column);
                    }
                }

                // add standard custom properties
                foreach (ICustomPropertyType customPropertyType in new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD)
                             .CustomPropertyTypes)
                {
                    // Standard property types come second; an ID already used by a job property
                    // keeps its JOB_FIELD column and the standard one is dropped.
                    if (!addedIds.Contains(customPropertyType.ID))
                    {
                        addedIds.Add(customPropertyType.ID);
                        QCTableColumn column = new QCTableColumn(QC_PARAMETER_GROUP.CUSTOM_PROPERTIES, 4,
                            customPropertyType.ID, QC_ATTRIBUTE_TYPE.STANDARD_FIELD, customPropertyType.Label);
                        defaultColumns.Add(column);
                    }
                }

                // add sample custom properties
                foreach (ICustomPropertyType customPropertyType in new CustomPropertyContainerImpl(CustomPropertiesType.SAMPLE)
                             .CustomPropertyTypes)
                {
                    // Sample property types come last and lose to any earlier job or standard
                    // property type with the same ID.
                    if (!addedIds.Contains(customPropertyType.ID))
                    {
                        addedIds.Add(customPropertyType.ID);
                        QCTableColumn column = new QCTableColumn(QC_PARAMETER_GROUP.CUSTOM_PROPERTIES, 4,
                            customPropertyType.ID, QC_ATTRIBUTE_TYPE.SAMPLE_FIELD, customPropertyType.Label);
                        defaultColumns.Add(column);
                    }
                }
            }
            // On the cached path this is the same list object as on earlier reads, so a caller
            // that adds or removes entries changes it for every instance until the next rebuild.
            return defaultColumns;
        }
    }

    /// <summary>
    /// Five default tab pages with indices 0 to 4 and names looked up through Literals once, when
    /// the class is initialized. The array length is MaxTabs, which decides how many per-tab copies
    /// each default column gets and how many TabAttributes rows WriteToDataSet writes. Instances
    /// copy these pages in CreateDefaultTabPagesFromStaticArray rather than changing the shared
    /// objects; the two true arguments are the same for every page.
    /// </summary>
    public static readonly QCTableTabPage[] DefaultTabPages =
    [
        new(0, Literals.Instance.GetLiteral("Limits CIELab"), true, true),
        new(1, Literals.Instance.GetLiteral("Limits Hunter"), true, true),
        new(2, Literals.Instance.GetLiteral("Limits_Special"), true, true),
        new(3, Literals.Instance.GetLiteral("Limits XYZ"), true, true),
        new(4, Literals.Instance.GetLiteral("Limits_Others"), true, true)
    ];

    /// <summary>
    /// Parameter keys used by GetParameters; the same key is also passed to Literals to obtain the
    /// caption shown next to the value.
    /// </summary>
    public const string Blob_dCMC_l = "dCMC_l";
    public const string Blob_dCMC_c = "dCMC_c";
    public const string Blob_dE_94_kl = "dE_94_kl";
    public const string Blob_dE_94_kc = "dE_94_kc";
    public const string Blob_dE_94_kh = "dE_94_kh";
    public const string Blob_dE_2000_kl = "dE_2000_kl";
    public const string Blob_dE_2000_kc = "dE_2000_kc";
    public const string Blob_dE_2000_kh = "dE_2000_kh";
    /// <summary>
    /// Key for the defined wavelength parameter, reported with DefinedWavelength formatted in the
    /// current culture.
    /// </summary>
    public const string BlobDefinedWavelength = "DefinedWavelength";
    /// <summary>
    /// Keys for the illuminant names of the two metamerism lights and the first color inconstancy
    /// light.
    /// </summary>
    public const string BlobMetamerismIlluminant1 = "MetamerismIlluminant1";
    public const string BlobMetamerismIlluminant2 = "MetamerismIlluminant2";
    public const string BlobColorInconstancyIlluminant1 = "ColorInconstancyIlluminant1";
    /// <summary>
    /// Key for the target color depth parameter, reported when the L_RD coordinate column is asked
    /// for.
    /// </summary>
    public const string BlobTargetColorDepth = "TargetColorDepth";
    /// <summary>
    /// Key shared by the four Smartmatch columns in GetParameters.
    /// </summary>
    public const string BlobSmartmatchDeltaType = "SmartmatchDeltaType";
    /// <summary>
    /// Doubles as a column name: GetParameters compares the requested column name with this
    /// constant directly, which matches the SpectrumData entry of StaticDefaultColumns.
    /// </summary>
    public const string BlobSpectrumData = "SpectrumData";
    /// <summary>
    /// Key for the filter status parameter of the STATUS column.
    /// </summary>
    public const string BlobFilterStatus = "FilterStatus";
    /// <summary>
    /// Key for all four density relative-mode parameters, so the entries differ only by the column
    /// that was asked for.
    /// </summary>
    public const string BlobFilterRelativeMode = "FilterRelativeMode";
    /// <summary>
    /// Job whose BlobQCJobDS is read and written. A null job is handled by HasBlob and
    /// ReadFromDataSet, but BlobQcJobDs and WriteToDataSet need a real one.
    /// </summary>
    private readonly IJob job;
    /// <summary>
    /// One QCTableColumn per default column and tab page, in the order built by
    /// CreateDefaultTabPagesFromStaticArray and later rearranged by SortAttributes. Null until
    /// CreateDefaultTabPagesFromStaticArray first runs, and briefly again when ReadDefaultDataSet
    /// forces a rebuild.
    /// </summary>
    private List<QCTableColumn> actualColumns;
    /// <summary>
    /// Per-instance copies of DefaultTabPages, replaced wholesale by every
    /// CreateDefaultTabPagesFromStaticArray call, so names and visibility set earlier do not carry
    /// over.
    /// </summary>
    private List<QCTableTabPage> actualTabPages;
    /// <summary>
    /// Attribute name to precision, as read by ReadPrecisions or handed in through SetPrecisions;
    /// Precisions exposes this dictionary itself.
    /// </summary>
    private IDictionary<string, int> precisions = new Dictionary<string, int>();
    /// <summary>
    /// Global precision; 1 until a Blob row is read, and also the value used when the stored
    /// precision is null.
    /// </summary>
    private int precision = 1;
    /// <summary>
    /// Weighting factors for the CMC, ΔE94 and ΔE2000 parameters; they stay 0 until a Blob row is
    /// read, and ReadFromDataSet substitutes 1.0 for each null column.
    /// </summary>
    private double CMC_l;
    private double CMC_c;
    private double E_94_kl, E_94_kc, E_94_kh;
    private double E_2000_kl, E_2000_kc, E_2000_kh;
    /// <summary>
    /// Wavelength for the defined wavelength attribute; 0 until read and 550 when the stored value
    /// is null.
    /// </summary>
    private int definedWavelength;
    /// <summary>
    /// AUTO until a Blob row is read; a null stored value yields ColorDepthLevel.DEFAULT instead.
    /// </summary>
    private ColorDepthLevel targetColorDepth = ColorDepthLevel.AUTO;
    private SmartmatchDeltaType smartmatchDeltaType = SmartmatchDeltaType.E;
    /// <summary>
    /// Empty string from the initializer and whenever the stored value is null.
    /// </summary>
    private string spectrumData = "";

    /// <summary>
    /// Illuminant conditions for the metamerism indices and the color inconstancy index, built with
    /// ColorimetryGlobals.OBSERVER and the illuminants A or F11. ReadFromDataSet replaces these
    /// objects instead of changing them, so a caller holding an earlier instance does not see
    /// values read later.
    /// </summary>
    private ICoordCalcCondition metamerismLight1 = new CoordCalcConditionImpl(
        (int)ColorimetryGlobals.OBSERVER, StdIlluminant.A.ToString());
    private ICoordCalcCondition metamerismLight2 = new CoordCalcConditionImpl(
        (int)ColorimetryGlobals.OBSERVER, StdIlluminant.F11.ToString());
    private ICoordCalcCondition colorInconstancyLight1 = new CoordCalcConditionImpl(
        (int)ColorimetryGlobals.OBSERVER, StdIlluminant.A.ToString());
    private ICoordCalcCondition colorInconstancyLight2 = new CoordCalcConditionImpl(
        (int)ColorimetryGlobals.OBSERVER, StdIlluminant.F11.ToString());
    /// <summary>
    /// Standard filter status, written to the Blob row's FilterStandardStatus column and read back
    /// through GetFilterStandardStatusOrDefault.
    /// </summary>
    private string filterStatus;
    /// <summary>
    /// Written to the Blob row's StatusRelativeMode column.
    /// </summary>
    private bool filterRelativeMode;
    /// <summary>
    /// Relative-mode flags for the four density attributes, each with its own Blob column and each
    /// reported by GetParameters for its own density column.
    /// </summary>
    private bool densityLambdaMaxRelativeMode;
    private bool densityDinRelativeMode;
    private bool densityIsoERelativeMode;
    private bool densityIsoTRelativeMode;
    /// <summary>
    /// Docking layout string of the QC controls, set through the Layout property during reads so
    /// that changes raise a notification.
    /// </summary>
    private string layout;
    /// <summary>
    /// Both flags are stored in Blob columns of the same names; a null stored value reads as false.
    /// </summary>
    private bool mergeLimits;
    private bool groupByLimit;

    /// <summary>
    /// Names of the attributes shown in the trend chart, in stored order. The list object is never
    /// replaced, only cleared and refilled, so a reference taken through TrendAttributes stays
    /// current.
    /// </summary>
    private readonly List<string> trendAttributes = new List<string>();
    /// <summary>
    /// Column names separated by '|' that SortAttributes moves to the front of the column list.
    /// </summary>
    private string attributeSortOrder;

    /// <summary>
    /// Loads all settings at once; with a null job only the static defaults are set up, because
    /// HasBlob is false and ReadDefaultDataSet is skipped.
    /// </summary>
    public QcDisplayData(IJob job)
    {
        this.job = job;
        ReadFromDataSet();
    }

    /// <summary>
    /// IJob the object corresponding to this view.
    /// </summary>
    public IJob Job => job;

    /// <summary>
    /// True when the job exists and either its BlobQCJobDS reports a blob or the job, viewed as
    /// IFolder, does. The cast runs only when the first check is false, and then throws
    /// InvalidCastException for a job that is not an IFolder.
    /// </summary>
    public bool HasBlob() => job != null && (job.HasBlobQCJobDS() || ((IFolder)job).HasBlob());


    /// <summary>
    /// Gets the maximum number of <see cref="QCTableTabPage"/>.
    /// </summary>
    public static int MaxTabs => DefaultTabPages.Length;

    /// <summary>
    /// returns the header caption of the given column
    /// </summary>
    /// <param name="columnName"></param>
    /// <returns></returns>
    public static string GetCaption(string columnName)
    {
        // Linear search of DefaultColumns by ColumnName using string.Equals, an ordinal
        // case-sensitive comparison; the first match wins and an unknown name comes back unchanged
        // as its own caption. Example: a name found in the list returns that column's
        // ColumnCaption, while "Foo" returns "Foo".
        foreach (QCTableColumn column in DefaultColumns)
        {
            if (column.ColumnName.Equals(columnName))
            {
                return column.ColumnCaption;
            }
        }
        return columnName;
    }

    /// <summary>
    /// Writes the in-memory state back into the job's BlobQCJobDS: it empties and refills
    /// AttributePrecision and TabAttributes, creates a Blob row if none exists and then overwrites
    /// the first row's fields. Needs a non-null job and built columns, so ReadFromDataSet or
    /// CreateDefaultTabPagesFromStaticArray has to run first.
    /// </summary>
    public void WriteToDataSet()
    {
        BlobQCJobDS ds = BlobQcJobDs;
        ds.TabAttributes.Clear();
        ds.AttributePrecision.Clear();
        // AcceptChanges commits every pending change in the whole dataset, the Blob table
        // included, so afterwards the rows added below are the only ones in Added state.
        ds.AcceptChanges();

        // Precisions come from the columns, not from the precisions dictionary. Because each
        // default column exists once per tab, several columns share a Name; the inner search stops
        // at the first matching row, so only the first column in list order with a given Name
        // writes its precision. Example: five copies with precisions 2, 2, 3, 3, 3 store 2.
        foreach (QCTableColumn column in AllAttributes)
        {
            if (column.HasPrecision())
            {
                bool found = false;
                for (var ix = 0; ix < ds.AttributePrecision.Count && !found; ix++)
                {
                    if (ds.AttributePrecision[ix].Attribute == column.Name)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    ds.AttributePrecision.AddAttributePrecisionRow(column.Name, column.Precision);
                }
            }
        }

        // One TabAttributes row per tab index from 0 to MaxTabs minus 1, holding the comma-joined
        // Names of the columns visible on that tab in current order. Example: tab 2 with visible
        // columns A and B gets "A,B"; a tab with no visible column gets an empty string. The
        // pattern tabPage is not { VisibleOnScreen: false } is true for a missing page as well as
        // a visible one, matching IsVisibleOnScreen and IsVisibleOnPrintout.
        for (int i = 0; i < MaxTabs; i++)
        {
            string attributes = Join(GetAttributes(i));
            var tabPage = GetTabPage(i);
            ds.TabAttributes.AddTabAttributesRow(i, attributes,
                                                 tabPage is not { VisibleOnScreen: false }, tabPage is not { VisibleOnPrintout: false });
        }

        // Only a job without any Blob row gets one; the positional values give the new row its
        // initial content, and every column assigned in the statements after this block is
        // overwritten straight away, so only the remaining columns keep these values.
        if (ds.Blob.Count == 0)
        {
            ds.Blob.AddBlobRow(
            precision, Join(actualTabPages), precision, true, 0,
            1d, 1d, 1d, 1d, 1d,
            1d, 1d, 1d, 550,
            StdIlluminant.A.ToString(), StdIlluminant.F11.ToString(),
            "L,a,b", StdIlluminant.A.ToString(), StdIlluminant.F11.ToString(),
            string.Empty,
            Layout, 0, false, false, String.Empty,
            "Nr;Asc", // attributeSortorder
            mergeLimits, string.Empty,
            groupByLimit, "StatusT",
            true, true, true, true, false);
        }
        // Only the first Blob row holds the settings; ReadFromDataSet reads the same row, and any
        // further rows are neither read nor written.
        BlobQCJobDS.BlobRow blobRow = ds.Blob[0];
        // Tab names are joined with commas after any comma inside a name has become a space, so
        // reading them back by position yields one entry per page.
        blobRow.TabNames = Join(actualTabPages);
        blobRow.Precision = precision;
        // The two enumerations are stored as their Code values, which ReadFromDataSet turns back
        // into objects through ColorDepthLevel.GetColorDepth and
        // SmartmatchDeltaType.GetSmartmatchDeltaType.
        blobRow.TargetColorDepth = targetColorDepth.Code;
        blobRow.SmartmatchDeltaType = smartmatchDeltaType.Code;
        blobRow.SpectrumData = spectrumData;
        blobRow.dCMC_l = CMC_l;
        blobRow.dCMC_c = CMC_c;
        blobRow.dE_2000_kl = E_2000_kl;
        blobRow.dE_2000_kc = E_2000_kc;
        blobRow.dE_2000_kh = E_2000_kh;
        blobRow.dE_94_kl = E_94_kl;
        blobRow.dE_94_kc = E_94_kc;
        blobRow.dE_94_kh = E_94_kh;
        blobRow.DefinedWavelength = definedWavelength;
        // Only the Illuminant name of each light is stored; the observer is not, and
        // ReadFromDataSet rebuilds every light with ColorimetryGlobals.OBSERVER.
        blobRow.MetamerismIlluminant1 = metamerismLight1.Illuminant;
        blobRow.MetamerismIlluminant2 = metamerismLight2.Illuminant;
        blobRow.ColorInconstancyIlluminant1 = colorInconstancyLight1.Illuminant;
        blobRow.ColorInconstancyIlluminant2 = colorInconstancyLight2.Illuminant;
        // An empty list stores an empty string, which ReadFromDataSet reads back as no trend
        // attributes, whereas a null column makes it restore L, a and b.
        blobRow.TrendAttributes = Join(trendAttributes);
        blobRow.FilterStandardStatus = filterStatus;
        blobRow.StatusRelativeMode = filterRelativeMode;
        // Written from the Layout property, which holds the last value read or set.
        blobRow.QCControlDockLayout = Layout;
        blobRow.SummaryShowLastSample = SummaryShowLastSample;
        blobRow.SummaryShowTrendchart = SummaryShowTrendchart;
        blobRow.MergeLimits = mergeLimits;
        blobRow.GroupByLimit = groupByLimit;
        // Overwrites the "Nr;Asc" value that a newly created row receives, so a new row ends up
        // with this instance's sort order as well.
        blobRow.AttributeSortOrder = AttributeSortOrder;
        blobRow.DensityLambdaMaxRelativeMode = densityLambdaMaxRelativeMode;
        blobRow.DensityDinRelativeMode = densityDinRelativeMode;
        blobRow.DensityIsoERelativeMode = densityIsoERelativeMode;
        blobRow.DensityIsoTRelativeMode = densityIsoTRelativeMode;
    }

    /// <summary>
    /// The early return means assigning the current value raises no Layout notification; only a
    /// real change calls Changed.
    /// </summary>
    public String Layout
    {
        get => layout;
        set
        {
            if (value == layout)
            {
                return;
            }
            Changed(nameof(Layout));
            layout = value;
        }
    }

    /// <summary>
    /// Assigning a different value reorders the columns immediately through SortAttributes;
    /// assigning the same value does nothing, which is why ReadFromDataSet sorts once more at its
    /// end.
    /// </summary>
    public String AttributeSortOrder
    {
        get => attributeSortOrder;
        set
        {
            if (attributeSortOrder != value)
            {
                attributeSortOrder = value;
                SortAttributes();
            }
        }
    }

    /// <summary>
    /// Auto-properties without a backing field of this class; ReadFromDataSet sets both from the
    /// Blob row, treating a null column as false, and WriteToDataSet stores them back.
    /// </summary>
    public bool SummaryShowLastSample { get; set; }

    public bool SummaryShowTrendchart { get; set; }

    /// <summary>
    /// Looks the page up by its position in actualTabPages, not by TabIndex; returns null for a
    /// negative or too large index and while the pages are not built.
    /// </summary>
    private QCTableTabPage? GetTabPage(int index)
    {
        if (index >= 0 && actualTabPages != null && index < actualTabPages.Count)
        {
            return actualTabPages[index];
        }
        return null;
    }

    /// <summary>
    /// Read the defaults dataset, no need to recreate also the slices because definition
    /// is static (no samples in the table datasource).
    /// </summary>
    /// <returns>false when there is no job or the job is the default template, otherwise true.</returns>
    public bool ReadDefaultDataSet()
    {
        // Nothing is loaded for a missing job or for the default QC template itself, and the
        // caller gets false.
        if (job is null || job.IsDefaultQCTemplate)
        {
            return false;
        }
        BlobQCJobDS jobDs = BlobQcJobDs;
        // The template dataset comes from ColibriBusinessObjectFactory; when it has no Blob row or
        // no TabAttributes rows it is not used at all.
        BlobQCJobDS defaultBlobQCJobDs = ColibriBusinessObjectFactory.GetDefaultBlobQCJobDS();
        if (defaultBlobQCJobDs.Blob.Count == 0
            || defaultBlobQCJobDs.TabAttributes.Count == 0)
        {
            // Clearing actualColumns makes CreateDefaultTabPagesFromStaticArray build fresh
            // per-tab copies from DefaultColumns instead of only hiding the existing ones, and
            // WriteToDataSet then stores these defaults, along with the current field values, in
            // the job's dataset.
            actualColumns = null;
            CreateDefaultTabPagesFromStaticArray();
            WriteToDataSet();
        }
        else
        {
            // Otherwise the job's own rows are discarded: Clear empties every table, AcceptChanges
            // commits that state, and Merge copies in the template's rows. The fields of this
            // instance are not changed here; ReadFromDataSet reads them from the merged data when
            // HasBlob then reports a blob.
            jobDs.Clear();
            jobDs.AcceptChanges();
            jobDs.Merge(defaultBlobQCJobDs);
        }
        return true;
    }

    /// <summary>
    /// Plain accessors over the fields; nothing reaches the dataset until WriteToDataSet runs.
    /// </summary>
    public ColorDepthLevel TargetColorDepth
    {
        get => targetColorDepth;
        set => targetColorDepth = value;
    }

    public SmartmatchDeltaType SmartmatchDeltaType
    {
        get => smartmatchDeltaType;
        set => smartmatchDeltaType = value;
    }

    public string SpectrumData
    {
        get => spectrumData;
        set => spectrumData = value;
    }

    /// <summary>
    /// Replacing a light changes what GetParameters reports and the illuminant name WriteToDataSet
    /// stores; an observer set on the new condition is not persisted, because only Illuminant is
    /// written.
    /// </summary>
    public ICoordCalcCondition MetamerismLight1
    {
        get => metamerismLight1;
        set => metamerismLight1 = value;
    }

    public ICoordCalcCondition MetamerismLight2
    {
        get => metamerismLight2;
        set => metamerismLight2 = value;
    }

    public ICoordCalcCondition ColorInconstancyLight1
    {
        get => colorInconstancyLight1;
        set => colorInconstancyLight1 = value;
    }

    public ICoordCalcCondition ColorInconstancyLight2
    {
        get => colorInconstancyLight2;
        set => colorInconstancyLight2 = value;
    }

    /// <summary>
    /// Plain accessors; FilterStatus and FilterRelativeMode persist through the
    /// FilterStandardStatus and StatusRelativeMode columns of the Blob row.
    /// </summary>
    public string FilterStatus
    {
        get => filterStatus;
        set => filterStatus = value;
    }

    public bool FilterRelativeMode
    {
        get => filterRelativeMode;
        set => filterRelativeMode = value;
    }

    /// <summary>
    /// Each density relative-mode flag has its own Blob column and its own density column in
    /// GetParameters, though all four are reported under the same key.
    /// </summary>
    public bool DensityLambdaMaxRelativeMode
    {
        get => densityLambdaMaxRelativeMode;
        set => densityLambdaMaxRelativeMode = value;
    }

    public bool DensityDinRelativeMode
    {
        get => densityDinRelativeMode;
        set => densityDinRelativeMode = value;
    }

    public bool DensityIsoERelativeMode
    {
        get => densityIsoERelativeMode;
        set => densityIsoERelativeMode = value;
    }

    public bool DensityIsoTRelativeMode
    {
        get => densityIsoTRelativeMode;
        set => densityIsoTRelativeMode = value;
    }

    /// <summary>
    /// Returns the Visible flag of the first column in actualColumns whose Name matches, whatever
    /// tab it belongs to; false when nothing matches or the columns are not built yet.
    /// </summary>
    public bool IsAttributeVisible(string attributeName)
    {
        if (actualColumns == null)
        {
            return false;
        }
        foreach (QCTableColumn column in actualColumns)
        {
            if (column.Name == attributeName)
            {
                return column.Visible;
            }
        }
        return false;
    }

    /// <summary>
    /// Exposes the live list, so additions and removals by callers are exactly what WriteToDataSet
    /// later joins and stores.
    /// </summary>
    public IList<string> TrendAttributes => trendAttributes;

    /// <summary>
    /// Read the properties of the <see cref="QcDisplayData"/> from
    /// the blob dataset of the <see cref="Job"/>.
    /// </summary>
    public void ReadFromDataSet()
    {
        // Starts from a clean state, with every column hidden and fresh default tab pages, so
        // nothing from an earlier read survives where the dataset says nothing.
        CreateDefaultTabPagesFromStaticArray();
        // A job without a blob is seeded from the default template first; HasBlob is evaluated
        // again below instead of reusing this answer, so seeded data is read when the job now
        // reports a blob.
        if (job != null && !HasBlob())
        {
            ReadDefaultDataSet();
        }

        if (HasBlob())
        {
            BlobQCJobDS ds = BlobQcJobDs;
            // Columns, precisions and tab settings are read even when the Blob table is empty; the
            // scalar settings below need its first row.
            GetQcTableColumnsFromDs(ds);
            // no need to read more when there are no blobs.
            if (ds.Blob.Count > 0)
            {
                BlobQCJobDS.BlobRow blobRow = ds.Blob[0];
                // Each nullable column falls back to a fixed value: precision 1, weighting factors
                // 1.0, wavelength 550, illuminant A or F11, empty strings for spectrum data,
                // layout and sort order, and false for the summary and limit flags.
                precision = blobRow.IsPrecisionNull()
                                ? 1
                                : blobRow.Precision;
                // A stored code is turned back into a ColorDepthLevel through GetColorDepth; a
                // null code gives DEFAULT, not the AUTO the field starts with.
                targetColorDepth = blobRow.IsTargetColorDepthNull()
                    ? ColorDepthLevel.DEFAULT
                    : ColorDepthLevel.GetColorDepth(blobRow.TargetColorDepth);
                smartmatchDeltaType = blobRow.IsSmartmatchDeltaTypeNull()
                    ? SmartmatchDeltaType.E
                    : SmartmatchDeltaType.GetSmartmatchDeltaType(blobRow.SmartmatchDeltaType);
                spectrumData = blobRow.IsSpectrumDataNull()
                    ? ""
                    : blobRow.SpectrumData;
                CMC_c = blobRow.IsdCMC_cNull()
                    ? 1.0d
                    : blobRow.dCMC_c;
                CMC_l = blobRow.IsdCMC_lNull()
                    ? 1.0d
                    : blobRow.dCMC_l;
                E_2000_kl = blobRow.IsdE_2000_klNull()
                    ? 1.0d
                    : blobRow.dE_2000_kl;
                E_2000_kc = blobRow.IsdE_2000_kcNull()
                    ? 1.0d
                    : blobRow.dE_2000_kc;
                E_2000_kh = blobRow.IsdE_2000_khNull()
                    ? 1.0d
                    : blobRow.dE_2000_kh;
                E_94_kl = blobRow.IsdE_94_klNull()
                    ? 1.0d
                    : blobRow.dE_94_kl;
                E_94_kc = blobRow.IsdE_94_kcNull()
                    ? 1.0d
                    : blobRow.dE_94_kc;
                E_94_kh = blobRow.IsdE_94_khNull()
                    ? 1.0d
                    : blobRow.dE_94_kh;
                definedWavelength = blobRow.IsDefinedWavelengthNull()
                    ? 550
                    : blobRow.DefinedWavelength;
                // New condition objects are created with ColorimetryGlobals.OBSERVER, and only the
                // illuminant name comes from the row.
                metamerismLight1 = new CoordCalcConditionImpl((int)ColorimetryGlobals.OBSERVER,
                    blobRow.IsMetamerismIlluminant1Null()
                        ? StdIlluminant.A.ToString()
                        : blobRow.MetamerismIlluminant1);
                metamerismLight2 = new CoordCalcConditionImpl((int)ColorimetryGlobals.OBSERVER,
                    blobRow.IsMetamerismIlluminant2Null()
                        ? StdIlluminant.F11.ToString()
                        : blobRow.MetamerismIlluminant2);
                colorInconstancyLight1 = new CoordCalcConditionImpl(
                    (int)ColorimetryGlobals.OBSERVER,
                    blobRow.IsColorInconstancyIlluminant1Null()
                        ? StdIlluminant.A.ToString()
                        : blobRow.ColorInconstancyIlluminant1);
                colorInconstancyLight2 = new CoordCalcConditionImpl(
                    (int)ColorimetryGlobals.OBSERVER,
                    blobRow.IsColorInconstancyIlluminant2Null()
                        ? StdIlluminant.A.ToString()
                        : blobRow.ColorInconstancyIlluminant2);
                // Null and empty are handled differently: null yields the three entries L, a and
                // b, an empty string leaves the list empty, and anything else is split on commas
                // without trimming. Example: "L,dE" gives L and dE, while "L, dE" gives L and "
                // dE".
                trendAttributes.Clear();
                if (blobRow.IsTrendAttributesNull())
                {
                    trendAttributes.AddRange(Split("L,a,b"));
                }
                else if (!string.IsNullOrEmpty(blobRow.TrendAttributes))
                {
                    trendAttributes.AddRange(Split(blobRow.TrendAttributes));
                }
                // The filter status comes through the row's GetFilterStandardStatusOrDefault
                // helper, and the relative-mode flags are copied from the typed row properties as
                // they are.
                filterStatus = blobRow.GetFilterStandardStatusOrDefault();
                filterRelativeMode = blobRow.StatusRelativeMode;
                densityLambdaMaxRelativeMode = blobRow.DensityLambdaMaxRelativeMode;
                densityDinRelativeMode = blobRow.DensityDinRelativeMode;
                densityIsoERelativeMode = blobRow.DensityIsoERelativeMode;
                densityIsoTRelativeMode = blobRow.DensityIsoTRelativeMode;
                // Assigned through the Layout property, so a value that differs from the current
                // one raises the Layout notification while loading.
                Layout = blobRow.IsQCControlDockLayoutNull()
                             ? ""
                             : blobRow.QCControlDockLayout;
                SummaryShowLastSample = !blobRow.IsSummaryShowLastSampleNull() &&
                                        blobRow.SummaryShowLastSample;
                SummaryShowTrendchart = !blobRow.IsSummaryShowTrendchartNull() &&
                                        blobRow.SummaryShowTrendchart;
                MergeLimits = !blobRow.IsMergeLimitsNull() &&
                              blobRow.MergeLimits;
                GroupByLimit = !blobRow.IsGroupByLimitNull() &&
                               blobRow.GroupByLimit;
                // Assigned through the property so that a changed order is applied to the columns
                // at once.
                AttributeSortOrder = blobRow.IsAttributeSortOrderNull()
                                         ? string.Empty
                                         : blobRow.AttributeSortOrder;
            }
        }
        // Sorting again covers a stored order equal to the current one, where the setter above
        // skips SortAttributes, and a dataset without any Blob row.
        SortAttributes();
    }

    /// <summary>
    /// Moves the columns named in AttributeSortOrder, separated by '|', to the front in that order,
    /// matching on ColumnName so that every column with a listed name moves in its existing
    /// relative order. Example: order "B|A" over columns A0 B0 C0 A1 B1 C1, where the letter is the
    /// ColumnName, gives B0 B1 A0 A1 C0 C1. Does nothing when the order is empty or the columns are
    /// not built.
    /// </summary>
    private void SortAttributes()
    {
        if (actualColumns != null && !string.IsNullOrEmpty(AttributeSortOrder))
        {
            List<QCTableColumn> sortedList = new List<QCTableColumn>();
            string[] sortedNames = AttributeSortOrder.Split('|');
            foreach (string colName in sortedNames)
            {
                foreach (QCTableColumn column in actualColumns)
                {
                    if (column.ColumnName == colName)
                    {
                        sortedList.Add(column);
                    }
                }
            }
            // Names in the order that match no column are simply ignored; columns that were not
            // named follow in their previous relative order.
            foreach (QCTableColumn column in actualColumns)
            {
                if (!sortedList.Contains(column))
                {
                    sortedList.Add(column);
                }
            }
            // The list is refilled in place instead of being replaced, so the object AllAttributes
            // handed out earlier keeps showing the current order.
            actualColumns.Clear();
            actualColumns.AddRange(sortedList);
        }
    }

    /// <summary>
    /// Builds actualColumns on first use or hides every existing column, then always replaces
    /// actualTabPages with copies of DefaultTabPages.
    /// </summary>
    private void CreateDefaultTabPagesFromStaticArray()
    {
        if (actualColumns == null)
        {
            // populate only first the columns on page one...
            actualColumns = new List<QCTableColumn>();
            // For every default column MaxTabs entries are added, one per tab index: the entry for
            // the column's own TabIndex comes from the copy constructor, the others from the
            // constructor taking the tab index, the column and false. Example: with 5 tabs and N
            // default columns the list holds 5N entries, and a column whose TabIndex is 2 gets its
            // plain copy as the third entry of its group of five.
            foreach (QCTableColumn sc in DefaultColumns)
            {
                for (var i = 0; i < MaxTabs; i++)
                {
                    actualColumns.Add(i == sc.TabIndex
                                          ? new QCTableColumn(sc)
                                          : new QCTableColumn(i, sc, false));
                }
            }
        }
        else
        {
            // reset the columns
            foreach (QCTableColumn column in actualColumns)
            {
                // Existing columns are reused in their current, possibly sorted, order with
                // visibility cleared; they are not rebuilt, so columns added to DefaultColumns
                // since then, such as new custom properties, only appear after actualColumns has
                // been set to null.
                column.Visible = false;
            }
        }
        
        // New page objects on every call, so names and visibility flags from earlier reads are
        // dropped.
        actualTabPages = new List<QCTableTabPage>();
        foreach (QCTableTabPage tabPage in DefaultTabPages)
        {
            actualTabPages.Add(new QCTableTabPage(tabPage));
        }
    }

    /// <summary>
    /// Direct access to the job's dataset; requires a non-null job.
    /// </summary>
    public BlobQCJobDS BlobQcJobDs => job.BlobQCJobDS;

    public int Precision { get => precision; set => precision = value; }

    public double CMC_l_ { get => CMC_l; set => CMC_l = value; }

    public double CMC_c_ { get => CMC_c; set => CMC_c = value; }

    public double E_94_kl_ { get => E_94_kl; set => E_94_kl = value; }

    public double E_94_kc_ { get => E_94_kc; set => E_94_kc = value; }

    public double E_94_kh_ { get => E_94_kh; set => E_94_kh = value; }

    public double E_2000_kl_ { get => E_2000_kl; set => E_2000_kl = value; }

    public double E_2000_kc_ { get => E_2000_kc; set => E_2000_kc = value; }

    public double E_2000_kh_ { get => E_2000_kh; set => E_2000_kh = value; }

    public int DefinedWavelength { get => definedWavelength; set => definedWavelength = value; }

    /// <summary>
    /// The live list of this instance's tab pages; it is replaced on every
    /// CreateDefaultTabPagesFromStaticArray call, so a reference kept from before a read no longer
    /// reflects later changes.
    /// </summary>
    public List<QCTableTabPage> TabPages => actualTabPages;

    /// <summary>
    /// A tab counts as visible when at least one of its columns is Visible; the page's
    /// VisibleOnScreen flag plays no part here.
    /// </summary>
    public bool IsVisibleTabPage(int tabIndex) => GetAttributes(tabIndex).Count > 0;

    /// <summary>
    /// The live actualColumns list, null until built; WriteToDataSet walks it to collect
    /// precisions.
    /// </summary>
    public IEnumerable<QCTableColumn> AllAttributes => actualColumns;

    /// <summary>
    /// Returns a new list of the columns visible on the given tab, in current sort order; empty for
    /// an unknown tab or while columns are not built. This is the order WriteToDataSet stores for
    /// the tab.
    /// </summary>
    public List<QCTableColumn> GetAttributes(int tabIndex)
    {
        List<QCTableColumn> selectedAttributes = new List<QCTableColumn>();
        if (actualColumns != null)
        {
            foreach (QCTableColumn column in actualColumns)
            {
                if (column.TabIndex == tabIndex && column.Visible)
                {
                    selectedAttributes.Add(column);
                }
            }
        }
        return selectedAttributes;
    }

    /// <summary>
    /// Every column with the given ColumnName on any tab, visible or hidden, in current order;
    /// empty when nothing matches or the columns are not built.
    /// </summary>
    public List<QCTableColumn> GetAllAttributes(string columnName)
    {
        List<QCTableColumn> retVal = new List<QCTableColumn>();
        if (actualColumns == null)
        {
            return retVal;
        }
        foreach (QCTableColumn column in actualColumns)
        {
            if (column.ColumnName == columnName)
            {
                retVal.Add(column);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Applies the TabAttributes rows and tab names of the dataset to the columns and pages built
    /// by CreateDefaultTabPagesFromStaticArray, which must have run first. Every column is hidden
    /// before the rows are applied, so only attributes listed for a tab end up Visible on it.
    /// </summary>
    private void GetQcTableColumnsFromDs(BlobQCJobDS qcJobDs)
    {
        // Precisions are matched by Name and applied to every column carrying that Name; a column
        // without a stored precision keeps the value it already had, unlike SetPrecisions, which
        // sets -1.
        precisions = ReadPrecisions(qcJobDs);
        foreach (QCTableColumn column in actualColumns)
        {
            column.Visible = false;
            if (precisions.TryGetValue(column.Name, out int pr))
            {
                column.Precision = pr;
            }
        }
        // Throws when the table yields no enumerator, rather than treating the rows as absent.
        var enumerator = qcJobDs.TabAttributes.GetEnumerator()
                         ?? throw new Exception("Tab attributes enumerator is null!");
        while (enumerator.MoveNext())
        {
            BlobQCJobDS.TabAttributesRow? tabAttributesRow
                = (BlobQCJobDS.TabAttributesRow?)enumerator.Current;
            // Rows marked Deleted are skipped because reading their fields throws
            // DeletedRowInaccessibleException.
            if (tabAttributesRow is
                {
                    RowState: not DataRowState.Deleted,
                })
            {
                // clean up previous names
                tabAttributesRow.Attributes =
                    tabAttributesRow.Attributes.Replace("DELTA_COLOR_STRENGTH", "DeltaColorStrengthGall");
                string[] attributes = Split(tabAttributesRow.Attributes);
                QCTableTabPage? tabPage = GetTabPage(tabAttributesRow.Index);
                // An empty Attributes string still splits into one empty entry, so the visibility
                // flags of the row's tab are applied even when no attribute is listed.
                if (attributes.Length > 0)
                {
                    // Listed names are made Visible only on the row's own tab; names that match no
                    // column change nothing.
                    SetVisibleColumns(tabAttributesRow.Index, attributes, true);
                    // A null flag in the row counts as visible, in line with the missing-page rule
                    // of IsVisibleOnScreen.
                    tabPage.VisibleOnScreen = tabAttributesRow.IsVisibleOnScreenNull() || tabAttributesRow.VisibleOnScreen;
                    tabPage.VisibleOnPrintout = tabAttributesRow.IsVisibleOnPrintoutNull() || tabAttributesRow.VisibleOnPrintout;
                }
            }
        }
        if (qcJobDs.Blob.Count > 0)
        {
            // Tab names are assigned by position: the n-th comma-separated name goes to the page
            // with TabIndex n. Extra names match no page, and fewer names leave the remaining
            // default names in place.
            string[] names = Split(qcJobDs.Blob[0].TabNames);
            int tabIx = 0;
            foreach (string name in names)
            {
                SetTabName(tabIx++, name);
            }
        }
    }

    /// <summary>
    /// Builds a fresh dictionary from the AttributePrecision rows; when an attribute occurs in
    /// several rows, the later row wins.
    /// </summary>
    private static IDictionary<string, int> ReadPrecisions(BlobQCJobDS qcJobDs)
    {
        IDictionary<string, int> precisions = new Dictionary<string, int>();
        var enumerator = qcJobDs.AttributePrecision.GetEnumerator()
                         ?? throw new Exception("Attribute precisions enumerator is null!");
        while (enumerator.MoveNext())
        {
            BlobQCJobDS.AttributePrecisionRow? row =
                (BlobQCJobDS.AttributePrecisionRow?)enumerator.Current;
            if (row != null)
            {
                precisions[row.Attribute] = row.Precision;
            }
        }
        return precisions;
    }

    /// <summary>
    /// The live dictionary, replaced wholesale by GetQcTableColumnsFromDs and by SetPrecisions.
    /// </summary>
    public IDictionary<string, int> Precisions => precisions;

    /// <summary>
    /// Sets the name of every page with that TabIndex; an unknown index changes nothing.
    /// </summary>
    public void SetTabName(int tabIndex, string name)
    {
        foreach (QCTableTabPage page in actualTabPages)
        {
            if (page.TabIndex == tabIndex)
            {
                page.Name = name;
            }
        }
    }

    /// <summary>
    /// Returns the first matching page's name, or "-" when no page has the given TabIndex.
    /// </summary>
    public string GetTabName(int tabIndex)
    {
        foreach (QCTableTabPage page in actualTabPages)
        {
            if (page.TabIndex == tabIndex)
            {
                return page.Name;
            }
        }
        return "-";
    }

    /// <summary>
    /// Replaces the visibility of one tab: each column on that tab becomes Visible exactly when its
    /// Name is in attTable, so every column left out is hidden. Columns on other tabs keep their
    /// state.
    /// </summary>
    public void SetVisibleAttributes(int tabIndex, HashSet<string> attTable)
    {
        foreach (QCTableColumn column in actualColumns)
        {
            if (column.TabIndex == tabIndex)
            {
                column.Visible = attTable.Contains(column.Name);
            }
        }
    }

    /// <summary>
    /// Unlike SetVisibleAttributes, only the named columns on the tab change, to the given value,
    /// and all others keep their state. Example: tab 1 with A and B visible, called with C and
    /// true, leaves A and B visible and shows C as well.
    /// </summary>
    public void SetVisibleColumns(int tabIndex, string[] attributes, bool visible)
    {
        HashSet<string> attTable = new HashSet<string>();
        attTable.UnionWith(attributes);
        foreach (QCTableColumn column in actualColumns)
        {
            if (attTable.Contains(column.Name) && column.TabIndex == tabIndex)
            {
                column.Visible = visible;
            }
        }
    }

    /// <summary>
    /// Splits on commas only, keeping empty entries and surrounding spaces; an empty string gives
    /// one empty entry.
    /// </summary>
    private static string[] Split(string s) => s.Split(',');

    /// <summary>
    /// A null sequence gives an empty string; otherwise the page Names are joined with commas.
    /// </summary>
    private static string Join(IEnumerable<QCTableTabPage>? pages)
    {
        if (pages == null)
        {
            return "";
        }
        List<string> names = new List<string>();
        foreach (QCTableTabPage page in pages)
        {
            names.Add(page.Name);
        }
        return Join(names);
    }

    /// <summary>
    /// A null sequence gives an empty string; otherwise the column Names are joined with commas,
    /// which is the format of the TabAttributes rows.
    /// </summary>
    private static string Join(IEnumerable<QCTableColumn>? columns)
    {
        if (columns == null)
        {
            return "";
        }
        List<string> names = new List<string>();
        foreach (QCTableColumn? column in columns)
        {
            names.Add(column.Name);
        }
        return Join(names);
    }

    /// <summary>
    /// Joins with commas and turns any comma inside an item into a space, so Split gives back
    /// exactly one entry per item. Example: "L" and "a,b" become "L,a b", which splits into two
    /// entries. An empty sequence gives an empty string.
    /// </summary>
    private static string Join(IEnumerable<string> strings)
    {
        var sb = new System.Text.StringBuilder();
        bool first = true;
        foreach (string s in strings)
        {
            if (!first)
            {
                sb.Append(',');
            }
            sb.Append(s.Replace(',', ' '));
            first = false;
        }
        return sb.ToString();
    }

    /// <summary>
    /// Sets both print and monitor visible state for <code>index</code> tab page.
    /// </summary>
    /// <param name="index">the tag page index.</param>
    /// <param name="visibleOnScreen">true when visible.</param>
    /// <param name="visibleOnPrintout">true when visible</param>
    public void SetVisible(int index, bool visibleOnScreen, bool visibleOnPrintout)
    {
        // Looks the page up by list position; an index without a page is ignored without error.
        QCTableTabPage? page = GetTabPage(index);
        if (page != null)
        {
            page.VisibleOnScreen = visibleOnScreen;
            page.VisibleOnPrintout = visibleOnPrintout;
        }
    }

    /// <summary>
    /// Returns the on screen visible state of tab page with given index.
    /// </summary>
    /// <param name="index">the index of the requested tap page.</param>
    /// <returns>true when visible.</returns>
    public bool IsVisibleOnScreen(int index)
    {
        // A missing page counts as visible, matching what WriteToDataSet stores for it.
        QCTableTabPage? page = GetTabPage(index);
        return page == null || page.VisibleOnScreen;
    }

    /// <summary>
    /// Returns the on printout visible state of tab page with given index.
    /// </summary>
    /// <param name="index">the index of the requested tap page.</param>
    /// <returns>true when visible.</returns>
    public bool IsVisibleOnPrintout(int index)
    {
        // A missing page counts as visible on printouts as well.
        QCTableTabPage? page = GetTabPage(index);
        return page == null || page.VisibleOnPrintout;
    }

    /// <summary>
    /// Collects every value field of each attribute group that has filled attributes in any limit
    /// of the standard, then returns the DefaultColumns entries whose Name is among them, in
    /// DefaultColumns order. A null standard gives an empty list. The returned objects are the
    /// shared cached columns themselves, not copies.
    /// </summary>
    public static List<QCTableColumn> GetLimitColumns(IDependentStandard standard)
    {
        List<QCTableColumn> ret = new List<QCTableColumn>();
        if (standard == null)
        {
            return ret;
        }
        // A set, so a field reached through several limits or groups is counted once.
        var filledAttributes = new HashSet<string>();
        IEnumerator<ILimit> limits = standard.LimitEnum;
        while (limits.MoveNext())
        {
            ILimit limit = limits.Current;
            foreach (AttributeGroup fields in AttributeGroup.AllAttributeGroups)
            {
                if (LimitAttribute.HasFilledAttributesInGroup(fields, limit))
                {
                    foreach (string fieldname in fields.ValueFields)
                    {
                        filledAttributes.Add(fieldname);
                    }
                }
            }
        }
        // Filtering DefaultColumns instead of turning the collected names into columns drops names
        // without a default column and keeps the table's column order.
        List<QCTableColumn> selectedColumns = new List<QCTableColumn>();
        foreach (QCTableColumn col in DefaultColumns)
        {
            if (filledAttributes.Contains(col.Name))
            {
                selectedColumns.Add(col);
            }
        }
        return selectedColumns;
    }

    /// <summary>
    /// Maps a column name to the settings that parameterize it, as entries of key, localized
    /// caption and value text, and returns null for a column without parameters. Only the first
    /// matching branch applies, and values come from the current fields, not from the dataset.
    /// </summary>
    public KeyValuePairs? GetParameters(string columnName)
    {
        KeyValuePairs? retVal = null;
        Literals literals = Literals.Instance;
        if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC))
        {
            retVal = new KeyValuePairs();
            // Numbers use the current culture, so 1.5 becomes "1,5" under a culture with a decimal
            // comma; code parsing these strings must use the same culture.
            AddParam(retVal, Blob_dCMC_l, literals, CMC_l_.ToString(System.Globalization.CultureInfo.CurrentCulture));
            AddParam(retVal, Blob_dCMC_c, literals, CMC_c_.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, Blob_dE_94_kl, literals, E_94_kl_.ToString(System.Globalization.CultureInfo.CurrentCulture));
            AddParam(retVal, Blob_dE_94_kc, literals, E_94_kc_.ToString(System.Globalization.CultureInfo.CurrentCulture));
            AddParam(retVal, Blob_dE_94_kh, literals, E_94_kh_.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, Blob_dE_2000_kl, literals, E_2000_kl_.ToString(System.Globalization.CultureInfo.CurrentCulture));
            AddParam(retVal, Blob_dE_2000_kc, literals, E_2000_kc_.ToString(System.Globalization.CultureInfo.CurrentCulture));
            AddParam(retVal, Blob_dE_2000_kh, literals, E_2000_kh_.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEFINED_WAVELENGTH))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobDefinedWavelength, literals, DefinedWavelength.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism1 ))
        {
            retVal = new KeyValuePairs();
            // Illuminant names are reported exactly as held by the condition objects.
            AddParam(retVal, BlobMetamerismIlluminant1, literals, metamerismLight1.Illuminant);
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism2))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobMetamerismIlluminant2, literals, metamerismLight2.Illuminant);
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ColorInconstancyIndex))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobColorInconstancyIlluminant1, literals, colorInconstancyLight1.Illuminant);
        }
        else if (columnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L_RD))
        {
            retVal = new KeyValuePairs();
            // The L_RD coordinate column carries the target color depth, written with the value's
            // ToString.
            AddParam(retVal, BlobTargetColorDepth, literals, targetColorDepth.ToString());
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta) ||
                 columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP) ||
                 columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_COLOR) ||
                 columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP_COLOR))
        {
            retVal = new KeyValuePairs();
            // Four Smartmatch columns share one parameter, the current delta type.
            AddParam(retVal, BlobSmartmatchDeltaType, literals, smartmatchDeltaType.ToString());
        }
        else if (columnName == BlobSpectrumData)
        {
            retVal = new KeyValuePairs();
            // The value is the spectrum data string as held, empty after a read of a null column.
            AddParam(retVal, BlobSpectrumData, literals, spectrumData);
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.STATUS))
        {
            retVal = new KeyValuePairs();
            // The STATUS column reports the filter status, which may be null when it was never
            // set.
            AddParam(retVal, BlobFilterStatus, literals, filterStatus);
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityLambdaMax))
        {
            retVal = new KeyValuePairs();
            // bool.ToString ignores the format provider and yields "True" or "False"; each density
            // column reports its own flag under the same key.
            AddParam(retVal, BlobFilterRelativeMode, literals,
                     densityLambdaMaxRelativeMode.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Density_DIN))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobFilterRelativeMode, literals,
                     densityDinRelativeMode.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoE))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobFilterRelativeMode, literals,
                     densityIsoERelativeMode.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        else if (columnName == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoT))
        {
            retVal = new KeyValuePairs();
            AddParam(retVal, BlobFilterRelativeMode, literals,
                     densityIsoTRelativeMode.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
        // Null tells the caller that the column has no parameters.
        return retVal;
    }

    private static void AddParam(KeyValuePairs ret, string parName, Literals literals, string par)
    {
        // The key doubles as the literal to look up, so the caption is whatever Literals returns
        // for that key.
        ret.Put(parName, literals.GetLiteral(parName), par);
    }

    /// <summary>
    /// Keeps the given dictionary itself, not a copy, and sets each column's Precision from it by
    /// Name; columns missing from it get -1. Example: a dictionary with A mapped to 2 over columns
    /// A and B gives A the precision 2 and B the precision -1.
    /// </summary>
    public void SetPrecisions(IDictionary<string, int> newPrecisions)
    {
        precisions = newPrecisions;
        foreach (QCTableColumn column in actualColumns)
        {
            if (newPrecisions.TryGetValue(column.Name, out int pr))
            {
                column.Precision = pr;
            }
            else
            {
                column.Precision = -1;
            }
        }
    }

    /// <summary>
    /// Stored in the Blob row's MergeLimits column by WriteToDataSet; a null stored value reads as
    /// false.
    /// </summary>
    public bool MergeLimits { get => mergeLimits; set => mergeLimits = value; }

    /// <summary>
    /// Stored in the Blob row's GroupByLimit column by WriteToDataSet; a null stored value reads as
    /// false.
    /// </summary>
    public bool GroupByLimit { get => groupByLimit; set => groupByLimit = value; }

    #region StaticColumns

    // Tab header names, rename in database when changing the defaults here under line!
    // Notice: A default tab has name and visibility concerns, no other fields changed.

    // Columns - Caption is the header caption
    public static readonly QCTableColumn[] StaticDefaultColumns =
    [
        new(QC_PARAMETER_GROUP.INFO, 0, "Name", QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.INFO, 0, "Memo", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "ID", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "SampleCode", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Category", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Geometry", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Specular", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Instrument", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "SerialNo", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Aperture", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Resolution", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Filter", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "SpectrumConditions", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 0, "Limit", QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.INFO, 0, "Illuminant", QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.INFO, 0, "JobName", QC_ATTRIBUTE_TYPE.JOB_FIELD),
        new(QC_PARAMETER_GROUP.INFO, 0, "JobID", QC_ATTRIBUTE_TYPE.JOB_FIELD),
        new(QC_PARAMETER_GROUP.INFO, 0, "JobMemo", QC_ATTRIBUTE_TYPE.JOB_FIELD),
        new(QC_PARAMETER_GROUP.INFO, 0, "Brand", QC_ATTRIBUTE_TYPE.JOB_FIELD),
        new(QC_PARAMETER_GROUP.INFO, 4, "Status", QC_ATTRIBUTE_TYPE.JOB_FIELD),
        new(QC_PARAMETER_GROUP.INFO, 4, "OPTICAL_CONTACT", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "THICKNESS", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Substrate", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Whitebase", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "User", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "DATE", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "CONCENTRATION", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SpectrumData", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "ColorimetryType", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Passed", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "InstrumentFactor", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "InstrumentOffset", QC_ATTRIBUTE_TYPE.OTHER),
        //color coordinates
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.A_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.H_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.A10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.H10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.AH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.BH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.UU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.VU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.D_LAB_D50), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ColorInconstancyIndex), QC_ATTRIBUTE_TYPE.LIMIT),
        // differenceColor
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.WI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DβTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DαTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DHTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DET), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DLu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DUu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DVu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DCu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DHu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEab), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC_l2_1_c1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC_l1_c2), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEep), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DW), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DAB), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DW10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DAB10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DβTP10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DαTP10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DHTP10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.D941), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.D942), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC11), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC21), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEab5), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEuv), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEab45DIN6174), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DE1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism2), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DE2), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DE3), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_VISUAL_TRAPPING_0_1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_COLOR_STRENGTH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_COLOR_YELLOWNESS_GALL), QC_ATTRIBUTE_TYPE.LIMIT),
        // strengthDepth
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, "PigmentWeight", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, "BinderWeight", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, "PigmentAddition", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, "BinderAddition", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEFINED_WAVELENGTH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL40045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL3045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT40045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT3045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L_RD), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_DRY), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_WET), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_DRY_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_WET_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSLOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSAOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSBOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSLOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSAOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSBOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_L_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_A_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_B_10), QC_ATTRIBUTE_TYPE.LIMIT),
        // whitenessYellowness
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.AW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.BW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.CW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.HW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WhitenessBerger), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WB10), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WBU10), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.YC_3), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.y), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DELTA_YI), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.YI10), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WI313C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, "BrightnessIso2470", QC_ATTRIBUTE_TYPE.OTHER),
        // printingIndustry
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ΔTv), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.STATUS), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityLambdaMax), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.gJunger), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.TrprozentH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Density_DIN), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ApparentDotSizeJ), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoE), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.gJungerHJ), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_COLOR), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP_COLOR), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_HV_RICHTUNGSFREI_JUNGER), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_V_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_H_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_DOT_SCATTERING_COEFFICIENT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_DOT_ABSORPTION_COEFFICIENT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.TRC), QC_ATTRIBUTE_TYPE.LIMIT),
        // info
        new(QC_PARAMETER_GROUP.INFO, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.GLOSS), QC_ATTRIBUTE_TYPE.LIMIT),
        // transparency
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.D_LAB), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.D_LAB_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.dLab_dSb_Sa_substrate), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_TRANSPARENCY", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_TRANSPARENCY_DIN53147", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.TRANSPARENCY, 4, "DELTA_OPACITY", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Gloss", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Graininess", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade75", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea75", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt75", QC_ATTRIBUTE_TYPE.OTHER)
    ];

    /// <summary>
    /// A separate fixed column list built with the same group, second-argument, name and type shape
    /// as StaticDefaultColumns but with its own instances, so changing objects in one array leaves
    /// the other untouched. The permission filter applied in DefaultColumns does not act on this
    /// array, so its delta color strength entry stays.
    /// </summary>
    public static readonly QCTableColumn[] TrendChartAttributes =
    [
        // color coordinates
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.A_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.H_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.A10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.H10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.AH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.BH_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.UU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.VU10_D), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.D_LAB_D50), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.COLOR_COORDINATE, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ColorInconstancyIndex), QC_ATTRIBUTE_TYPE.LIMIT),
        // differenceColor
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.WI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DβTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DαTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DHTP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DET), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DLu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DUu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DVu), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DW), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DAB), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 1, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.D941), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.D942), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC11), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DECMC21), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEab5), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEuv), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEab45DIN6174), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DE1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.IndexOfMetamerism2), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DE3), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_VISUAL_TRAPPING_0_1), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_COLOR_STRENGTH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.COLOR_DIFFERENCE, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_COLOR_YELLOWNESS_GALL), QC_ATTRIBUTE_TYPE.LIMIT),
        // strengthDepth
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L_RD), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT300), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT30), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DEFINED_WAVELENGTH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT30010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSTOT3010), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL40045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL3045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT40045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DRDTOT3045), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_DRY), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_WET), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_DRY_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_WET_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSLOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSAOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSBOT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL10_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSLOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSAOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DKSBOT10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DTOTAL45_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdLOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdAOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 3, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DrdBOT45), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_L), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_A), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_B), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_L_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_A_10), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.STRENGTH_DEPTH, 4, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.HIDING_POWER_B_10), QC_ATTRIBUTE_TYPE.LIMIT),
        // whitenessYellowness
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.LW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.AW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.BW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.CW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.HW_C), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WhitenessBerger), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WB10), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.WBU10), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.YC_3), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.y), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DELTA_YI), QC_ATTRIBUTE_TYPE.COORD),
        new(QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS, 4, "BrightnessIso2470", QC_ATTRIBUTE_TYPE.OTHER),
        // printingIndustry
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ΔTv), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.STATUS), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Density_DIN), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SmartmatchDelta), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_COLOR), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_E_SMARTMATCH_TIP_COLOR), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityLambdaMax), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.TrprozentH), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ApparentDotSizeJ), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoE), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.gJungerHJ), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.gJunger), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_HV_RICHTUNGSFREI_JUNGER), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_V_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_H_RICHTUNGSFREI), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_DOT_SCATTERING_COEFFICIENT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DELTA_DOT_ABSORPTION_COEFFICIENT), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.PRINTING_INDUSTRY, 2, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.TRC), QC_ATTRIBUTE_TYPE.LIMIT),
        new(QC_PARAMETER_GROUP.INFO, 4, "Gloss", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "Graininess", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleGrade75", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleArea75", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt15", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt45", QC_ATTRIBUTE_TYPE.OTHER),
        new(QC_PARAMETER_GROUP.INFO, 4, "SparkleInt75", QC_ATTRIBUTE_TYPE.OTHER)
    ];
    #endregion StaticColumns
}
