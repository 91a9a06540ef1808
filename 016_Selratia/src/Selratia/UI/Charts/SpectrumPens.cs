/*
 * Supplies shared dashed pens for drawing physical-sample spectra, one set for samples over white
 * and one over black. A single instance built at type initialization fills both lists with the
 * same five colour and dash-pattern pens, differing only in alpha, and the getters cycle through
 * them by sample index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selratia.UI.Charts
{
    public sealed class SpectrumPens
    {
        private readonly List<Pen> whiteSpectrumPens = new List<Pen>();
        private readonly List<Pen> blackSpectrumPens = new List<Pen>();
        /// <summary>
        /// Fallback for an empty list; the constructor always fills both lists.
        /// </summary>
        private readonly Pen defaultPen = new Pen(Color.SeaGreen, 1) { DashStyle = DashStyle.Solid };
        private const int LineWidth = 1;

        #region Singleton-Pattern

        private SpectrumPens()
        {
            // Alpha 255 makes the over-white pens opaque; 150 makes the over-black pens partly
            // transparent.
            FillUpLists(whiteSpectrumPens, 255);
            FillUpLists(blackSpectrumPens, 150);
        }

        public static SpectrumPens Instance { get { return SpectrumPensInstance; } }
        private static readonly SpectrumPens SpectrumPensInstance = new SpectrumPens();
        #endregion

        /// <summary>
        /// Returned pens are shared across all callers, so disposing or changing one affects every
        /// later caller.
        /// </summary>
        public Pen GetPhysicalSampleOverWhitePen(int index)
        {
            if (whiteSpectrumPens.Count == 0)
                return defaultPen;
            // The index wraps: with five pens, index 7 gives 7 % 5 = 2, the third pen. A negative
            // index yields a negative remainder and the list access throws.
            return whiteSpectrumPens[index % whiteSpectrumPens.Count];
        }

        public Pen GetPhysicalSampleOverBlackPen(int index)
        {
            if (blackSpectrumPens.Count == 0)
                return defaultPen;
            return blackSpectrumPens[index % blackSpectrumPens.Count];
        }

        private static void FillUpLists(List<Pen> listToFill, int alphaValue)
        {
            Pen newPenMoss = new Pen(Color.FromArgb(alphaValue, Color.Green), LineWidth);
            newPenMoss.DashStyle = DashStyle.Custom;
            newPenMoss.DashPattern = new[] { 5.0F, 3.0F, 1.0F, 3.0F };
            listToFill.Add(newPenMoss);
            Pen newPenGreen = new Pen(Color.FromArgb(alphaValue, Color.Red), LineWidth);
            newPenGreen.DashStyle = DashStyle.Custom;
            newPenGreen.DashPattern = new[] { 5.0F, 3.0F, 5.0F, 3.0F, 1.0F, 3.0F };
            listToFill.Add(newPenGreen);
            Pen newPenVilot = new Pen(Color.FromArgb(alphaValue, Color.Violet), LineWidth);
            newPenVilot.DashStyle = DashStyle.Custom;
            newPenVilot.DashPattern = new[] { 5.0F, 3.0F };
            listToFill.Add(newPenVilot);
            Pen newPenBlue = new Pen(Color.FromArgb(alphaValue, Color.Blue), LineWidth);
            newPenBlue.DashStyle = DashStyle.Custom;
            newPenBlue.DashPattern = new[] { 1.0F, 3.0F };
            listToFill.Add(newPenBlue);
            Pen newPenOrange = new Pen(Color.FromArgb(alphaValue, Color.Orange), LineWidth);
            newPenOrange.DashStyle = DashStyle.Custom;
            newPenOrange.DashPattern = new[] { 1.0F, 3.0F, 1.0F, 3.0F, 1.0F, 3.0F, 5.0F, 3.0F };
            listToFill.Add(newPenOrange);
        }
    }
}
