/*
 * Computes grid column widths, replacing the DevExpress auto-width pass so that a column's
 * MaxWidth is honoured. CreateList turns each visible column from StartColumn onward into a
 * ColibriAutoWidthObjectInfo and marks pinned or fixed-width columns as fixed. CalcAutoWidth
 * shares out the available width in two passes: first capped columns, then uncapped ones, and the
 * last uncapped column takes what is left. It then recurses into child objects and multi-row rows,
 * using each parent's resulting width. Any object that is not a ColibriAutoWidthObjectInfo, or any
 * column that is not a ColibriGridColumn, causes an exception.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.XtraGrid;

namespace Selratia.Controls.XtraGrid
{
    public class ColibriGridAutoWidthCalculator : GridAutoWidthCalculator
    {
        public ColibriGridAutoWidthCalculator(GridView view)
            : base(view)
        {
        }

        #region Implementation

        /// <summary>
        /// Calculates the auto width.
        /// </summary>
        /// <param name="autoWidthCalculatorArgs">The auto width calculator args.</param>
        protected override void CalcAutoWidth(AutoWidthCalculatorArgs autoWidthCalculatorArgs)
        {
            AutoWidthObjectInfoCollection objects = autoWidthCalculatorArgs.Objects;
            objects.UpdateTotals();
            bool isAllFixed = objects.IsAllFixed;
            int availableWidth = autoWidthCalculatorArgs.MaxVisibleWidth;
            int totalWidth = objects.TotalWidth;
            // Fixed columns keep their own width, so both the space and the proportion base
            // exclude them. With MaxVisibleWidth 500, TotalWidth 400 and TotalFixedWidth 100, this
            // gives 400 to share among columns totalling 300.
            if (!isAllFixed)
            {
                availableWidth -= objects.TotalFixedWidth;
                totalWidth -= objects.TotalFixedWidth;
            }
            // A floor of 1 keeps the proportional shares from working against zero or negative
            // space.
            if (availableWidth < 1)
                availableWidth = 1;
            int remainingWidth = availableWidth;
            // This picks the column that absorbs leftover pixels. The loop walks back from the
            // last non-fixed column until it finds one without a MaxWidth. It stops at index 0
            // even if that column is capped, and in that case no column absorbs the remainder.
            ColibriAutoWidthObjectInfo widthObjectInfo = (isAllFixed ? objects.Last : objects.LastNonFixed) as  ColibriAutoWidthObjectInfo;
            int lastIndex = objects.IndexOf(objects.LastNonFixed);
            while (lastIndex > 0 && widthObjectInfo.MaxWidth > 0)
            {
                widthObjectInfo = objects[--lastIndex] as ColibriAutoWidthObjectInfo;
            }
            // First pass, for capped columns only. With Width 100, 400 available and a base of
            // 300, the share is 133. It is then cut to the remaining width, raised to MinWidth and
            // finally cut to MaxWidth, so MaxWidth wins when MinWidth exceeds it.
            for (int i = 0; i < objects.Count; ++i)
            {
                var obj = objects[i] as ColibriAutoWidthObjectInfo;
                if (obj == null)
                    throw new Exception("Auto width object info is null!");
                if (obj.MaxWidth != 0)
                {
                    if (!autoWidthCalculatorArgs.IsAutoWidth)
                    {
                        obj.VisibleWidth = obj.Width;
                        remainingWidth -= obj.VisibleWidth;
                    }
                    else
                    {
                        int columnWidth = obj.Width * availableWidth / totalWidth;
                        if (columnWidth > remainingWidth)
                            columnWidth = remainingWidth;
                        if (columnWidth < obj.MinWidth)
                            columnWidth = obj.MinWidth;
                        if (columnWidth > obj.MaxWidth)
                            columnWidth = obj.MaxWidth;
                        obj.VisibleWidth = columnWidth;
                        remainingWidth -= columnWidth;
                    }
                }
            }
            // Second pass, for uncapped columns, which share what the capped ones left. Fixed
            // columns keep their width without using remainingWidth, because their space was
            // already removed above.
            for (int i = 0; i < objects.Count; ++i)
            {
                AutoWidthObjectInfo objInfo = objects[i];
                if (objInfo is ColibriAutoWidthObjectInfo && objInfo.MaxWidth == 0)
                {
                    if (!autoWidthCalculatorArgs.IsAutoWidth)
                    {
                        objInfo.VisibleWidth = objInfo.Width;
                        remainingWidth -= objInfo.VisibleWidth;
                        // When auto width is off, only a positive remainder is added to the
                        // absorbing column; overflow is left as it is.
                        if (widthObjectInfo == objInfo && remainingWidth > 0)
                            objInfo.VisibleWidth += remainingWidth;
                    }
                    else if (objInfo.IsFixedWidth && !isAllFixed)
                        objInfo.VisibleWidth = objInfo.Width;
                    else
                    {
                        int columnWidth;
                        if (widthObjectInfo == objInfo)
                        {
                            // The absorbing column also takes the pixels lost to integer division
                            // in the other columns' shares.
                            columnWidth = remainingWidth;
                        }
                        else
                        {
                            columnWidth = objInfo.Width * availableWidth / totalWidth;
                            if (columnWidth > remainingWidth)
                                columnWidth = remainingWidth;
                        }
                        if (columnWidth < objInfo.MinWidth)
                            columnWidth = objInfo.MinWidth;
                        objInfo.VisibleWidth = columnWidth;
                        remainingWidth -= columnWidth;
                    }
                }
                // Child objects are sized within their parent's final width and must also be
                // ColibriAutoWidthObjectInfo, or the first pass throws. Multi-row rows are always
                // auto-sized so they fill the parent.
                if (objInfo.HasChildren)
                    CalcAutoWidth(new AutoWidthCalculatorArgs(objInfo.Children, autoWidthCalculatorArgs.IsAutoWidth, objInfo.VisibleWidth));
                var multiRowInfo = objInfo as MultiRowAutoWidthObjectInfo;
                if (multiRowInfo != null)
                {
                    foreach (AutoWidthObjectRow row in multiRowInfo.Rows)
                    {
                        CalcAutoWidth(new AutoWidthCalculatorArgs(row.Objects, true, objInfo.VisibleWidth));
                    }
                }
            }
        }

        /// <summary>
        /// Creates the list.
        /// </summary>
        /// <param name="e">The EventArg needed for the AutoWidth calculation.</param>
        public override void CreateList(AutoWidthCalculatorArgs e)
        {
            GridAutoWidthCalculatorArgs autoWidthCalculatorArgs = e as GridAutoWidthCalculatorArgs;
            Objects.Clear();
            int count = View.VisibleColumns.Count;
            // The check comes after Objects has been cleared, so a wrong argument type leaves the
            // list empty.
            if (autoWidthCalculatorArgs == null) throw new Exception("Auto width calculator args is null!");
            // A negative StartColumn is treated as 0.
            for (int index = autoWidthCalculatorArgs.StartColumn < 0 ? 0 : autoWidthCalculatorArgs.StartColumn; index < count; ++index)
            {
                var gridColumn = View.VisibleColumns[index] as ColibriGridColumn;
                bool fixedWidth = false;
                if (gridColumn == null)
                    throw new Exception("Grid column is null!");
                // A column counts as fixed if it has the FixedWidth option or is pinned to either
                // side. The boundary pinned columns also reserve FixedLineWidth for the separator
                // line.
                if (gridColumn.OptionsColumn.FixedWidth || gridColumn.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None)
                {
                    fixedWidth = true;
                    if (gridColumn == ViewInfo.FixedLeftColumn || gridColumn == ViewInfo.FixedRightColumn)
                        Objects.TotalFixedWidth += View.FixedLineWidth;
                }
                Objects.Add(new ColibriAutoWidthObjectInfo(gridColumn, GetObjectMinWidth(gridColumn), gridColumn.Width, gridColumn.MaxWidth, gridColumn.VisibleWidth, fixedWidth));
            }
        }

        #endregion

    }

    public class ColibriAutoWidthObjectInfo : AutoWidthObjectInfo
    {
        /// <summary>
        /// Width comes before maxWidth here, but the two are passed to the base in the opposite
        /// order, so callers use this class's order.
        /// </summary>
        public ColibriAutoWidthObjectInfo(object obj, int minWidth, int width, int maxWidth, int visibleWidth, bool fixedWidth)
            : base(obj, minWidth, maxWidth, width, visibleWidth, fixedWidth){}
    }
}
