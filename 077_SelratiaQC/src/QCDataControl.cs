/*
 * Lays out five editable ResultGrid instances, each on its own tab page of a single tab control
 * placed inside the inherited scrollable area, with the CIE Lab tab selected at start. The grids
 * and tab pages are public fields, so other code fills and reads them directly. The public loading
 * flag is only stored here; nothing in this class reads it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls;
using Selratia.Controls.UI;

namespace Selratia.QC
{
	public class QCDataControl : ScrollableDockControl
	{
        /// <summary>
        /// Plain flag with no side effects; the property below only gets and sets it.
        /// </summary>
        private bool qcFilterSettingsLoading = false;
        
        // Use System.ComponentModel.DesignerSerializationVisibilityAttribute to hide
        // this property from the VS designer
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool QcFilterSettingsLoading
        {
            get { return qcFilterSettingsLoading; }
            set { qcFilterSettingsLoading = value; }
        }

        /// <summary>
        /// Index follows tab order: 0 is on CIE Lab, 1 on Hunter, 2 on Special, 3 on XYZ, 4 on
        /// Others.
        /// </summary>
        public ResultGrid resultGrid0;
        public ResultGrid resultGrid1;
        public ResultGrid resultGrid2;
        public ResultGrid resultGrid3;
        public ResultGrid resultGrid4;
    
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraTab.XtraTabControl xtraTabControlLower;
        public DevExpress.XtraTab.XtraTabPage xtraTabPageCIELab;
        public DevExpress.XtraTab.XtraTabPage xtraTabPageHunter;
        public DevExpress.XtraTab.XtraTabPage xtraTabPageSpecial;
        public DevExpress.XtraTab.XtraTabPage xtraTabPageXYZ;
        public DevExpress.XtraTab.XtraTabPage xtraTabPageOthers;

		public QCDataControl() 
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released on explicit disposal, while the base class
			// runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCDataControl));
            this.xtraTabPageOthers = new DevExpress.XtraTab.XtraTabPage();
            this.resultGrid4 = new ResultGrid();
            this.xtraTabPageXYZ = new DevExpress.XtraTab.XtraTabPage();
            this.resultGrid3 = new ResultGrid();
            this.xtraTabPageSpecial = new DevExpress.XtraTab.XtraTabPage();
            this.resultGrid2 = new ResultGrid();
            this.xtraTabPageHunter = new DevExpress.XtraTab.XtraTabPage();
            this.resultGrid1 = new ResultGrid();
            this.xtraTabPageCIELab = new DevExpress.XtraTab.XtraTabPage();
            this.resultGrid0 = new ResultGrid();
            this.xtraTabControlLower = new DevExpress.XtraTab.XtraTabControl();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            this.xtraTabPageOthers.SuspendLayout();
            this.xtraTabPageXYZ.SuspendLayout();
            this.xtraTabPageSpecial.SuspendLayout();
            this.xtraTabPageHunter.SuspendLayout();
            this.xtraTabPageCIELab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlLower)).BeginInit();
            this.xtraTabControlLower.SuspendLayout();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.xtraTabControlLower);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // xtraTabPageOthers
            // 
            this.xtraTabPageOthers.Controls.Add(this.resultGrid4);
            this.xtraTabPageOthers.Name = "xtraTabPageOthers";
            resources.ApplyResources(this.xtraTabPageOthers, "xtraTabPageOthers");
            // 
            // resultGrid4
            // 
            resources.ApplyResources(this.resultGrid4, "resultGrid4");
            this.resultGrid4.Name = "resultGrid4";
            this.resultGrid4.ReadOnly = false;
            // 
            // xtraTabPageXYZ
            // 
            this.xtraTabPageXYZ.Controls.Add(this.resultGrid3);
            this.xtraTabPageXYZ.Name = "xtraTabPageXYZ";
            resources.ApplyResources(this.xtraTabPageXYZ, "xtraTabPageXYZ");
            // 
            // resultGrid3
            // 
            resources.ApplyResources(this.resultGrid3, "resultGrid3");
            this.resultGrid3.Name = "resultGrid3";
            this.resultGrid3.ReadOnly = false;
            // 
            // xtraTabPageSpecial
            // 
            this.xtraTabPageSpecial.Controls.Add(this.resultGrid2);
            this.xtraTabPageSpecial.Name = "xtraTabPageSpecial";
            resources.ApplyResources(this.xtraTabPageSpecial, "xtraTabPageSpecial");
            // 
            // resultGrid2
            // 
            resources.ApplyResources(this.resultGrid2, "resultGrid2");
            this.resultGrid2.Name = "resultGrid2";
            this.resultGrid2.ReadOnly = false;
            // 
            // xtraTabPageHunter
            // 
            this.xtraTabPageHunter.Controls.Add(this.resultGrid1);
            this.xtraTabPageHunter.Name = "xtraTabPageHunter";
            resources.ApplyResources(this.xtraTabPageHunter, "xtraTabPageHunter");
            // 
            // resultGrid1
            // 
            resources.ApplyResources(this.resultGrid1, "resultGrid1");
            this.resultGrid1.Name = "resultGrid1";
            this.resultGrid1.ReadOnly = false;
            // 
            // xtraTabPageCIELab
            // 
            this.xtraTabPageCIELab.Controls.Add(this.resultGrid0);
            this.xtraTabPageCIELab.Name = "xtraTabPageCIELab";
            resources.ApplyResources(this.xtraTabPageCIELab, "xtraTabPageCIELab");
            // 
            // resultGrid0
            // 
            resources.ApplyResources(this.resultGrid0, "resultGrid0");
            this.resultGrid0.Name = "resultGrid0";
            this.resultGrid0.ReadOnly = false;
            // 
            // xtraTabControlLower
            // 
            resources.ApplyResources(this.xtraTabControlLower, "xtraTabControlLower");
            this.xtraTabControlLower.Name = "xtraTabControlLower";
            this.xtraTabControlLower.SelectedTabPage = this.xtraTabPageCIELab;
            this.xtraTabControlLower.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageCIELab,
            this.xtraTabPageHunter,
            this.xtraTabPageSpecial,
            this.xtraTabPageXYZ,
            this.xtraTabPageOthers});
            // 
            // QCDataControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumScrollSize = new System.Drawing.Size(400, 150);
            this.Name = "QCDataControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            this.xtraTabPageOthers.ResumeLayout(false);
            this.xtraTabPageXYZ.ResumeLayout(false);
            this.xtraTabPageSpecial.ResumeLayout(false);
            this.xtraTabPageHunter.ResumeLayout(false);
            this.xtraTabPageCIELab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlLower)).EndInit();
            this.xtraTabControlLower.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
