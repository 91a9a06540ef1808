/*
 * Shows CIE Lab data on two NPlot surfaces, chartAB and chartL, while a CieLabChartNplot object
 * built over them holds the chart state and does the plotting. Most public properties and methods
 * pass their value straight to that object and then call Refresh so the control repaints. While
 * Shift or Control is held, mouse handlers add drag or rubber-band interactions to the pressed
 * surface. Mouse release, the Home key and a double-click on chartAB remove those interactions
 * again. Repaint, GetImage and SaveImage draw both surfaces into any Graphics. To do that they
 * briefly resize the surfaces to the target bounds, then put back their earlier size and location.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.NPlotPlus;
using Selratia.Print;
using DevExpress.XtraCharts;
using NPlot;
using NPlot.Windows;
using static NPlot.Windows.PlotSurface2D.Interactions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using C5.Windows.Utils;

namespace Selratia.Controls
{
    public partial class CIELabChartStatic : XtraUserControl, IRepaintable, ISupportInitialize
    {
        #region subclass instances
        /// <summary>
        /// Created on the first mouse-down with Shift held and added to the pressed plot.
        /// ClearAllInteractions sets it back to null, so the next Shift press builds a fresh one.
        /// </summary>
        private HorizontalDrag                                  horizontalDrag;
        /// <summary>
        /// Handled the same way as horizontalDrag: created on a Shift mouse-down and reset to null
        /// by ClearAllInteractions.
        /// </summary>
        private VerticalDrag                                    verticalDrag;
        /// <summary>
        /// Created on a mouse-down with Control held and reset to null by ClearAllInteractions.
        /// </summary>
        private RubberBandSelection                             rubberBandSelection;
        /// <summary>
        /// Holds the chart state and the drawing logic; most members of this control read or write
        /// through it.
        /// </summary>
        private CieLabChartNplot                                cieLabChartNplot;
        /// <summary>
        /// The last handler assigned through SelectHandler, kept so the getter can return it.
        /// </summary>
        private EventHandler                                    selectHandler;
        #endregion subclass instances


        #region private vars
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private IContainer components; 
        #endregion private vars

        #region Constructors, Settings

        /// <summary>
        /// angleToShow is passed unchanged to CieLabChartNplot; the parameterless constructor
        /// passes -1 instead.
        /// </summary>
        public CIELabChartStatic(int angleToShow)
        {
            InternalConstructor(angleToShow);

        }

        public CIELabChartStatic()
        {
            InternalConstructor(-1);
        }

        private void InternalConstructor(int angleToShow)
        {
            // Called first, ahead of the next line, which hands chartL and chartAB to the chart
            // object that draws on them.
            InitializeComponent();
            this.cieLabChartNplot = new CieLabChartNplot(angleToShow, chartL, chartAB);
            // Every later size change is routed to SetSize, so the plots follow the control's
            // size.
            this.SizeChanged += CIELabChartStatic_SizeChanged;
            this.DoubleClick += CIELabChart_DoubleClick;
            // Set through the property, so the value reaches the chart object and triggers a
            // Refresh; it matches the DefaultValue(6) attribute on PointSize.
            this.PointSize = 6;
        }

        public void UpdateSettings(bool newSwapAxes, AXIS_TYPE newAbsoluteLabels, AXIS_TYPE newDeltaLabels,
            bool newShowAllColors, CIELABCHART_MODE newChartMode)
        {
            // Passes all five display settings in one call and repaints once, instead of
            // repainting once per property setter.
            this.cieLabChartNplot.UpdateSettings(newSwapAxes, newAbsoluteLabels, newDeltaLabels, newShowAllColors, newChartMode);
            Refresh();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackgroundColor
        {
            set
            {
                // Write-only: applies one colour to both plot surfaces, and there is no getter to
                // read it back.
                this.chartAB.BackColor = value;
                this.chartL.BackColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDependentStandard Standard
        {
            set
            {
                cieLabChartNplot.Standard = value;
                Refresh();
            }
        }

        public void SetPhysicalSamples(ISlot newSlot, ILimit newLimit, DELTA_TYPE newDeltaType,
                                 IList<ISample> samplesList, IList<int> indexes,
                                 int selectedIndex)
        {
            // Hands the slot, the limit, the samples, the visible indexes and the selected index
            // to the chart object as they are; this control keeps none of them itself.
            this.cieLabChartNplot.SetPhysicalSamples(newSlot, newLimit, newDeltaType, samplesList, indexes, selectedIndex); 
            Refresh();
        }

        /// <summary>
        /// Shows a whole recipe sequence: its target as the standard, its physical and predicted samples.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.RecipeSequenceImpl RecipeSequence
        {
            set
            {
                // Each of these three lines goes through a public setter, so the chart refreshes
                // three times. A null sequence throws NullReferenceException here, before anything
                // is set.
                Standard = value.TargetSample;
                Physical = value.PhysicalSample;
                Predicted = value.PredictedSample;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Physical
        {
            set
            {
                cieLabChartNplot.Physical = value;
                Refresh();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Predicted
        {
            set
            {
                cieLabChartNplot.Predicted = value;
                Refresh();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Autoupdate
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.Autoupdate;
            }
            set
            {
                cieLabChartNplot.Autoupdate = value;
                Refresh();
            }
        }




        /// <summary>
        /// Like the other designer-visible options in this class, the value lives only in the chart
        /// object: the getter reads it from there, and the setter writes it and repaints.
        /// </summary>
        [DefaultValue(false),
        Category("CIELabChart")]
        public bool ShowLabels
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.ShowLabels;
            }
            set
            {
                cieLabChartNplot.ShowLabels = value;
                Refresh();
            }        
        }

        [DefaultValue(false),
        Category("CIELabChart")]
        public bool ShowSampleEllipses
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.ShowSampleEllipses;
            }
            set
            {
                cieLabChartNplot.ShowSampleEllipses = value;
                Refresh();
            }
        }



        [DefaultValue(false),
        Category("CIELabChart")]
        public bool ShowAbsolute
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            { 
                return cieLabChartNplot.ShowAbsolute; 
            }
            set
            {                
                cieLabChartNplot.ShowAbsolute = value;
                Refresh();
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler SelectHandler
        {
            get
            {
                return this.selectHandler;
            }
            set
            {
                // Each assignment subscribes the value to the SelectHandler of both plots,
                // skipping any plot that is null. A handler subscribed by an earlier assignment
                // stays subscribed.
                this.selectHandler = value;
                if (this.chartAB != null)
                {
                    this.chartAB.SelectHandler += this.selectHandler;
                }
                if (this.chartL != null)
                {
                    this.chartL.SelectHandler += this.selectHandler;
                }
            }
        }

        [DefaultValue(CIELABCHART_MODE.DELTA_ONLY), 
        Category("CIELabChart")]
        public CIELABCHART_MODE ChartMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.ChartMode;
            }
            set
            {
                cieLabChartNplot.ChartMode = value;
                Refresh();
            }
        }

        [DefaultValue(true), 
        Category("CIELabChart")]
        public bool HighlightSelected
        {
            get
            {
                return cieLabChartNplot.HighlightSelected;
            }
            set
            {
                cieLabChartNplot.HighlightSelected = value;
                Refresh();
            }
        }

        public void SetResult(IResult result, IResultSequence resultSequence, ILimit newLimit, ISlot newSlot)
        {
            // Inactive samples are shown only when a sequence is given and it is not active; a
            // null sequence gives false. This overload applies no filter.
            var showInactiveSamples = resultSequence != null && !resultSequence.IsActive;
            SetResult(result, resultSequence, newLimit, newSlot, showInactiveSamples, null);
        }


        /// <summary>
        ///     Shows results specified
        /// </summary>
        /// <param name="result"></param>
        /// <param name="selectedResultSeq"></param>
        /// <param name="newLimit"></param>
        /// <param name="newSlot"></param>
        /// <param name="showInactiveSamples"></param>
        public void SetResult(IResult result, IResultSequence selectedResultSeq,
                              ILimit newLimit, ISlot newSlot, 
                              bool showInactiveSamples, ResultSequenceListFilter filter)
        {            

            cieLabChartNplot.SetResult(result,selectedResultSeq,newLimit,newSlot,showInactiveSamples,filter);
            Refresh();
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HashSet<Guid> SelectedSampleOids
        {
            get
            {
                return cieLabChartNplot.SelectedSampleOids;
            }
            set
            {
                // Unlike most setters here, this one does not call Refresh, so the control is not
                // repainted by this assignment.
                cieLabChartNplot.SelectedSampleOids = value;
            }
        }

        public void SetSequence(IResultSequence selSeq, ILimit newLimit)
        {
            cieLabChartNplot.SetSequence(selSeq, newLimit);
            Refresh();            
        }


        [DefaultValue(DELTA_TYPE.E2000)]
        public DELTA_TYPE DeltaType
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.DeltaType;
            }
            set
            {
                cieLabChartNplot.DeltaType = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[] E200_k
        {
            set
            {
                cieLabChartNplot.E200K = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ChartTitle
        {
            set
            {
                cieLabChartNplot.ChartTitle = value;
                Refresh();            
            }
        }

        [Category("CIELabChart"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int EllipseResolution
        {
            set
            { 
                cieLabChartNplot.EllipseResolution = value;
                Refresh();            
            }        
        }

        [DefaultValue(6), 
        Category("CIELabChart")]
        public int PointSize
        {
            get
            {
                return cieLabChartNplot.PointSize;
            }
            set
            {
                cieLabChartNplot.PointSize = value;
                Refresh();
            }
        }
        

        /// <summary>
        /// Luminosity level: valid from 0 to 100
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public double L_Level
        {
            set
            { 
                // The 0 to 100 range is not checked here; the value goes straight to the chart
                // object.
                cieLabChartNplot.LLevel = value; 
                Refresh();
            }        
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]      
        public double E_Limit
        {
            set
            {
                cieLabChartNplot.ELimit = value;
                Refresh();
            }
        }



        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double E_BorderLine
        {

            set
            {
                cieLabChartNplot.EBorderLine = value;
                Refresh();
            }
        }

        #endregion

        public void Clear()
        {
            // Clears the chart object's content and then repaints the now empty control.
            cieLabChartNplot.Clear();            
            Refresh();            
        }

        /// <summary>
        /// Get image with the chart
        /// </summary>
        /// <param name="width">width of the image</param>
        /// <param name="height">height of the image</param>
        public Image GetImage(int width, int height)
        {
            // The caller owns the returned bitmap and should dispose it. The Bitmap constructor
            // throws ArgumentException if width or height is zero or negative.
            var bmp = new Bitmap(width, height);
            using (Graphics grf = Graphics.FromImage(bmp))
            {
                Repaint(grf, width, height);
            }
                        
            return bmp;
        }

        /// <summary>
        /// Repaints the plot used for the chart in the specified bounds rectangle
        /// </summary>
        /// <param name="g">Graphics object to be used for painting</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        public void Repaint(Graphics g, int width, int height)
        {
            // Draws into a rectangle whose top-left corner is the Graphics origin.
            Repaint(g, new Rectangle(0, 0, width, height));
        }

        /// <summary>
        /// Repaints the plot used for the chart in the specified bounds rectangle
        /// </summary>
        /// <param name="g">Graphics object to be used for painting</param>
        /// <param name="bounds">Rectangle whereto plot is to be drawn</param>
        public void Repaint(Graphics g, Rectangle bounds)
        {
            // Draws nothing while the L plot lacks its bottom axis or the vertical axis chosen by
            // LyAxis2. In that case the method returns before touching the clip or the plot sizes.
            if (chartL.XAxis1 == null || this.LyAxis2 == null)
            {
                return;
            }

            // The caller's clip, the control's back colour and each plot's size and location are
            // saved here, so they can be put back after drawing into other bounds.
            var clipBoundsToRestore = g.ClipBounds;
            g.SetClip(bounds);
            var oldColor = this.BackColor;
            var oldSizeAB = this.chartAB.Size;
            var oldSizeL = this.chartL.Size;

            var oldLocAB = this.chartAB.Location;
            var oldLocL = this.chartL.Location;

            // SetSize takes height before width. It resizes the plots to the target bounds through
            // the chart object and also calls Refresh on the control.
            SetSize(bounds.Height, bounds.Width);

            // The top-axis label and both horizontal-axis tick texts of the L plot are set to
            // white, the same colour the background is cleared to on the next line.
            chartL.XAxis2.LabelColor = Color.White;
            chartL.XAxis2.TickTextColor = Color.White;
            chartL.XAxis1.TickTextColor = Color.White;    

            g.Clear(Color.White);

            // move the plot to the right place:                                      
            chartAB.Draw(g, new Rectangle(bounds.X + this.chartAB.Location.X, bounds.Y + this.chartAB.Location.Y, this.chartAB.Width, this.chartAB.Height));
            // Each plot is placed at its own location, shifted by the origin of bounds. For
            // example, bounds at (10, 20) and a plot at (5, 0) put that plot at (15, 20).
            chartL.Draw(g, new Rectangle(bounds.X + this.chartL.Location.X, bounds.Y + this.chartL.Location.Y, this.chartL.Width, this.chartL.Height));

            // These three colours are set to the control's BackColor saved at the start, not to
            // the values they had before this call.
            chartL.XAxis2.LabelColor = oldColor;
            chartL.XAxis2.TickTextColor = oldColor;
            chartL.XAxis1.TickTextColor = oldColor;
            // send the panel where it was:
            this.chartL.Location = oldLocL;
            // Size and location are written straight onto the plots, without going through
            // SetSize.
            this.chartL.Size = oldSizeL;
            this.chartAB.Location = oldLocAB;
            this.chartAB.Size = oldSizeAB;

            // Puts back the caller's clip, so later drawing on g is not held to the chart's
            // bounds.
            g.SetClip(clipBoundsToRestore);
        }

        public Bitmap GetImage()
        {
            // Uses the control's current Width and Height. A control collapsed to zero size makes
            // the Bitmap constructor throw.
            var bmp = new Bitmap(Width, Height);
            using (Graphics grf = Graphics.FromImage(bmp))
            {
                Repaint(grf, Width, Height);
            }
                        
            return bmp;
        }


        public Image SaveImage()
        {                        
            // The image is square, with each side equal to the two plot widths added together. For
            // example, plots 400 and 150 wide give a 550 by 550 bitmap.
            int width = this.chartAB.Width + this.chartL.Width;
            int height = width;
            var bmp = new Bitmap(width, height);
            using (Graphics grf = Graphics.FromImage(bmp))
            {
                Repaint(grf, width, height);
            }

            var fileDlg = new SaveFileDialog
            {
                DefaultExt = ".jpg",
                AddExtension = true,
                InitialDirectory = @"C:\TEMP",
                FileName = @"spectrum.jpg", 
                Filter = @"Image Files(*.jpg; *.jpeg)|*.jpg; *.jpeg"
            };

            // The bitmap is written to disk only when the user confirms with OK, but it is
            // returned either way.
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                bmp.Save(fileDlg.FileName);
            }
            return bmp;
        }
        
        public void UpdateView()
        {
            // Skipped at design time, so the designer never runs the chart object's view update.
            if (DesignMode) return;
            cieLabChartNplot.UpdateView();
            this.Refresh();
        }

        private LinearAxis LyAxis2
        {
            get
            {
                // Picks YAxis1 when the axes are swapped and YAxis2 otherwise. The cast throws
                // InvalidCastException if the chosen axis is not a LinearAxis.
                return SwapAxes ? (LinearAxis)chartL.YAxis1 : (LinearAxis)chartL.YAxis2;
            }
        }

        private void DrawIndicators()
        {
            cieLabChartNplot.DrawIndicators();
        }

        public void ApplyWidthAndHeight()
        {                     
            // Re-applies the control's current size, passing height first.
            SetSize(this.Height, this.Width);

        }

        public void SetSize(int height, int width)
        {               
            cieLabChartNplot.SetSize(height,width);          
            Refresh();            
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowLegend
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return cieLabChartNplot.ShowLegend;
            }
            // This setter does not call Refresh, unlike the ShowMultiColor setter below.
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                cieLabChartNplot.ShowLegend = value;
            }
        }

        [DefaultValue(false),
        Category("CIELabChart")]
        public bool ShowMultiColor
        {
            get
            {
                // The value is stored in the chart object under the name ShowAllColors.
                return cieLabChartNplot.ShowAllColors;
            }
            set
            {
                cieLabChartNplot.ShowAllColors = value;
                Refresh();
            }
        }

        /// <summary>
        /// Read-only on this control. It reads the flag from the chart object, and LyAxis2 also
        /// uses it to pick the L plot's vertical axis.
        /// </summary>
        public bool SwapAxes
        {
            get
            {
                return cieLabChartNplot.SwapAxes;
            }
        }

        void plotSurface2D1_MouseEnter(object sender, EventArgs e)
        {
            // Select runs for every host. Focus is skipped when the control has no form or sits in
            // a DetachedUserControlForm.
            this.Select();
            //only panels are allowed to focus here
            Form parentForm = this.FindForm();
            if (parentForm != null && parentForm.GetType() != typeof(Selratia.Controls.UI.DetachedUserControlForm))
            {
                this.Focus();
            }
        }

        void plotSurface2D1_MouseUp(object sender, EventArgs e)
        {
            // Interactions are removed first on every release, so a drag or rubber band lasts only
            // while the button is down. The modifier checks then decide what is redrawn.
            ClearAllInteractions();
            if (sender is NPlot.Windows.PlotSurface2D)
            {
                // With Shift and Control both held, both branches run, so the indicators are drawn
                // and the control refreshed twice.
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    DrawIndicators();
                    Refresh();
                }
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // The order is fixed: the chart object limits the zoom first, then redraws the
                    // indicators, and then the control refreshes.
                    LimitZoom();
                    DrawIndicators();
                    Refresh();
                }
            }            
        }

        void plotSurface2D1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only NPlot surfaces are handled; any other sender is ignored.
            var ps = sender as NPlot.Windows.PlotSurface2D;
            if (ps != null)
            {
                //allow vertical and horizontal movement of the axis
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // The null checks stop repeated mouse-downs from adding the same kind of
                    // interaction twice before ClearAllInteractions runs.
                    if (horizontalDrag == null)
                    {
                        horizontalDrag = new HorizontalDrag();
                        ps.AddInteraction(horizontalDrag);
                                            
                    }
                    if (verticalDrag == null)
                    {
                        verticalDrag = new VerticalDrag();
                        ps.AddInteraction(verticalDrag);
                    }
                    // The press is passed on so the interactions just added receive it.
                    ps.DoMouseDown(e);
                }
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {

                    //allow selection of region to expand zoom
                    if (rubberBandSelection == null)
                    {
                        rubberBandSelection = new RubberBandSelection();
                        ps.AddInteraction(rubberBandSelection);
                    }

                    // If Shift was also held, this is a second call, so the surface receives the
                    // same press twice.
                    ps.DoMouseDown(e);
                }
            }
        }

        void CIELabChart_DoubleClick(object sender, EventArgs e)
        {
            // Shift with a double-click saves a snapshot at the control's current size through
            // PNGSaver and skips the reset below.
            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {                
                PNGSaver.AskForNameAndSave(GetImage());
                return;
            }
            
            //clear and refresh bitmap when double clicked over chart
            if (sender == chartAB)
            {
                // A double-click from chartAB removes all interactions and rebuilds the view.
                ClearAllInteractions();
                UpdateView();
            }
        }

        void ClearAllInteractions()
        {
            // Interactions are removed from chartAB only. Each field is set to null, so the next
            // mouse-down creates new interactions.
            chartAB.RemoveInteraction(horizontalDrag);
            horizontalDrag = null;
            chartAB.RemoveInteraction(verticalDrag);
            verticalDrag = null;
            chartAB.RemoveInteraction(rubberBandSelection);
            rubberBandSelection = null;

        }

        private void LimitZoom()
        {
            cieLabChartNplot.LimitZoom();
        }

        void plotSurface2D1_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is NPlot.Windows.PlotSurface2D)
            {
                // Home resets the view the same way a double-click on chartAB does.
                if (e.KeyCode == Keys.Home)
                {
                    ClearAllInteractions();
                    UpdateView();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILimit Limit
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {                
                return cieLabChartNplot.Limit;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The new limit is stored without calling Refresh.
                cieLabChartNplot.Limit = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IQCData QCData
        {
            set
            {
                // Write-only, and the value is stored without calling Refresh.
                cieLabChartNplot.QcData = value;
            }
        }

        public void BeginInit()
        {
            // Passed straight on; EndInit below also repaints the control once it has passed on
            // the call.
            cieLabChartNplot.BeginInit();
        }

        public void EndInit()
        {
            cieLabChartNplot.EndInit();
            Refresh();
        }

        void chartAB_InteractionOccured(object sender)
        {
            // Indicators follow an interaction only while Shift is held, and no Refresh is called
            // here.
            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                DrawIndicators();
            }            
        }

        void CIELabChartStatic_SizeChanged(object sender, EventArgs e)
        {
            // Height is passed before width, matching the parameter order of SetSize.
            SetSize(this.Height, this.Width);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose, that is, when
            // disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The static chart has no settings panel; hosts of the interactive chart switch it off.
        /// </summary>
        public bool ShowSettings { get; set; }

        /// <summary>
        /// Kept for hosts of the interactive chart; the static chart takes the angles from the sample slot's geometry.
        /// </summary>
        public bool ShowMultiAngle { get; set; }
    }
}
