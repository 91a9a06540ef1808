/*
 * Paints a preview swatch of a measured shade on a white background, a black background, or a
 * white/black split. On each paint, the handler reads the geometry of the over-white spectrum to
 * learn how many angles it has. It then branches on MeasureType: it fills the background or
 * backgrounds and calls SetColor to fill an inset rectangle with the spectrum's RGB colour, using
 * one horizontal band per angle. Where a spectrum is missing or empty, it draws a frame with a
 * diagonal cross as a placeholder, if ShowCross allows. Callers set the spectra and flags through
 * the properties. The geometry and angle count are cached between paints.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Spectrometer.Legacy.UI;

public class ShadePreviewControl : DevExpress.XtraEditors.XtraUserControl
{
    /// <summary>
    /// Set only by SetSpectrumControls. nAngles stays 0 until a spectrum with rows arrives, and
    /// SetColor treats any value up to 1 as a single swatch.
    /// </summary>
    private string strGeometry;
    private int nAngles;
    private Color whiteBackground = Color.White;
    private Color blackBackground = Color.Black;
    private bool showCross = true;
    /// <summary>
    /// Margins inset the swatch on both sides. With the default 12 and a control 200 wide, the
    /// swatch is 200 - 12 - 12 = 176 wide.
    /// </summary>
    private int leftMargin = 12;
    private int topMargin = 12;
    private MEASURE_TYPE measureType;
    /// <summary>
    /// Read only in WHITE_BLACK mode. There it decides whether a missing black spectrum shows a
    /// placeholder cross or just plain black.
    /// </summary>
    private bool measureOverBlack = false;
    /// <summary>
    /// Each paint passes this spectrum to SetSpectrumControls, so the band count always follows the
    /// over-white spectrum, even in BLACK mode.
    /// </summary>
    private SpectrumBO spOverWhite;
    private SpectrumBO spOverBlack;

    private System.ComponentModel.IContainer components = null;

    public ShadePreviewControl()
    {
        this.InitializeComponent();
        //Init the preview control
        this.Paint += new PaintEventHandler(this.ShadePreviewControl_Paint);
    }

    [DefaultValue(default(MEASURE_TYPE))]
    [Category("ShadePreviewControl")]
    public MEASURE_TYPE MeasureType
    {
        [DebuggerStepThrough]
        get => this.measureType;
        [DebuggerStepThrough]
        set => this.measureType = value;
    }

    [DefaultValue(false)]
    [Category("ShadePreviewControl")]
    public bool MeasureOverBlack
    {
        [DebuggerStepThrough]
        get => this.measureOverBlack;
        [DebuggerStepThrough]
        set => this.measureOverBlack = value;
    }

    [DefaultValue((string)null)]
    [Category("ShadePreviewControl")]
    [Browsable(false)]
    public SpectrumBO SpectrumOverWhite
    {
        [DebuggerStepThrough]
        get => this.spOverWhite;
        [DebuggerStepThrough]
        set => this.spOverWhite = value;
    }

    [DefaultValue((string)null)]
    [Category("ShadePreviewControl")]
    [Browsable(false)]
    public SpectrumBO SpectrumOverBlack
    {
        [DebuggerStepThrough]
        get => this.spOverBlack;
        [DebuggerStepThrough]
        set => this.spOverBlack = value;
    }

    [DefaultValue((string)null)]
    [Category("ShadePreviewControl")]
    public Color WhiteBackground
    {
        [DebuggerStepThrough]
        get => whiteBackground;
        [DebuggerStepThrough]
        set => whiteBackground = value;
    }

    [DefaultValue((string)null)]
    [Category("ShadePreviewControl")]
    public Color BlackBackground
    {
        [DebuggerStepThrough]
        get => blackBackground;
        [DebuggerStepThrough]
        set => blackBackground = value;
    }

    [DefaultValue(true)]
    [Category("ShadePreviewControl")]
    public bool ShowCross
    {
        [DebuggerStepThrough]
        get => showCross;
        [DebuggerStepThrough]
        set => showCross = value;
    }

    [DefaultValue(12)]
    [Category("ShadePreviewControl")]
    public int LeftMargin
    {
        [DebuggerStepThrough]
        get => leftMargin;
        [DebuggerStepThrough]
        set => leftMargin = value;
    }

    [DefaultValue(12)]
    [Category("ShadePreviewControl")]
    public int TopMargin
    {
        [DebuggerStepThrough]
        get => topMargin;
        [DebuggerStepThrough]
        set => topMargin = value;
    }

    /// <summary>
    /// Reads the geometry from the first spectrum row. A null or empty spectrum leaves the previous
    /// geometry and angle count unchanged, so a stale band count can persist.
    /// </summary>
    public void SetSpectrumControls(SpectrumBO spAverage)
    {
        if (spAverage != null && spAverage.Spectrum.Count > 0)
        {
            this.strGeometry = spAverage.Spectrum[0].SpectrumConditionsRow.Geometry;
            this.nAngles = GeometryType.GetGeometryType(this.strGeometry).NumberOfAngles;
        }
    }

    /// <summary>
    /// wgap and hgap are the swatch's top-left corner, and wr and hr are its size. A null or empty
    /// spectrum draws nothing, leaving the background visible.
    /// </summary>
    private void SetColor(Graphics gr, SpectrumDS spTempColor, int wgap, int hgap, int wr, int hr)
    {
        if (spTempColor != null && spTempColor.Spectrum.Count > 0)
        {
            if (this.nAngles > 1)
            {
                for (int n = 0; n < this.nAngles; n++)
                {
                    // Computing both edges from cumulative products lets the bands tile with no
                    // gaps. For example, hgap 12, hr 100 and 3 angles give edges 12, 45, 78 and
                    // 112, so the band heights are 33, 33 and 34.
                    int h1 = hgap + n * hr / this.nAngles;
                    int h2 = hgap + (n + 1) * hr / this.nAngles;
                    Rectangle rect = new Rectangle(wgap,
                              h1,
                              wr,
                              h2 - h1);
                    // Row n must exist for every angle, so a spectrum with fewer rows than nAngles
                    // throws here. Color.FromArgb throws if a channel falls outside 0 to 255.
                    int ared = (int)spTempColor.Spectrum[n].R;
                    int agreen = (int)spTempColor.Spectrum[n].G;
                    int ablue = (int)spTempColor.Spectrum[n].B;
                    using SolidBrush myBrush = new System.Drawing.SolidBrush(Color.FromArgb(ared, agreen, ablue));
                    gr.FillRectangle(myBrush, rect);
                }
            }
            else
            {
                // With one angle (or none cached), the whole swatch takes row 0's colour.
                int ared = (int)spTempColor.Spectrum[0].R;
                int agreen = (int)spTempColor.Spectrum[0].G;
                int ablue = (int)spTempColor.Spectrum[0].B;
                using SolidBrush myBrush = new System.Drawing.SolidBrush(Color.FromArgb(ared, agreen, ablue));
                gr.FillRectangle(myBrush, wgap, hgap, wr, hr);
            }
        }
    }

    //This method is called when the control needs to be refreshed.
    public void ShadePreviewControl_Paint(Object sender, PaintEventArgs e)
    {
        // Refreshes the angle count before anything is drawn, so SetColor below uses the current
        // over-white geometry.
        this.SetSpectrumControls(this.spOverWhite);

        // For a control 200 by 100 with margins of 12: halfh is 50, th is 76 and tw is 176.
        int halfh = base.Bounds.Height / 2;
        int th = base.Bounds.Height - this.topMargin - this.topMargin;
        int tw = base.Bounds.Width - this.leftMargin - this.leftMargin;
        using Graphics gr = this.CreateGraphics();
        using SolidBrush whiteBrush = new SolidBrush(this.whiteBackground);
        using SolidBrush blackBrush = new SolidBrush(this.blackBackground);
        using Pen pen = new Pen(this.ForeColor);

        //Copy the picture of the sample.
        switch (this.MeasureType)
        {
            // With no over-white data, the control shows plain white, plus a frame and
            // corner-to-corner cross when showCross is set.
            case MEASURE_TYPE.WHITE:
                if (this.SpectrumOverWhite == null
                || this.SpectrumOverWhite.Spectrum.Count == 0)
                {
                    gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, base.Bounds.Height);
                    if (this.showCross)
                    {
                        // The two diagonals run across the inset rectangle of size tw by th.
                        gr.DrawLine(pen, this.leftMargin, this.topMargin, this.leftMargin + tw, this.topMargin + th);
                        gr.DrawLine(pen, this.leftMargin, this.topMargin + th, this.leftMargin + tw, this.topMargin);
                        gr.DrawRectangle(pen, this.leftMargin, this.topMargin, tw, th);
                    }
                }
                else
                {
                    gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, base.Bounds.Height);
                    this.SetColor(gr, this.spOverWhite, leftMargin, topMargin, tw, th);
                }
                break;

            // Mirrors the WHITE case, using the black background and the over-black spectrum.
            case MEASURE_TYPE.BLACK:
                if (this.SpectrumOverBlack == null
                || this.SpectrumOverBlack.Spectrum.Count == 0)
                {
                    gr.FillRectangle(blackBrush, 0, 0, base.Bounds.Width, base.Bounds.Height);
                    if (this.showCross)
                    {
                        gr.DrawLine(pen, this.leftMargin, this.topMargin, this.leftMargin + tw, this.topMargin + th);
                        gr.DrawLine(pen, this.leftMargin, this.topMargin + th, this.leftMargin + tw, this.topMargin);
                        gr.DrawRectangle(pen, this.leftMargin, this.topMargin, tw, th);
                    }
                }
                else
                {
                    gr.FillRectangle(blackBrush, 0, 0, base.Bounds.Width, base.Bounds.Height);
                    this.SetColor(gr, this.spOverBlack, leftMargin, topMargin, tw, th);
                }
                break;

            // The top half is white and the bottom half is black. Only when both spectra are
            // missing or empty is the placeholder cross drawn in the top half.
            case MEASURE_TYPE.WHITE_BLACK:
                if ((this.SpectrumOverWhite == null || this.SpectrumOverWhite.Spectrum.Count == 0)
                && (this.SpectrumOverBlack == null || this.SpectrumOverBlack.Spectrum.Count == 0))
                {
                    gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, halfh);
                    gr.FillRectangle(blackBrush, 0, halfh, base.Bounds.Width, halfh);

                    if (this.showCross)
                    {
                        // The top-half cross spans y from topMargin to th / 2. With th 76 and
                        // topMargin 12, that is y 12 to 38, and the frame height is 38 - 12 = 26.
                        gr.DrawLine(pen, this.leftMargin, this.topMargin, this.leftMargin + tw, th / 2);
                        gr.DrawLine(pen, this.leftMargin, th / 2, this.leftMargin + tw, this.topMargin);
                        gr.DrawRectangle(pen, this.leftMargin, this.topMargin, tw, th / 2 - this.topMargin);
                    }
                }
                else
                {
                    // The branches are tested in order. When over-black is not being measured,
                    // only the white swatch is drawn and the black half stays plain, without a
                    // cross.
                    if (this.SpectrumOverWhite != null
                        && this.measureOverBlack == false)
                    {
                        gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, halfh);
                        this.SetColor(gr, this.spOverWhite, leftMargin, topMargin, tw, th / 2);
                        gr.FillRectangle(blackBrush, 0, halfh, base.Bounds.Width, halfh);
                    }
                    else if (this.SpectrumOverWhite != null
                            && this.SpectrumOverBlack == null
                            && this.measureOverBlack == true)
                    {
                        gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, halfh);
                        this.SetColor(gr, this.spOverWhite, leftMargin, topMargin, tw, th / 2);
                        gr.FillRectangle(blackBrush, 0, halfh, base.Bounds.Width, halfh);
                        if (this.showCross)
                        {
                            // The bottom-half cross runs from halfh + topMargin to halfh + th / 2.
                            // For a height of 100, that is y 62 to 88.
                            gr.DrawLine(pen, this.leftMargin, halfh + this.topMargin, this.leftMargin + tw, halfh + th / 2);
                            gr.DrawLine(pen, this.leftMargin, halfh + th / 2, this.leftMargin + tw, halfh + this.topMargin);
                            gr.DrawRectangle(pen, this.leftMargin, halfh + this.topMargin, tw, th / 2 - this.topMargin);
                        }
                    }
                    else if (this.SpectrumOverWhite != null
                            && this.SpectrumOverBlack.Spectrum.Count == 0)
                    {
                        gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, halfh);
                        this.SetColor(gr, this.spOverWhite, leftMargin, topMargin, tw, th / 2);
                        gr.FillRectangle(blackBrush, 0, halfh, base.Bounds.Width, halfh);

                        if (this.showCross)
                        {
                            gr.DrawLine(pen, this.leftMargin, halfh + this.topMargin, this.leftMargin + tw, halfh + th / 2);
                            gr.DrawLine(pen, this.leftMargin, halfh + th / 2, this.leftMargin + tw, halfh + this.topMargin);
                            gr.DrawRectangle(pen, this.leftMargin, halfh + this.topMargin, tw, th / 2 - this.topMargin);
                        }
                    }
                    else
                    {
                        gr.FillRectangle(whiteBrush, 0, 0, base.Bounds.Width, halfh);
                        this.SetColor(gr, this.spOverWhite, leftMargin, topMargin, tw, th / 2);
                        gr.FillRectangle(blackBrush, 0, halfh, base.Bounds.Width, halfh);
                        this.SetColor(gr, this.spOverBlack, leftMargin, halfh, tw, th / 2);
                    }
                }
                break;  //case WHITEBLACK
        }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Name = "ShadePreviewControl";
        this.ResumeLayout(false);
    }
    #endregion
}
