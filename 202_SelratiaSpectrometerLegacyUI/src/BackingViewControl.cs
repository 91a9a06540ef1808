/*
 * Paints the panel's background to match the measurement step. Setting the sample computes its
 * color preview, and setting a new state recolors the panel. UpdateColor takes the white and black
 * colors from the first sample entry's preview, or uses the two Leneta defaults when there is no
 * sample or no entries. It then applies white for ExpectOverWhite and black for ExpectOverBlack.
 */
using C5.Windows.Utils;
using Selratia.BusinessObject;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using DevExpress.XtraEditors;

namespace Selratia.Spectrometer.Legacy.UI
{
    public class BackingViewControl : PanelControl
    {
        /// <summary>
        /// Fallback colors used while no sample entries exist.
        /// </summary>
        public static readonly Color LenetaWhite = Color.FromArgb(245, 239, 234);
        public static readonly Color LenetaBlack = Color.FromArgb(45, 41, 39);

        private Color whiteColor = LenetaWhite;
        private Color blackColor = LenetaBlack;
        private SampleBO sampleBo;
        private EMeasStateMachine.EMeasState state;

        [DefaultValue(null)]
        [Browsable(false)]
        public SampleBO SampleBo
        {
            [DebuggerStepThrough]
            get => sampleBo;
            set
            {
                sampleBo = value;

                // Only a non-null sample gets its preview computed before UpdateColor reads it. A
                // null sample resets the colors to the defaults.
                if (null != sampleBo)
                    sampleBo.CalculateLabAndColorPreview(true);

                UpdateColor();
            }
        }

        [DefaultValue(EMeasStateMachine.EMeasState.None)]
        [Browsable(false)]
        internal EMeasStateMachine.EMeasState State
        {
            [DebuggerStepThrough]
            get => state;
            set
            {
                // An unchanged state skips the recolor.
                if (state != value)
                {
                    state = value;
                    UpdateColor();
                }
            }
        }

        [Browsable(false)]
        public Color WhiteColor { [DebuggerStepThrough] get => whiteColor; }

        [Browsable(false)]
        public Color BlackColor { [DebuggerStepThrough] get => blackColor; }

        private void UpdateColor()
        {
            if (sampleBo != null && sampleBo.Sample.Count > 0)
            {
                // Entry 0 of the returned array is used as white and entry 1 as black.
                Color[] colors = DevExpressHelperWin.GetColorPreview(sampleBo.Sample[0].ColorPreview);

                whiteColor = colors[0];
                blackColor = colors[1];
            }
            else
            {
                whiteColor = LenetaWhite;
                blackColor = LenetaBlack;
            }

            // Any other state, including None, leaves BackColor as it was, though the cached
            // colors are still refreshed.
            switch (state)
            {
                case EMeasStateMachine.EMeasState.ExpectOverWhite:
                    BackColor = whiteColor;
                    break;
                case EMeasStateMachine.EMeasState.ExpectOverBlack:
                    BackColor = blackColor;
                    break;
            }
        }
    }
}
