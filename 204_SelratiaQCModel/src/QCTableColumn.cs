/*
 * Describes the columns and tab pages of the QC results table and resolves column headers,
 * descriptions, report names and field names from the column's name, attribute type and optional
 * limit. A column's key is its attribute type and name joined by an underscore. GetByKey builds a
 * process-wide dictionary from QcDisplayData.AllColumns once, under a lock. GetColumn and GetTitle
 * use that dictionary to find a column by attribute name, trying the LIMIT, COORD and OTHER types
 * in turn. When a column is tied to a limit, the limit's name is appended to captions and the
 * limit's OID to the field name. QCTableTabPage holds a tab's index, its localization key and its
 * screen and print visibility.
 */
using System;
using System.Text;
using System.Drawing;

using Selratia.Biz.Sample;

using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Biz.Interfaces;
using Selratia.Domain;

using Selratia.Print;
using Selratia.Permissions;


using Selratia.Localization.Abstractions;


using Selratia.Spectrometer.Abstractions;

using Selratia.Biz.Spectrum;

using System.Data.Common;
using System.Linq;
using Selratia.Domain.Abstractions;
using System.Threading;

namespace Selratia.QC.Model
{
    /// <summary>
    /// Class that extends TableColumn class for the
    /// Qc context.
    /// </summary>
    public class QCTableColumn : IPrintGridColumn
    {
        /// <summary>
        /// Guards the one-time construction of allColumns so that threads calling GetByKey together
        /// build it once.
        /// </summary>
        private static readonly object AllColumnsLock = new object();
        /// <summary>
        /// Parameter group that this column belongs
        /// </summary>
        public QC_PARAMETER_GROUP ParameterGroup
        {
            get
            {
                return parameterGroup;
            }
        }

        /// <summary>
        /// The index of this column in the matrix
        /// </summary>
        public int TabIndex
        {
            get
            {
                return tabIndex;
            }
        }

        /// <summary>
        /// Same format that GetColumn rebuilds for lookups, so the two must stay in step. A COORD
        /// column named "dE" has the key "COORD_dE".
        /// </summary>
        public string ColumnKey
        {
            get
            {
                return AttributeType.ToString() + "_" + ColumnName;
            }
        }

        /// <summary>
        /// Forces a precision on the representation
        /// of this column.
        /// </summary>
        public int Precision
        {
            get
            {
                return precision;
            }
            set
            {
                precision = value;
            }
        }


        /// <summary>
        /// Name of the column (should be the same for every
        /// column of the same name)
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Type of the parameter displayed in this column.
        /// </summary>
        public QC_ATTRIBUTE_TYPE AttributeType
        {
            get
            {
                return attributeType;
            }
        }

        /// <summary>
        /// Visibility of the column in the table.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        /// <summary>
        /// Alias for Visible, so checking a column in a list shows it.
        /// </summary>
        public bool Checked
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// Whether a column should be displayed
        /// with a precision.
        /// </summary>
        public bool HasPrecision()
        {
            // Precision starts at -1, which means no forced precision. Any value from zero up
            // counts as set.
            return precision >= 0;
        }

        /// <summary>
        /// Outside CUSTOM_PROPERTIES, the label is rebuilt from Name on every call, through the
        /// coordinate or limit caption helpers or the localized literal. Only custom-property
        /// columns use the label given at construction. A limit name is then appended in
        /// parentheses, so caption "dE" with limit "Tol A" gives "dE (Tol A)". The result is also
        /// stored back in the label field.
        /// </summary>
        public override string ToString()
        {
            if (ParameterGroup != QC_PARAMETER_GROUP.CUSTOM_PROPERTIES)
            {
                label = Name;
                if (AttributeType == QC_ATTRIBUTE_TYPE.COORD)
                {
                    label = ColorCoordinateImpl.GetCaption(label);
                }
                else if (AttributeType == QC_ATTRIBUTE_TYPE.LIMIT)
                {
                    label = LimitAttribute.GetCaption(label);
                }
                else
                {
                    label = Literals.Instance.GetLiteral(label);
                }
            }

            if (!string.IsNullOrEmpty(this.limitName))
            {
                label = new StringBuilder(label)
                    .Append(" (")
                    .Append(this.limitName)
                    .Append(")")
                    .ToString();
            }

            return label;
        }


        /// <summary>
        /// Write-only, and read only by the caption and description text. Setting it does not
        /// change limitOid or FieldName.
        /// </summary>
        public string LimitName
        {
            set
            {
                limitName = value;
            }
        }


        public Guid LimitOid
        {
            get
            {
                return limitOid;
            }
        }

