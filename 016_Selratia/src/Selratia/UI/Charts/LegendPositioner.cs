/*
 * Places an NPlot legend at one of twelve positions around or inside the plot area and chooses its
 * item grid. Positions 1–8 attach two per corner with one placement Outside. Positions 9–12 put
 * the legend inside the four corners. Any other number is handled like 1.
 */
using Selratia.Biz.Datasets;
using NPlot;

namespace Selratia.UI.Charts
{
    public class LegendPositioner
    {

        /// <summary>
        /// Expects a position code from 1 to 12. Values outside that range get case 1's placement
        /// and the single-column layout.
        /// </summary>
        public static void SetLegendPosition(Legend legend, int position)
        {
            // Cleared for every position before the switch sets the placement.
            legend.NeverShiftAxes = false;
            switch (position)
            {
                // Shares case 1's body, so 0, negative numbers or 13 all place the legend at top
                // right, Inside horizontally and Outside vertically, offset 20 on X.
                default:
                case 1:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Outside;
                        legend.YOffset = 0;
                        legend.XOffset = 20;

                        break;
                    }
                // Same corner as case 1, but with placements swapped and the 20 moved to YOffset
                // with a negative sign.
                case 2:

                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Outside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = -20;
                        legend.XOffset = 0;

                        break;

                    }
                // Mirrors case 2 at the top-left corner.
                case 3:


                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Outside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = -20;
                        legend.XOffset = 0;

                        break;
                    }
                // Mirrors case 1 at top left; XOffset is -20 where case 1 uses +20.
                case 4:


                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Outside;
                        legend.YOffset = 0;
                        legend.XOffset = -20;

                        break;
                    }
                // Same settings as case 4, attached to the bottom axis instead of the top.
                case 5:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Outside;
                        legend.YOffset = 0;
                        legend.XOffset = -20;

                        break;
                    }

                // Bottom-left counterpart of case 3; YOffset flips to +20.
                case 6:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Outside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = 20;
                        legend.XOffset = 0;

                        break;
                    }
                // Mirrors case 6 at bottom right.
                case 7:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Outside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = 20;
                        legend.XOffset = 0;

                        break;
                    }
                // Identical values to case 1 except that it attaches to the bottom axis.
                case 8:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Outside;
                        legend.YOffset = 0;
                        legend.XOffset = 20;

                        break;
                    }

                // Cases 9–12 use Inside on both edges with ±20 on both offsets; each sign pair
                // matches its corner, e.g. top right here uses Y +20, X -20.
                case 9:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = 20;
                        legend.XOffset = -20;

                        break;
                    }
                // Top-left inside corner: both offsets +20.
                case 10:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = 20;
                        legend.XOffset = 20;

                        break;
                    }

                // Bottom-left inside corner: Y -20, X +20.
                case 11:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Left);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = -20;
                        legend.XOffset = 20;

                        break;
                    }
                // Bottom-right inside corner: both offsets -20.
                case 12:
                    {
                        legend.AttachTo(PlotSurface2D.XAxisPosition.Bottom, PlotSurface2D.YAxisPosition.Right);
                        legend.HorizontalEdgePlacement = Legend.Placement.Inside;
                        legend.VerticalEdgePlacement = Legend.Placement.Inside;
                        legend.YOffset = -20;
                        legend.XOffset = -20;

                        break;

                    }
            }

            // Selects the one-column layout for the four placements that use an Outside vertical
            // edge (1, 4, 5, 8) and for out-of-range codes, which fell back to case 1 above.
            if (
                        position == 1 ||
                        position == 4 ||
                        position == 5 ||
                        position == 8 ||
                        position < 1 ||
                        position > 12

                )
            {
                // One column of up to eight items; for example position 5 or 99 gets this layout.
                legend.NumberItemsVertically = 8;
                legend.NumberItemsHorizontally = 1;
            }
            else
            {
                // Two columns of four rows for positions 2, 3, 6, 7 and the inside corners 9–12.
                legend.NumberItemsVertically = 4;
                legend.NumberItemsHorizontally = 2;
            }
        }
    }
}
