/*
 * Wraps one or more ResultSequenceLine objects, keyed by their limit's OID, as a single row of the
 * QC result grid and of printed grids. Members that take a plain field name read from the first
 * line. Names of the form "attribute|limitOid" pick the line for that limit. Text and values come
 * from the line, using the row's precision settings. Background colors combine the attribute's
 * limit color, the row status color for "Nr", colors of linked delta attributes and zebra
 * striping. ResultGridDataComparer sorts these rows and TrendChartModel reads them to build chart
 * series.
 */
using System.Runtime.CompilerServices;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Controls;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Collections;
using Selratia.Framework.Windows.Ui;
using Selratia.Print;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;

namespace Selratia.QC.Model
{
    public class ResultGridData : IPrintGridLine, IResultGridData
    {
        /// <summary>
        /// Light blue fill that the single-argument GetBackgroundColor and GetBackground use for
        /// white cells on zebra lines.
        /// </summary>
        private static readonly Color ZebraColor = Color.FromArgb(230, 230, 255);

        /// <summary>
        /// One line per limit, keyed by the limit's OID; the first entry is the default line used
        /// whenever a field name carries no limit OID.
        /// </summary>
        private readonly Dictionary<Guid, ResultSequenceLine> resultSequenceLine;
        /// <summary>
        /// Shared format string passed to the lines; GetPrecision falls back to it when an
        /// attribute has no entry in precisions.
        /// </summary>
        private readonly string precision;
        private readonly IDictionary<string, int> precisions;

        private StandardGridData standardGridData;
        /// <summary>
        /// Angle index passed to the lines' GetText; while it is above zero, NumberOfAngles stays
        /// at 1.
        /// </summary>
        private int multiAngleSequence;

