/*
 * Describes one widget placed in a single report: its view model, vertical margin, margin and
 * page-break flags, and a minimum height ratio.
 */
using ObriLin.Core;
using ObriLin.Core.Node;

namespace Selratia.Ui.SingleReports.Models
{
    public class ReportWidget : RamphastosObject
    {
        private RamphastosViewModel viewModel;

        private double marginY;

        public bool NoTopMargin;

        public bool NoBottomMargin;

        public bool AllowBreaksInside;

        /// <summary>
        /// Only ViewModel and MarginY raise change notifications; the public fields do not.
        /// </summary>
        public RamphastosViewModel ViewModel
        {
            get { return viewModel; }
            set { SetValue(ref viewModel, value); }
        }

        public double MarginY
        {
            get { return marginY; }
            set { SetValue(ref marginY, value); }
        }

        public double MinHeightRatio;

        /// <summary>
        /// Treats any ratio further than 1e-7 from zero as set; for example 0.5 gives true, while 0
        /// or 0.00000005 give false.
        /// </summary>
        public bool AutoSize => Math.Abs(MinHeightRatio) > 0.0000001;
    }
}
