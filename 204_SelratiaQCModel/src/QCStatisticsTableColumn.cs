/*
 * Describes one column of the QC statistics print grid and keeps a lazily built shared lookup of
 * the default statistics columns. Each column has a key name, a localized label, a source
 * attribute, visibility, position, precision and data type, with widths starting at -1. The width
 * methods keep maxWidth and ColumnWidth equal, and also push the width into the column's print
 * attributes when those report a fixed width. GetByKey fills its dictionary from
 * QcStatisticsDisplayData.DefaultColumns on the first call and answers later calls from that
 * dictionary.
 */
using System;
using System.Drawing;

using Selratia.Framework.Collections;

using Selratia.Print;

namespace Selratia.QC.Model
{
    /// <summary>
    /// Grid column for the statistics table, matched by its Name, which ColumnName, ColumnKey and
    /// FieldName all return.
    /// </summary>
    public class QCStatisticsTableColumn : IPrintGridColumn
    {
        /// <summary>
        /// For a typed statistic the name is the type's enum name, an underscore and the attribute,
        /// and the label joins two localized parts with a space. For attribute "L" these are the
        /// literal for the type name and the literal for "Delta L".
        /// </summary>
        public QCStatisticsTableColumn(string attribute, QC_STATISTICS_ATTRIBUTE_TYPE type, bool visible, int index)
        {
            this.name = type.ToString() + "_" + attribute;
            this.label = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral(type.ToString()) + " " + Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("Delta " + attribute);
            this.attribute = attribute;
            this.visible = visible;
            this.index = index;
        }

        /// <summary>
        /// Plain column with no statistic type: the name is the attribute itself and the label is
        /// its localized literal.
        /// </summary>
        public QCStatisticsTableColumn(string attribute, bool visible, int index)
        {
            this.name = attribute;
            this.label = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral(attribute);
            this.attribute = attribute;
            this.visible = visible;
            this.index = index;
        }

        /// <summary>
        /// Sets maxWidth and ColumnWidth to the same value, so the column starts at the given width
        /// and does not start at -1.
        /// </summary>
        public QCStatisticsTableColumn(string attribute, bool visible, int index, int maxWidth) : this(attribute, visible, index)
        {
            this.maxWidth = maxWidth;
            this.columnWidth = maxWidth;
        }
        public QCStatisticsTableColumn(string attribute, bool visible, int index, string dataType) : this(attribute, visible, index)
        {
            this.dataType = dataType;
        }
        /// <summary>
        /// The explicit label replaces the localized label that the chained constructor set.
        /// </summary>
        public QCStatisticsTableColumn(string attribute, bool visible, int index, string dataType, string label) : this (attribute, visible, index, dataType)
        {
            this.label = label;
        }

        /// <summary>
        /// Copies identity, display and format settings. maxWidth and columnWidth are not copied,
        /// so the copy starts at -1 for both.
        /// </summary>
        public QCStatisticsTableColumn(QCStatisticsTableColumn column)
        {
            this.name = column.name;
            this.label = column.label;
            this.attribute = column.attribute;
            this.visible = column.visible;
            this.index = column.index;
            this.precision = column.precision;
            this.dataType = column.dataType;
        }

        public override string ToString()
        {
            return label;
        }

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

        public int Index
        {
            set
            {
                index = value;
            }
            get
            {
                return index;
            }
        }


        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Attribute
        {
            get
            {
                return attribute;
            }
        }

        public string ColumnCaption
        {
            get
            {
                return this.ToString();
            }
        }
        public string ColumnTitle
        {
            get
            {
                return this.ToString();
            }
        }

        public string ColumnName
        {
            get
            {
                return this.Name;
            }
        }

        public string ColumnKey
        {
            get
            {
                return this.ColumnName;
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
                return PrintGridAttributes.defaultFont;
            }
        }

        /// <summary>
        /// Replaces maxWidth with the given value even when it is smaller, and then makes
        /// ColumnWidth equal to it.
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

        /// <summary>
        /// Only grows the width: when MaxWidth is 40 and 55 is passed, maxWidth and ColumnWidth
        /// become 55 and 55 is returned. Passing 30 keeps 40.
        /// </summary>
        public double MaximizeColumnWidth(double columnWidthValue)
        {
            this.maxWidth = Math.Max(columnWidthValue, this.MaxWidth);
            if (this.Attributes != null
                && this.Attributes.IsFixedWidth())
            {
                this.Attributes.SetWidth(this.maxWidth);
            }
            this.ColumnWidth = maxWidth;

            return maxWidth;
        }

        /// <summary>
        /// When the print attributes report a fixed width, the getter returns their width and
        /// ignores the stored maxWidth.
        /// </summary>
        public double MaxWidth
        {
            get
            {
                if (this.Attributes != null
                    && this.Attributes.IsFixedWidth())
                {
                    return this.Attributes.GetWidth("");
                }
                else
                {
                    return this.maxWidth;
                }
            }
            set
            {
                // The setter never shrinks the width: with maxWidth at 50, setting 30 keeps 50.
                this.maxWidth = Math.Max(value, this.maxWidth);

            }
        }

        public void Print(Graphics gr, Rectangle rect)
        {
        }

        /// <summary>
        /// Draws the localized label as the header cell on a white background, using the attributes
        /// built for this column.
        /// </summary>
        public void PrintTitle(Graphics gr, Rectangle rect)
        {
            StandardPrintGridLine.PrintCell(
                ColumnTitle,
                gr,
                rect,
                this.Attributes,
                false,
                Color.White);

        }

        public bool IsBlackAndWhite()
        {
            return false;
        }

        /// <summary>
        /// Builds a new attribute set on every access, with the default grid font and a white
        /// background.
        /// </summary>
        public PrintGridAttributes Attributes
        {
            get
            {
                PrintGridAttributes attributes = new PrintGridAttributes();
                attributes.SetFont(Font);
                attributes.SetBackground(Color.White);

                return attributes;
            }
        }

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

        public string DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        /// <summary>
        /// Fills the shared dictionary on the first call, keyed by each default column's ColumnKey.
        /// Later calls look the key up in that same dictionary.
        /// </summary>
        public static QCStatisticsTableColumn GetByKey(string key)
        {
            if (allColumns == null)
            {
                allColumns = new MDictionary<string, QCStatisticsTableColumn>();

                foreach (QCStatisticsTableColumn col in QcStatisticsDisplayData.DefaultColumns)
                {
                    allColumns.Add(col.ColumnKey, col);
                }
            }

            return allColumns.Get(key);
        }

        public string FieldName
        {
            get { return ColumnName; }
        }


        private readonly string name;
        private readonly string label;
        private readonly string attribute;
        private bool visible;
        /// <summary>
        /// -1 marks a width that has not been measured or set yet.
        /// </summary>
        private double maxWidth = -1;
        private double columnWidth = -1;
        private int index = -1;
        private int precision = QcStatisticsDisplayData.DefaultPrecision;
        private string dataType = "System.Double";

        private static MDictionary<string, QCStatisticsTableColumn> allColumns;
    }
}