        /// <summary>
        /// Converts the domain color to a System.Drawing color, keeping alpha.
        /// </summary>
        private Color FromSelratiaColor(SelratiaColor c)
        {
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Recipe-result variant: passes a null job and null display data to the full constructor,
        /// which wraps a single line.
        /// </summary>
        public ResultGridData(IRecipeResult recipeResult, IResultSequence resultSequence,
            ILimit limit, string precision, IDictionary<string, int> precisions,
            ResultSequenceStandardLine resultSequenceStandardLine)
            : this(null, recipeResult, resultSequence, limit, precision, precisions, null,
                resultSequenceStandardLine)
        {
        }

        /// <summary>
        /// Job variant: passes a null recipe result to the full constructor.
        /// </summary>
        public ResultGridData(IJob job, IResultSequence resultSequence,
            ILimit limit, string precision, IDictionary<string, int> precisions, IQCDisplayData qcDisplayData,
            ResultSequenceStandardLine resultSequenceStandardLine)
            : this(job, null, resultSequence, limit, precision, precisions, qcDisplayData, resultSequenceStandardLine)
        {
        }

        /// <summary>
        /// Builds one ResultSequenceLine for the single limit and hands it to the list constructor,
        /// which does the keying.
        /// </summary>
        public ResultGridData(
            IJob job, IRecipeResult recipeResult, IResultSequence resultSequence,
            ILimit limit, string precision, IDictionary<string, int> precisions, IQCDisplayData qcDisplayData,
            ResultSequenceStandardLine resultSequenceStandardLine)
            : this(
                new ResultSequenceLine(job, recipeResult, resultSequence, limit, qcDisplayData,
                    resultSequenceStandardLine), precision, precisions)
        {
        }

        /// <summary>
        /// Builds one line per limit, all sharing the same job, result, sequence and standard line.
        /// Two limits with the same OID make Dictionary.Add throw ArgumentException, and an empty
        /// limits sequence leaves the row with no lines.
        /// </summary>
        public ResultGridData(IJob job, IRecipeResult recipeResult, IResultSequence resultSequence,
            IEnumerable<ILimit> limits, string precision, IDictionary<string, int> precisions,
            QcDisplayData qcDisplayData, ResultSequenceStandardLine resultSequenceStandardLine)
        {
            resultSequenceLine = new Dictionary<Guid, ResultSequenceLine>();

            foreach (var limit in limits)
            {
                var rsl = new ResultSequenceLine(job, recipeResult, resultSequence, limit, qcDisplayData,
                    resultSequenceStandardLine);
                resultSequenceLine.Add(rsl.Limit.OID, rsl);
            }

            this.precision = precision;
            this.precisions = precisions;
        }

        /// <summary>
        /// Wraps the single line in a list so the list constructor does the keying.
        /// </summary>
        public ResultGridData(ResultSequenceLine resultSequenceLine, string precision, IDictionary<string, int> precisions)
            : this(new List<ResultSequenceLine> {resultSequenceLine}, precision, precisions)
        {
        }

        public ResultGridData(List<ResultSequenceLine> resultSequenceLines, string precision,
            IDictionary<string, int> precisions)
        {
            // Sized to the list and keyed by limit OID; a duplicate OID throws on Add.
            resultSequenceLine = new Dictionary<Guid, ResultSequenceLine>(resultSequenceLines.Count);

            foreach (var rsl in resultSequenceLines)
            {
                resultSequenceLine.Add(rsl.Limit.OID, rsl);
            }

            this.precision = precision;
            this.precisions = precisions;
        }

        /// <summary>
        /// Virtual so that StandardGridData can report itself instead of the stored value.
        /// </summary>
        public virtual StandardGridData AssociatedStandardGridData
        {
            get => standardGridData;
            set => standardGridData = value;
        }

        /// <summary>
        /// First line in the dictionary, or null when there are no lines; the members below that
        /// dereference it assume at least one line.
        /// </summary>
        public ResultSequenceLine ResultSequenceLine
        {
            get
            {
                if (resultSequenceLine != null && resultSequenceLine.Count > 0)
                {
                    return resultSequenceLine.Values.First();
                }

                return null;
            }
        }

        public IResultSequenceLine IResultSequenceLine
        {
            get => ResultSequenceLine;
        }

        /// <summary>
        /// Returns null instead of throwing when no line has that limit OID.
        /// </summary>
        public ResultSequenceLine GetResultSequenceLine(System.Guid limitOid)
        {
            if (resultSequenceLine.TryGetValue(limitOid, out var result))
            {
                return result;
            }

            return null;
        }

        public string ColorPreview
        {
            get { return ResultSequenceLine.GetColorPreview(); }
        }

        public string ColorPreviewStandard
        {
            get { return ResultSequenceLine.GetColorPreviewStandard(); }
        }

        /// <summary>
        /// Wraps the level as a percentage label, e.g. a level of 50 gives "[50%]".
        /// </summary>
        public string BreakdownLevel
        {
            get { return "[" + ResultSequenceLine.GetBreakdownLevel() + "%]"; }
        }

        /// <summary>
        /// Gives an empty string instead of Guid text when the line returns Guid.Empty.
        /// </summary>
        public string FulltoneSampleOid
        {
            get
            {
                var x = ResultSequenceLine.GetFulltoneSampleOid();

                if (x != Guid.Empty)
                {
                    return x.ToString();
                }

                return "";
            }
        }

        public int MultiAngleSequence
        {
            get => multiAngleSequence;
            set => multiAngleSequence = value;
        }

        /// <summary>
        /// Cell color for the screen grid. A name like "attr|limitOid" is looked up on the line for
        /// that limit, and any other name on the first line; the part after '|' must parse as a
        /// Guid, or the Guid constructor throws FormatException. The color starts as the odd-row
        /// color and is replaced by the attribute's limit color, the row status color for "Nr", or
        /// the color of the limit attribute mapped from a color-coordinate name.
        /// </summary>
        public virtual Color GetBackgroundColor(string fieldName, Color defaultEvenRowColor, Color defaultOddRowColor)
        {
            ILimitAttribute attribute = null;

            if (fieldName.Contains('|'))
            {
                var split = fieldName.Split('|');
                var limitOid = new Guid(split[1]);

                if (resultSequenceLine.TryGetValue(limitOid, out var result))
                {
                    attribute = result.GetAttribute(split[0]);
                }
            }
            else
            {
                attribute = ResultSequenceLine.GetAttribute(fieldName);
            }

            var retVal = defaultOddRowColor;

            if (attribute != null)
            {
                retVal = ((LimitAttribute) attribute).Color;
            }
            else if (fieldName == "Nr")
            {
                retVal = BackgroundColor;
            }
            else if (LimitAttribute.GetLimitAttributeNameForColorCoordinateName(fieldName) != null)
            {
                // Coordinate columns with no limit attribute of their own borrow the color of the
                // limit attribute they map to.
                var attributeForColor =
                    ResultSequenceLine.GetAttribute(
                        LimitAttribute.GetLimitAttributeNameForColorCoordinateName(fieldName));
                if (attributeForColor != null)
                {
                    retVal = ((LimitAttribute) attributeForColor).Color;
                }
            }

            // A cell still white or odd-row colored may take the color of a linked attribute it
            // depends on.
            AssignBackgroundColorFromLinkedAttributeIfNeeded(fieldName, ref retVal,
                color => color == Color.White || color == defaultOddRowColor);

            // Cells left at a default color are striped: zebra lines get defaultEvenRowColor and
            // other lines get defaultOddRowColor, so white never reaches the grid.
            if (retVal == Color.White || retVal == defaultOddRowColor)
            {
                if (!ResultSequenceLine.Zebra)
                {
                    return defaultOddRowColor;
                }

                return defaultEvenRowColor;
            }

            return retVal;
        }

        /// <summary>
        /// Print-side variant: starts from white, always reads the first line, and maps a white
        /// result on zebra lines to ZebraColor. Linked attributes are not consulted here;
        /// GetBackground adds them afterward.
        /// </summary>
        public virtual Color GetBackgroundColor(string fieldName)
        {
            var retVal = Color.White;

            var attribute = ResultSequenceLine.GetAttribute(fieldName);
            if (attribute != null)
            {
                retVal = ((LimitAttribute) attribute).Color;
            }
            else if (fieldName == "Nr")
            {
                retVal = BackgroundColor;
            }
            else if (LimitAttribute.GetLimitAttributeNameForColorCoordinateName(fieldName) != null)
            {
                var attributeForColor =
                    ResultSequenceLine.GetAttribute(
                        LimitAttribute.GetLimitAttributeNameForColorCoordinateName(fieldName));
                if (attributeForColor != null)
                {
                    retVal = ((LimitAttribute) attributeForColor).Color;
                }
            }

            if (retVal == Color.White && ResultSequenceLine.Zebra)
            {
                return ZebraColor;
            }

            return retVal;
        }

        /// <summary>
        /// Status color of the worst line. Starting from UNDEFINED, a line replaces the current
        /// status only when its Code is strictly higher, so ties keep the earlier status and a row
        /// with no lines returns UNDEFINED's opaque color.
        /// </summary>
        public virtual Color BackgroundColor
        {
            get
            {
                IPassed currentPassed = Passed.UNDEFINED;
                foreach (var value in resultSequenceLine)
                {
                    var rslPassed = value.Value.GetPassed();
                    if (rslPassed.Code > currentPassed.Code)
                    {
                        currentPassed = rslPassed;
                    }
                }

                return FromSelratiaColor(currentPassed.ColorOpaque);
            }
        }

        /// <summary>
        /// Fills the whole bounds with the given color, then draws the text in black on top; null
        /// text leaves only the fill.
        /// </summary>
        public static void DrawText(Color color, Font font, string text, Graphics graphics, Rectangle bounds,
            bool active)
        {
            // Draw background with some color.
            var brush = new SolidBrush(color);
            brush.Color = color;
            graphics.FillRectangle(brush, bounds.Left, bounds.Top, bounds.Width, bounds.Height);

            // Draw text.
            brush.Color = Color.Black;
            if (text != null)
            {
                graphics.DrawString(text, font, brush, bounds);
            }
        }

        /// <summary>
        /// Uses the first line's text with the row precision settings, without the multi-angle
        /// index that GetText passes.
        /// </summary>
        public void DrawData(string fieldName, Graphics graphics, Rectangle bounds)
        {
            var active = ResultSequenceLine.GetActive();
            DrawText(GetBackgroundColor(fieldName), Font, ResultSequenceLine.GetText(fieldName, precision, precisions),
                graphics,
                bounds, active);
        }

        /// <summary>
        /// Uses the same "attr|limitOid" routing as GetBackgroundColor; an unknown limit OID yields
        /// an empty string instead of falling back to the first line.
        /// </summary>
        public string GetText(string attribute)
        {
            if (attribute.Contains('|'))
            {
                var split = attribute.Split('|');
                var limitOid = new Guid(split[1]);

                if (resultSequenceLine.TryGetValue(limitOid, out var result))
                {
                    return result.GetText(split[0], precision, precisions, multiAngleSequence);
                }

                return string.Empty;
            }

            return ResultSequenceLine.GetText(attribute, precision, precisions, multiAngleSequence);
        }

        public string GetText(string attribute, int overridePrecision)
        {
            return GetText(attribute, overridePrecision, true);
        }

        /// <summary>
        /// Builds a one-entry precisions map, so only this attribute's digits are overridden, e.g.
        /// ("X", 3) sends {X: 3}. The name goes to the first line unchanged, without '|' routing.
        /// </summary>
        public string GetText(string attribute, int overridePrecision, bool showLimits)
        {
            var precisions = new Dictionary<string, int>();
            precisions.Add(attribute, overridePrecision);
            return ResultSequenceLine.GetText(attribute, precision, precisions, multiAngleSequence, showLimits);
        }

        /// <summary>
        /// NaN means "no number": a blank name, an unknown limit OID, or whatever NaN the line
        /// returns. ResultGridDataComparer falls back to comparing text when it gets NaN.
        /// </summary>
        public double GetAttributeValue(string attribute)
        {
            if (string.IsNullOrWhiteSpace(attribute))
            {
                return double.NaN;
            }

            if (attribute.Contains('|'))
            {
                var split = attribute.Split('|');
                var limitOid = new Guid(split[1]);

                if (resultSequenceLine.TryGetValue(limitOid, out var result))
                {
                    return result.GetAttributeValue(split[0]);
                }

                return double.NaN;
            }

            return ResultSequenceLine.GetAttributeValue(attribute);
        }

        /// <summary>
        /// Uses the column's FieldName, while the precision overloads below use ColumnName.
        /// </summary>
        public string GetText(IPrintGridColumn column)
        {
            return GetText(column.FieldName);
        }

        public string GetText(IPrintGridColumn column, int overridePrecision)
        {
            return GetText(column.ColumnName, overridePrecision);
        }

        /// <summary>
        /// A null column is treated as an empty name.
        /// </summary>
        public string GetText(IPrintGridColumn column, int overridePrecision, bool showLimits)
        {
            return GetText(column?.ColumnName ?? string.Empty, overridePrecision, showLimits);
        }

        public double Height
        {
            get { return -1; }
        }

        /// <summary>
        /// Fixed width of 30 for the color preview column; every other column gets -1.
        /// </summary>
        public double GetWidth(IPrintGridColumn column)
        {
            if (column.ColumnName == "ColorPreview")
            {
                return 30;
            }

            return -1;
        }

        public void Print(IPrintGridColumn column, Graphics gr, Rectangle rect)
        {
        }

        /// <summary>
        /// Printed cell color. For black-and-white columns, pass and borderline colors on "Nr" and
        /// attribute cells turn white, so only other statuses stay shaded. Linked attributes and
        /// zebra striping are applied after that.
        /// </summary>
        public Color GetBackground(IPrintGridColumn column)
        {
            var ret = GetBackgroundColor(column.ColumnName);

            if (column.IsBlackAndWhite())
            {
                if (column.ColumnName == "Nr" || ResultSequenceLine.GetAttribute(column.ColumnName) != null)
                {
                    if (ret == FromSelratiaColor(Passed.PASSED_COLOR)
                        || ret == FromSelratiaColor(Passed.BORDERLINE_COLOR))
                    {
                        return Color.White;
                    }
                }
            }

            // ZebraColor counts as a default color here because GetBackgroundColor may already
            // have returned it.
            AssignBackgroundColorFromLinkedAttributeIfNeeded(column.ColumnName, ref ret, color => color == Color.White || color == ZebraColor);

            if (ret == Color.White && ResultSequenceLine.Zebra)
            {
                return ZebraColor;
            }

            return ret;
        }

        /// <summary>
        /// For a delta-coordinate field, walks the attributes the field depends on, skipping the
        /// field itself. It copies the first non-default limit color it finds, but only while ret
        /// is still default. Fields without a link are left unchanged.
        /// </summary>
        private void AssignBackgroundColorFromLinkedAttributeIfNeeded(string fieldName, ref Color ret, Func<Color, bool> isDefaultBackgroundColor)
        {
            var link = LimitAttributeDeltaCoordLink.TryGetFromAttributeIndexName(fieldName);
            if (link == null)
            {
                return;
            }

            foreach (var attributeName in link.DependsOnAttributeNames)
            {
                if (!attributeName.Equals(fieldName))
                {
                    var limitAttr = ResultSequenceLine.GetAttribute(attributeName);
                    if (limitAttr != null && isDefaultBackgroundColor(ret) && !isDefaultBackgroundColor(((LimitAttribute)limitAttr).Color))
                    {
                        ret = ((LimitAttribute)limitAttr).Color;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Struck-out default font for rows whose result sequence is inactive; rows without a
        /// result sequence use the plain default font.
        /// </summary>
        public Font Font
        {
            get
            {
                if (ResultSequenceLine.ResultSequence != null && !ResultSequenceLine.ResultSequence.IsActive)
                {
                    return FontHelper.GetStrikeoutFont(PrintGridAttributes.defaultFont);
                }

                return PrintGridAttributes.defaultFont;
            }
        }

        /// <summary>
        /// Multi-angle slots need one text line per angle: height = font height × NumberOfAngles +
        /// 2 × MARGIN. For example, a 12-unit font and 3 angles give 36 plus two margins.
        /// </summary>
        public PrintGridAttributes GetAttributes(IPrintGridColumn column)
        {
            var attr = new PrintGridAttributes();
            attr.SetFont(Font);
            attr.SetBackground(GetBackground(column));
            if (ResultSequenceLine.Slot != null && ((ISpectrumConditions)ResultSequenceLine.Slot).GeometryType.IsMultiAngle)
            {
                var heigth = Font.GetHeight() * ((ISpectrumConditions)ResultSequenceLine.Slot).GeometryType.NumberOfAngles;
                attr.SetHeight(heigth + PrintGridAttributes.MARGIN + PrintGridAttributes.MARGIN);
            }

            return attr;
        }

        public IColorCoordinateLegacy ColorCoordinate
        {
            get { return ResultSequenceLine.ColorCoordinates; }
        }

        public IColorDifferenceLegacy ColorDifference
        {
            get { return ResultSequenceLine.ColorDifferences; }
        }

        /// <summary>
        /// 0 when the line has no result sequence; the comparer places rows with 0 at one end.
        /// </summary>
        public int Sequence
        {
            get
            {
                if (ResultSequenceLine.ResultSequence != null)
                {
                    return ResultSequenceLine.ResultSequence.Sequence;
                }

                return 0;
            }
        }

        /// <summary>
        /// True for StandardGridData and its subclasses.
        /// </summary>
        public bool IsStandardGridData
        {
            get { return this is StandardGridData; }
        }

        public ISample PhysicalSample
        {
            get { return ResultSequenceLine.PhysicalSample; }
        }

        public DateTime Date
        {
            get { return ResultSequenceLine.Date; }
        }

        /// <summary>
        /// Largest angle count among the lines, at least 1. Lines count only while
        /// MultiAngleSequence is zero or less and their limit's Angle is zero or less. For example,
        /// lines with 3 and 5 angles give 5, but with MultiAngleSequence 2 the result is 1.
        /// </summary>
        public int NumberOfAngles
        {
            get
            {
                var ret = 1;

                // obtener maximo de angulos
                foreach (var value in resultSequenceLine)
                {
                    if (MultiAngleSequence <= 0 && value.Value.Limit.Angle <= 0)
                    {
                        ret = Math.Max(ret, value.Value.NumberOfAngles);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Builds a new list on each call, with one limit per line.
        /// </summary>
        public IList<ILimit> Limits
        {
            get
            {
                var ret = new List<ILimit>();

                foreach (var value in resultSequenceLine)
                {
                    ret.Add(value.Value.Limit);
                }

                return ret;
            }
        }

        public string Precision => precision;

        public IDictionary<string, int> Precisions => precisions;

        /// <summary>
        /// Returns a fixed-point format, e.g. an entry of 2 gives "f2"; attributes without an entry
        /// use the shared precision string.
        /// </summary>
        public string GetPrecision(string attr)
        {
            if (Precisions.ContainsKey(attr))
            {
                return "f" + Precisions[attr];
            }

            return Precision;
        }
    }
}
