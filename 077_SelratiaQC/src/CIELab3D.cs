/*
 * Wraps a 3D CIELab viewer control with a collapsible settings panel, forwarding points, lines,
 * tolerance ellipsoids and selections to the viewer's EngineOld. The view works in two modes
 * chosen by the Absolute and Delta check boxes: delta fits a cube around the sample center and the
 * last tolerance ellipsoid, while absolute uses the wide L, a, b ranges or a fixed segment. Each
 * settings check box handler pushes its flag into the viewer's Settings, refreshes, and writes the
 * panel state back into a named UserSettings config that keeps separate D- and A-prefixed value
 * sets per mode. The inSaveMode flag stops those write-backs while the panel is being filled from
 * the config. When the inner viewer loads, the stored mode is restored first and that mode's
 * values are loaded after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Mosaic.CIELab3D;
using Selratia.Print;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using C5.Windows.Utils;
using CIELab3D.ConvexHull;
using DevExpress.XtraEditors;
using DELTA_TYPE = Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE;
using Math=System.Math;

namespace Selratia.QC
{
    public partial class CIELab3D : DetachableUserControl, IRepaintable, ISupportInitialize
    {
        /// <summary>
        /// Panel height as laid out by the designer; UpdateView switches between this and zero to
        /// expand or collapse the panel.
        /// </summary>
        private readonly int minHeightSettingsPanel;
        /// <summary>
        /// Default center for the delta view; a and b start at 0. SetCenter changes it, but nothing
        /// redraws until UpdateAbsolutDeltaView runs again.
        /// </summary>
        private float centerL = 60, centerA, centerB;
        /// <summary>
        /// Bounds of the most recently added tolerance ellipsoid, filled by AddToleranceEllipsoid;
        /// they stay 0 until one is added.
        /// </summary>
        private float ellipsoidMaxL, ellipsoidMinL;
        private float ellipsoidMaxA, ellipsoidMinA;
        private float ellipsoidMaxB, ellipsoidMinB;
        /// <summary>
        /// Absolute-mode ranges; SetMaxAbsoluteValues only ever widens them past its fixed limits.
        /// </summary>
        private float minL, maxL = 150;
        private float minA = -100, maxA = 150;             //ranges for probes (absolute mode)
        private float minB = -100, maxB = 150;             //maxima for probes (absolute mode)
        /// <summary>
        /// Smallest half-range the delta view may use per axis; maxdL also caps MinSphereSize in
        /// absolute mode.
        /// </summary>
        private float maxdL = 3;
        private float maxdA = 3;                           //maximas for samples (delta mode)
        private float maxdB = 3;
        bool isMultiangle;
        private float minimumSampleDistance = 100;
        private const string settingsName = "myQCCieLab3D";
        /// <summary>
        /// Base sphere size from the last view computation; a track bar value v gives a sphere size
        /// of MinSphereSize * (v + 1).
        /// </summary>
        private float MinSphereSize;
        /// <summary>
        /// True while UpdateDisplayFromFileSettings sets the check boxes, so the handlers they fire
        /// do not write half-loaded state back into the config.
        /// </summary>
        private bool inSaveMode;

        #region ------------------------- public ---------------------------

        public CIELab3D()
        {
            InitializeComponent();
            // Read after InitializeComponent and before UpdateView, which can set the panel height
            // to 0 when the expand box is unchecked.
            minHeightSettingsPanel = panelControlViewSettings.Height;
            checkEditExpand.SetImagesFromSkin();
            UpdateView();
        }

        /// <summary>
        /// Multiangle data clears delta mode and disables the mode boxes and the L stretch, so the
        /// user cannot switch back to delta.
        /// </summary>
        public void SetIsMultiangle(bool isMultiangle)
        {
            this.isMultiangle = isMultiangle;
            if (isMultiangle)
            {
                checkEditDelta.Checked = false;
            }
            checkEditDelta.Enabled = !isMultiangle;
            checkEditAbsolute.Enabled = !isMultiangle;
            checkStretchLAxis.Enabled = !isMultiangle;
        }

        public void SetCenter(float L, float a, float b)
        {
            centerL = L;
            centerA = a;
            centerB = b;
        }
        
        public void SetMinDistance(float minDist)
        {
            this.minimumSampleDistance = minDist;
        }

        public void SetMaxDeltaValues(float maxdL, float maxdA, float maxdB)
        {
            this.maxdL = maxdL;
            this.maxdA = maxdA;
            this.maxdB = maxdB;
        }
        
        /// <summary>
        /// Clamps the ranges so they always cover at least L -60..120 and a, b -200..200. For
        /// example, a maxA of 80 stays 200, while 250 is kept as 250. The view is then recomputed.
        /// </summary>
        public void SetMaxAbsoluteValues(float minL, float minA, float minB, float maxL, float maxA, float maxB)
        {
            this.minL = Math.Min(minL, -60);
            this.minA = Math.Min(minA, -200);
            this.minB = Math.Min(minB, -200);
            this.maxL = Math.Max(maxL, 120);
            this.maxA = Math.Max(maxA, 200);
            this.maxB = Math.Max(maxB, 200);
            UpdateAbsolutDeltaView();
        }

        public void SetSelection(VertexV3F point)
        {
            CIELab3DControl1.EngineOld.SetSelection(point);
        }

        /// <summary>
        /// Unlike the vertex overload, this one refreshes the whole control after selecting.
        /// </summary>
        public void SetSelection(string key)
        {
            CIELab3DControl1.EngineOld.SetSelection(key);
            Refresh();
        }


        public void ClearSelection()
        {
        }

        public void AddSelectionListener(SelectionChangedOld listener)
        {
            CIELab3DControl1.EngineOld.AddSelectionListener(listener);
        }

        /// <summary>
        /// Recolors both the points and the line stored under the key, since AddPoints registers
        /// both.
        /// </summary>
        public void SetColor(string key, Color color)
        {
            CIELab3DControl1.EngineOld.SetPointsColor(key, color);
            CIELab3DControl1.EngineOld.SetLineColor(key, color);
            UpdateView();
        }

        /// <summary>
        /// Also draws a line through the same vertices under the same key.
        /// </summary>
        public void AddPoints(string key, List<VertexV3F> vertices, Color color)
        {
            CIELab3DControl1.EngineOld.AddPoints(key, vertices, color);
            AddLine(key, vertices, color);
        }

        public void AddLine(string key, List<VertexV3F> vertices, Color color)
        {
            CIELab3DControl1.EngineOld.AddLine(key, vertices, color);
        }

        /// <summary>
        /// The engine returns six bounds: L, a, b maxima, then L, a, b minima. Each call overwrites
        /// the stored bounds, so only the last ellipsoid shapes the delta view, and only after
        /// UpdateAbsolutDeltaView runs.
        /// </summary>
        public void AddToleranceEllipsoid(string key, DELTA_TYPE deltaType, double[] k, VertexV3F coord, double tolerance, Color color)
        {
            float[] areaRange = CIELab3DControl1.EngineOld.AddToleranceEllipsoid(key, deltaType, k, coord, tolerance, color);
            ellipsoidMaxL = areaRange[0];
            ellipsoidMaxA = areaRange[1];
            ellipsoidMaxB = areaRange[2];
            ellipsoidMinL = areaRange[3];
            ellipsoidMinA = areaRange[4];
            ellipsoidMinB = areaRange[5];
        }

        /// <summary>
        /// Center and ellipsoid bounds are kept, so the view extent is unchanged after clearing.
        /// </summary>
        public void ClearAll()
        {
            CIELab3DControl1.EngineOld.DeleteAllPoints();
            CIELab3DControl1.EngineOld.DeleteAllLines();
            CIELab3DControl1.EngineOld.DeleteAllGamuts();
        }
        #endregion


        #region ----------------------- private ----------------------------

        //Show or hide the settings panel according to Expand-Button-Checkbox
        private void UpdateView()
        {
            // The expand box is then placed just above the panel. For example, with Height 400, a
            // 120-high panel and a 20-high box, its top is 260 when expanded and 380 when
            // collapsed.
            panelControlViewSettings.Height = checkEditExpand.Checked ? minHeightSettingsPanel : 0;
            int controlsHeight = Height - panelControlViewSettings.Height - checkEditExpand.Height;
            checkEditExpand.Location = new Point(checkEditExpand.Location.X, controlsHeight);
            CIELab3DControl1.Refresh();
        }

        public void Repaint(Graphics graphics, Rectangle bounds)
        {
        }

        public void BeginInit()
        {
            
        }

        public void EndInit()
        {
            
        }

        #endregion

        /// <summary>
        /// The pattern shared by every settings handler: apply the setting to the viewer, refresh,
        /// then save the panel state for the current mode.
        /// </summary>
        private void checkEditUseSpheres_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.UseSpheres = checkEditUseSpheres.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        #region ------------------------- view settings --------------------------
        private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Recomputes the grid, the sphere size and the visible segment for the current mode. It
        /// must run again after center, range, ellipsoid or mode changes.
        /// </summary>
        private void UpdateAbsolutDeltaView()
        {
            if (checkEditDelta.Checked)
            {
                CIELab3DControl1.Settings.ShowSelectionPointer = false;

                //here we need some computations that fit our data
                float RangeUpL = Math.Max(Math.Abs(centerL - ellipsoidMaxL), Math.Abs(centerL - ellipsoidMinL));
                // For each axis, the larger distance from the center to either ellipsoid bound.
                float RangeUpA = Math.Max(Math.Abs(centerA - ellipsoidMaxA), Math.Abs(centerA - ellipsoidMinA));
                float RangeUpB = Math.Max(Math.Abs(centerB - ellipsoidMaxB), Math.Abs(centerB - ellipsoidMinB));

                //our new goal: make square sample area
                float ranges = Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(maxdL, maxdA), maxdB), RangeUpL), RangeUpA), RangeUpB) * 2.2f;
                // ranges is 2.2 times the largest of the maxd values and the ellipsoid
                // half-ranges, so maxd 3 with an ellipsoid ±2 gives 6.6. A result of 0 or less
                // checks the Absolute box, which clears Delta in the shared radio group, so the
                // repeated call takes the absolute branch.
                if (ranges <= 0)
                {
                    checkEditAbsolute.Checked = true;
                    UpdateAbsolutDeltaView();
                    return;
                }
                //now square cube diagonal
                ranges = (float)Math.Sqrt(Math.Pow(ranges, 2) + Math.Pow(ranges, 2)); //this is our new square cube radius / diagonal-line

                // After the √2 diagonal step, 6.6 becomes about 9.33, which gives a grid tick of
                // 0.933 and a base sphere size of 0.0933. A track bar value of 2 then draws
                // spheres of about 0.28.
                float numericMaxRange = ranges / 10;
                MinSphereSize = ranges / 100;
                //use the represented value of the settings panel for the current sphere size
                CIELab3DControl1.Settings.SphereSize = MinSphereSize * (trackBarControl1.Value + 1);
                CIELab3DControl1.EngineOld.SetGridTick(numericMaxRange, numericMaxRange, numericMaxRange, numericMaxRange, 10f);

                // A cube with edge length ranges, centered on the sample center.
                CIELab3DControl1.EngineOld.SetViewSegment(ranges, ranges, ranges, centerL, centerA, centerB);
            }
            else
            {
                // Only the maxima are used. With all maxima at 200 this gives 220, a grid tick of
                // 22, and MinSphereSize = min(2.2, maxdL / 30), which is 0.1 for maxdL 3.
                float ranges = Math.Max(Math.Max(maxL, maxA), maxB) * 1.1f;
                float numericMaxRange = ranges / 10;
                MinSphereSize = Math.Min(ranges / 100f, maxdL / 30);
                //use the represented value of the settings panel for the current sphere size
                CIELab3DControl1.Settings.SphereSize = MinSphereSize * (trackBarControl1.Value + 1);
                CIELab3DControl1.EngineOld.SetGridTick(numericMaxRange, numericMaxRange, numericMaxRange, numericMaxRange, 10f);

                if (isMultiangle)
                {
                    CIELab3DControl1.Settings.ShowSelectionPointer = false;

                    ranges = (float)Math.Sqrt(Math.Pow(ranges, 2) + Math.Pow(ranges, 2)); //this is our new square cube radius / diagonal-line

                    // Centered on the midpoint of each absolute range; for example L from -60 to
                    // 120 gives 30.
                    CIELab3DControl1.EngineOld.SetViewSegment(ranges, ranges, ranges, (minL + maxL) / 2, (minA + maxA) / 2, (minB + maxB) / 2);
                }
                else
                {
                    CIELab3DControl1.Settings.ShowSelectionPointer = true;

                    // A fixed segment of 120 by 300 by 300 around L 60, a 0, b 0, independent of
                    // the stored ranges.
                    CIELab3DControl1.EngineOld.SetViewSegment(120, 300, 300, 60, 0, 0);
                }
            }
        }

        #endregion

        #region ---------------------- UserSettings ------------------------

        /// <summary>
        /// Fills the boxes from the value set that matches the current mode. Their handlers apply
        /// each value to the viewer, but saving is suppressed by inSaveMode.
        /// </summary>
        private void UpdateDisplayFromFileSettings()
        {
            inSaveMode = true;
            UserSettings.CIELabChart3DConfig c = UserSettings.Instance.GetCIELabChart3DConfig(settingsName);

            if (checkEditDelta.Checked)
            {
                checkEditUseSpheres.Checked = c.DUseSpheres;
                checkEditUseLCH.Checked = c.DUseLCH;
                checkEditShowAB.Checked = c.DShowAb;
                checkEditShowLA.Checked = c.DShowLa;
                checkEditShowLB.Checked = c.DShowLb;
                checkEditShowCylinder.Checked = c.DShowCylinder;
                checkEditShowCH.Checked = c.DShowChPlane;
                checkEditShowAxis.Checked = c.DShowAxis;
                checkEditShowMesh.Checked = c.DShowMesh;
                checkEditShowWireframe.Checked = c.DShowWireframe;
            }
            else
            {
                checkEditUseSpheres.Checked = c.AUseSpheres;
                checkEditUseLCH.Checked = c.AUseLCH;
                checkEditShowAB.Checked = c.AShowAb;
                checkEditShowLA.Checked = c.AShowLa;
                checkEditShowLB.Checked = c.AShowLb;
                checkEditShowCylinder.Checked = c.AShowCylinder;
                checkEditShowCH.Checked = c.AShowChPlane;
                checkEditShowAxis.Checked = c.AShowAxis;
                checkEditShowMesh.Checked = c.AShowMesh;
                checkEditShowWireframe.Checked = c.AShowWireframe;
            }
            // The config stores the 1-based size (see UpdateFileSettingsFromDisplay), so 1 is
            // subtracted to get the track bar value.
            trackBarControl1.Value = c.SphereSize - 1;
            checkEditLightMoves.Checked = c.CameraLight;
            
            if (isMultiangle)
            {
                // Multiangle data never restores the stored L stretch.
                checkStretchLAxis.Checked = false;
            }
            else
            {
                checkStretchLAxis.Checked = c.StretchLAxis;
            }
            inSaveMode = false;

            // Runs after inSaveMode is cleared, so the scale matches the restored stretch and
            // mode.
            CareAboutStretchLAxis();
        }

        /// <summary>
        /// Absolute mode with stretch checked scales L by 2.5, and delta mode resets the scale to
        /// 1. The stretch box is shown only in absolute mode.
        /// </summary>
        private void CareAboutStretchLAxis()
        {
            if (checkEditAbsolute.Checked)
            {
                if (checkStretchLAxis.Checked)
                {
                    CIELab3DControl1.EngineOld.SetScale(2.5f, 1, 1);
                }
            }
            else
            {
                CIELab3DControl1.EngineOld.SetScale(1, 1, 1);
            }
            checkStretchLAxis.Visible = checkEditAbsolute.Checked;
        }

        /// <summary>
        /// Copies the panel state into the config object for the current mode. Sphere size, L
        /// stretch and camera light are shared by both modes.
        /// </summary>
        private void UpdateFileSettingsFromDisplay()
        {
            if (inSaveMode)
            {
                return;
            }
            UserSettings.CIELabChart3DConfig c = UserSettings.Instance.GetCIELabChart3DConfig(settingsName);
            // Recorded so that CIELab3DControl1_Load can restore the mode next time.
            c.IsDeltaMode = checkEditDelta.Checked;
            if (checkEditDelta.Checked)
            {
                c.DUseSpheres = checkEditUseSpheres.Checked;
                c.DUseLCH = checkEditUseLCH.Checked;
                c.DShowAb = checkEditShowAB.Checked;
                c.DShowLa = checkEditShowLA.Checked;
                c.DShowLb = checkEditShowLB.Checked;
                c.DShowCylinder = checkEditShowCylinder.Checked;
                c.DShowChPlane = checkEditShowCH.Checked;
                c.DShowAxis = checkEditShowAxis.Checked;
                c.DShowMesh = checkEditShowMesh.Checked;
                c.DShowWireframe = checkEditShowWireframe.Checked;
            }
            else
            {
                c.AUseSpheres = checkEditUseSpheres.Checked;
                c.AUseLCH = checkEditUseLCH.Checked;
                c.AShowAb = checkEditShowAB.Checked;
                c.AShowLa = checkEditShowLA.Checked;
                c.AShowLb = checkEditShowLB.Checked;
                c.AShowCylinder = checkEditShowCylinder.Checked;
                c.AShowChPlane = checkEditShowCH.Checked;
                c.AShowAxis = checkEditShowAxis.Checked;
                c.AShowMesh = checkEditShowMesh.Checked;
                c.AShowWireframe = checkEditShowWireframe.Checked;
            }
            // Stored 1-based, so track bar value 0 is saved as 1.
            c.SphereSize = trackBarControl1.Value + 1;
            c.StretchLAxis = checkStretchLAxis.Checked;
            c.CameraLight = checkEditLightMoves.Checked;
        }
        #endregion
        
        /// <summary>
        /// Computes a view with the current values first, then restores the stored mode. Setting
        /// the Absolute box can fire its handler before the final load of that mode's values.
        /// </summary>
        private void CIELab3DControl1_Load(object sender, EventArgs e)
        {
            UpdateAbsolutDeltaView();
            UserSettings.CIELabChart3DConfig c = UserSettings.Instance.GetCIELabChart3DConfig(settingsName);
            checkEditAbsolute.Checked = !c.IsDeltaMode;
            checkEditDelta.Checked = c.IsDeltaMode;
            UpdateDisplayFromFileSettings();
        }

        /// <summary>
        /// Loads the new mode's stored values before recomputing the view, so the panel shows that
        /// mode's set. Scale is then applied, and the save afterwards records the mode change.
        /// </summary>
        private void checkEditAbsolute_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDisplayFromFileSettings();
            UpdateAbsolutDeltaView();
            CareAboutStretchLAxis();
            UpdateFileSettingsFromDisplay();
            CIELab3DControl1.Refresh();
        }

        private void checkEditUseLCH_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.UseLCh = checkEditUseLCH.Checked;
            // The LCh sub-panel with the cylinder and CH plane boxes is shown only while LCh is in
            // use.
            panelControlLch.Visible = checkEditUseLCH.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowAB_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneAb = checkEditShowAB.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowLA_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneLa = checkEditShowLA.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowLB_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneLb = checkEditShowLB.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowCH_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneCh = checkEditShowCH.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowCylinder_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneCylinder = checkEditShowCylinder.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowMesh_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowMesh = checkEditShowMesh.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowWireframe_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowWireframe = checkEditShowWireframe.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowAxis_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowAxis = checkEditShowAxis.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void trackBarControl1_EditValueChanged(object sender, EventArgs e)
        {
            // Uses the MinSphereSize from the last view computation, so the same track bar value
            // gives different sizes in each mode.
            CIELab3DControl1.Settings.SphereSize = MinSphereSize * (trackBarControl1.Value + 1);
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkStretchLight_CheckedChanged(object sender, EventArgs e)
        {
            if (checkStretchLAxis.Checked)
            {
                // Stretches only the first (L) axis by 2.5.
                CIELab3DControl1.EngineOld.SetScale(2.5f, 1, 1);
            }
            else
            {
                CIELab3DControl1.EngineOld.SetScale(1, 1, 1);
            }
            UpdateFileSettingsFromDisplay();
            CIELab3DControl1.Refresh();
        }

        private void checkEditLightMoves_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.LightMovesWithObserver = checkEditLightMoves.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }
        /// <summary>
        /// Disposes the designer components container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