        /// <summary>
        /// For ordinary attributes the text tries the literal "Description &lt;Name&gt;" first.
        /// When the lookup returns that key unchanged, it falls back to the literal for Name. The
        /// limit suffix is added the same way as in ToString, but the label field is not changed.
        /// </summary>
        public string ColumnDescription
        {
            get
            {
                string label = Name;
                if (AttributeType == QC_ATTRIBUTE_TYPE.COORD)
                {
                    label = ColorCoordinateImpl.GetDescription(label);
                }
                else if (AttributeType == QC_ATTRIBUTE_TYPE.LIMIT)
                {
                    label = LimitAttribute.GetDescription(label);
                }
                else
                {
                    string attr = "Description " + label;
                    string lit = Literals.Instance.GetLiteral(attr);
                    label = lit != attr ? lit : Literals.Instance.GetLiteral(label);
                }

                if (!string.IsNullOrEmpty(this.limitName))
                {
                    label = new StringBuilder(label)
                        .Append(" (")
                        .Append(this.limitName)
                        .Append(")")
                        .ToString();
                }

                return label;
            }
        }

        /// <summary>
        /// The prefix comes from the attribute type: a SAMPLE_FIELD named "Lot" becomes
        /// "Sample_Lot", and both STANDARD_FIELD and STANDARD_COORD use "Std_".
        /// </summary>
        public string ReportName
        {
            get
            {
                if (this.AttributeType == QC_ATTRIBUTE_TYPE.SAMPLE_FIELD)
                {
                    return "Sample_" + this.name;
                }
                else if (this.AttributeType == QC_ATTRIBUTE_TYPE.STANDARD_FIELD)
                {
                    return "Std_" + this.name;
                }
                else if (this.AttributeType == QC_ATTRIBUTE_TYPE.STANDARD_COORD)
                {
                    return "Std_" + this.name;
                }
                else if (this.AttributeType == QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD)
                {
                    return "Master_" + this.name;
                }
                else if (this.AttributeType == QC_ATTRIBUTE_TYPE.JOB_FIELD)
                {
                    return "Job_" + this.name;
                }
                else if (this.AttributeType == QC_ATTRIBUTE_TYPE.LIMIT_FIELD)
                {
                    return "Limit_" + this.name;
                }
                else if (this.name == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Strength_ISO_787_26))
                {
                    return "Strength_ISO_787_26";
                }
                else if (this.name == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ColorStrengthDIN))
                {
                    return "Strength_DIN_55986";
                }
                return name;
            }
        }



        /// <summary>
        /// The shared dictionary holds every column from QcDisplayData.AllColumns, keyed by
        /// ColumnKey, and is built on first use. GetColumn treats a null result as not found.
        /// </summary>
        public static IPrintGridColumn GetByKey(string key)
        {
            // Thread-safe initialization
            if (allColumns == null)
            {
                lock (AllColumnsLock)
                {
                    // Check again inside the lock (double-check locking pattern)
                    if (allColumns == null)
                    {
                        MDictionary<string, IPrintGridColumn> columns = new MDictionary<string, IPrintGridColumn>();

                        foreach (IPrintGridColumn col in QcDisplayData.AllColumns)
                        {
                            columns.Add(col.ColumnKey, col);
                        }

                        // The dictionary is published only after it is fully filled, so a thread
                        // that skips the lock never sees a partial set.
                        allColumns = columns;
                    }
                }
            }

            return allColumns.Get(key);

        }

        public string ColumnCaption
        {
            get
            {
                // The colour preview column has an empty header and shows no caption text.
                if (Name == "ColorPreview")
                {
                    return "";
                }
                return this.ToString();
            }
        }

        public string ColumnTitle
        {
            get
            {
                // This column has no title text, font or print attributes; it relies on the grid
                // for these and draws nothing itself.
                return null;
            }
        }

        public string ColumnName
        {
            get
            {
                return this.Name;
            }
        }

        public double ColumnWidth
        {
            get { return this.columnWidth; }
            set { this.columnWidth = value; }
        }

        public Font Font
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Attributes is always null here, so the fixed-width step is skipped. The method just sets
        /// maxWidth and ColumnWidth to the given value and returns it.
        /// </summary>
        public double ResetMaxWidth(double newMaxWidth)
        {
            this.maxWidth = newMaxWidth;
            if (this.Attributes != null
                && this.Attributes.IsFixedWidth())
            {
                this.Attributes.SetWidth(this.maxWidth);
            }

            this.ColumnWidth = maxWidth;

            return maxWidth;
        }

        public double MaximizeColumnWidth(double columnWidthValue)
        {
            // Grows only: with MaxWidth 40 and an argument of 55 both widths become 55, while 30
            // leaves them at 40.
            this.maxWidth = Math.Max(columnWidthValue, this.MaxWidth);
            if (this.Attributes != null
                && this.Attributes.IsFixedWidth())
            {
                this.Attributes.SetWidth(this.maxWidth);
            }
            this.ColumnWidth = maxWidth;

            return maxWidth;
        }

        public double MaxWidth
        {
            get
            {
                return maxWidth;
            }
            set
            {
                maxWidth = value;
            }
        }

        /// <summary>
        /// -1 leaves the row height to the grid.
        /// </summary>
        public double Height
        {
            get
            {
                return -1;
            }
        }

        public void Print(Graphics gr, Rectangle rect)
        {
        }

        public void PrintTitle(Graphics gr, Rectangle rect)
        {
        }

        public bool IsBlackAndWhite()
        {
            return false;
        }

        public PrintGridAttributes Attributes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// A limit-bound column adds "|" and the limit's OID in Guid text form after Name, so
        /// several limits on the same attribute get distinct field names. When no limit is set, the
        /// name alone is returned.
        /// </summary>
        public string FieldName
        {
            get
            {
                StringBuilder attribute = new StringBuilder(Name);

                if (limitOid != Guid.Empty)
                {
                    attribute.Append("|").Append(limitOid);
                }

                return attribute.ToString();
            }
        }

        /// <summary>
        /// Retrieve the caption (column header) associated with the
        /// attribute name passed in.
        /// </summary>
        /// <param name="attribute">The attribute name of the attribute whose caption we're interested in</param>
        /// <returns>The string value of the whole caption -- NOTE: If you've assigned a limit
        /// to add to the attribute when an instance of QCTableColumn was created it will be found onthe screen
        /// but not by this method.</returns>
        public static string GetTitle(string attribute)
        {
            // Starts from the localized literal for the attribute and replaces it with the column
            // caption when a LIMIT, COORD or OTHER column exists for it.
            string title = Literals.Instance.GetLiteral(attribute);
            IPrintGridColumn col = GetColumn(attribute);
            if (col != null)
            {
                title = col.ColumnCaption;
            }

            return title;
        }

        /// <summary>
        /// Builds keys in the ColumnKey format and tries LIMIT, then COORD, then OTHER, stopping at
        /// the first hit. Columns of other attribute types, such as SAMPLE_FIELD, are not reached
        /// by this search.
        /// </summary>
        public static IPrintGridColumn GetColumn(string attribute)
        {
            IPrintGridColumn col = GetByKey(QC_ATTRIBUTE_TYPE.LIMIT
                + "_"
                + attribute);

            if (col == null)
            {
                col = GetByKey(QC_ATTRIBUTE_TYPE.COORD
                    + "_"
                    + attribute);
            }
            if (col == null)
            {
                col = GetByKey(QC_ATTRIBUTE_TYPE.OTHER
                    + "_"
                    + attribute);
            }

            return col;
        }

        private readonly QC_PARAMETER_GROUP parameterGroup;
        private readonly int tabIndex;
        private readonly string name;
        private string label;
        private readonly QC_ATTRIBUTE_TYPE attributeType;
        /// <summary>
        /// The precision the fields in this column should be
        /// displayed with.
        /// </summary>
        private int precision = -1;

        /// <summary>
        /// Defaults for a new column: visible, with no measured width (-1).
        /// </summary>
        private bool visible = true;
        private double maxWidth = -1;
        private double columnWidth = -1;

        /// <summary>
        /// Built once by GetByKey and shared by all instances; nothing here resets it.
        /// </summary>
        private static MDictionary<string, IPrintGridColumn> allColumns;
        private string limitName;
        /// <summary>
        /// Guid.Empty means no limit is tied to the column, and FieldName then leaves out the
        /// suffix.
        /// </summary>
        private readonly Guid limitOid;

        /// <summary>
        /// Creates a deep copy of another TableColumn instance.
        /// </summary>
        /// <param name="col">Other TableColumn instance to copy the
        /// settings from.</param>
        public QCTableColumn(QCTableColumn col)
        {
            // Copies tab index, name, label, attribute type and parameter group. Precision,
            // visibility, widths and limit data take their field defaults (-1, true, -1 and none).
            tabIndex = col.tabIndex;
            name = col.name;
            label = col.label;
            attributeType = col.attributeType;
            parameterGroup = col.parameterGroup;
            tabIndex = col.tabIndex;
        }

        /// <summary>
        /// Ties a copy of the column to a limit: the limit's text goes into captions and its OID
        /// into FieldName.
        /// </summary>
        public QCTableColumn(QCTableColumn col, ILimit limit)
            : this(col)
        {
            this.limitName = limit.ToString();
            this.limitOid = limit.OID;
        }

        /// <summary>
        /// The parameter group and tab index keep their default values, and precision stays -1.
        /// </summary>
        public QCTableColumn(string name, QC_ATTRIBUTE_TYPE attributeType)
        {
            this.name = name;
            this.attributeType = attributeType;
        }

        public QCTableColumn(QC_PARAMETER_GROUP parameterGroup, int tabIndex, string name, QC_ATTRIBUTE_TYPE attributeType)
        {
            this.parameterGroup = parameterGroup;
            this.tabIndex = tabIndex;
            this.name = name;
            this.attributeType = attributeType;
        }

        /// <summary>
        /// The label given here is shown only for CUSTOM_PROPERTIES columns, because ToString
        /// rebuilds it from Name for every other group.
        /// </summary>
        public QCTableColumn(QC_PARAMETER_GROUP parameterGroup, int tabIndex, string name, QC_ATTRIBUTE_TYPE attributeType, string label)
        {
            this.parameterGroup = parameterGroup;
            this.tabIndex = tabIndex;
            this.name = name;
            this.attributeType = attributeType;
            this.label = label;
        }

        /// <summary>
        /// Starts both the column width and maxWidth at the given width; the parameter group keeps
        /// its default value.
        /// </summary>
        public QCTableColumn(int tabIndex, string name, QC_ATTRIBUTE_TYPE attributeType, int columnWidth)
        {
            this.tabIndex = tabIndex;
            this.name = name;
            this.attributeType = attributeType;
            this.columnWidth = columnWidth;
            this.maxWidth = columnWidth;
        }

        /// <summary>
        /// Creates a visible copy of another TableColumn except for a different
        /// tab index.
        /// </summary>
        /// <param name="tabIndex">The tab index we're copying things over to.</param>
        /// <param name="col">Other TableColumn instance to copy the settings from.</param>
        public QCTableColumn(int tabIndex, QCTableColumn col, bool visible)
        {
            // Like the copy constructor, but with a new tab index and the given visibility.
            // Precision and widths are not copied.
            this.tabIndex = tabIndex;
            this.name = col.name;
            this.label = col.label;
            this.attributeType = col.attributeType;
            this.parameterGroup = col.parameterGroup;
            this.visible = visible;
        }
    }





    /// <summary>
    /// One tab of the QC table, identified by tab index, with separate flags for showing the tab on
    /// screen and on printouts.
    /// </summary>
    public class QCTableTabPage
    {
        /// <summary>
        /// The attribute this tab is associated with
        /// </summary>
        public int TabIndex
        {
            get { return tabIndex; }
        }

        /// <summary>
        /// Name of the tab
        /// </summary>
        public string Name
        {
            // Stores the raw localization key and translates it on each read, so the setter and
            // getter work with different strings.
            get { return Literals.Instance.GetLiteral(name); }
            set { name = value; }
        }

        /// <summary>
        /// Whether the tab should be visible or hidden
        /// from view on the form.
        /// </summary>
        public bool VisibleOnScreen
        {
            get { return visibleOnScreen; }
            set { visibleOnScreen = value; }
        }

        public bool VisibleOnPrintout
        {
            get { return visibleOnPrintout; }
            set { visibleOnPrintout = value; }
        }

        /// <summary>
        /// The attribute this tab is associated with
        /// </summary>
        private readonly int tabIndex;
        /// <summary>
        /// Name of the tab
        /// </summary>
        private string name;
        /// <summary>
        /// Whether the tab should be visible or hidden
        /// from view on the form.
        /// </summary>
        private bool visibleOnScreen = true;
        private bool visibleOnPrintout = true;

        /// <summary>
        /// Creates a deep copy of another TableTabPageHelper instance.
        /// </summary>
        /// <param name="col">Other TableTabPageHelper instance to copy the
        /// settings from.</param>
        public QCTableTabPage(QCTableTabPage col)
        {
            // Copies the tab index, the untranslated name key and both visibility flags.
            tabIndex = col.tabIndex;
            name = col.name;
            this.visibleOnScreen = col.VisibleOnScreen;
            this.VisibleOnPrintout = col.VisibleOnPrintout;
        }

        public QCTableTabPage(int tabIndex, string name, bool visibleOnScreen, bool visibleOnPrintout)
        {
            this.tabIndex = tabIndex;
            this.name = name;
            this.visibleOnScreen = visibleOnScreen;
            this.visibleOnPrintout = visibleOnPrintout;
        }
    }
}
