#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Biz.LocalSettings;

#endregion

namespace Selratia.Controls.UI
{
    partial class IngredientSelectionControl
    {
        private Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob.ColormatchTemplateDS.ColorantsControlStateRow colorantsControlState;

        private IContainer components;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private IngredientGrid ingredientGrid1;
        private IngredientGrid ingredientGrid2;
        private IngredientGrid ingredientGrid3;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private IngredientGrid ingredientGrid4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngredientSelectionControl));
            xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            ingredientGrid3 = new IngredientGrid();
            xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            ingredientGrid1 = new IngredientGrid();
            xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            ingredientGrid2 = new IngredientGrid();
            xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            ingredientGrid4 = new IngredientGrid();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl1).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage3.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            xtraTabPage2.SuspendLayout();
            xtraTabPage4.SuspendLayout();
            SuspendLayout();
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(xtraTabControl1, "xtraTabControl1");
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage1;
            xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            xtraTabPage1,
            xtraTabPage2,
            xtraTabPage3,
            xtraTabPage4});
            xtraTabControl1.SelectedPageChanged += xtraTabControl1_SelectedPageChanged;
            // 
            // xtraTabPage3
            // 
            xtraTabPage3.Controls.Add(ingredientGrid3);
            xtraTabPage3.Name = "xtraTabPage3";
            resources.ApplyResources(xtraTabPage3, "xtraTabPage3");
            // 
            // ingredientGrid3
            // 
            resources.ApplyResources(ingredientGrid3, "ingredientGrid3");
            ingredientGrid3.Name = "ingredientGrid3";
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Controls.Add(ingredientGrid1);
            xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(xtraTabPage1, "xtraTabPage1");
            // 
            // ingredientGrid1
            // 
            resources.ApplyResources(ingredientGrid1, "ingredientGrid1");
            ingredientGrid1.Name = "ingredientGrid1";
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Controls.Add(ingredientGrid2);
            xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(xtraTabPage2, "xtraTabPage2");
            // 
            // ingredientGrid2
            // 
            resources.ApplyResources(ingredientGrid2, "ingredientGrid2");
            ingredientGrid2.Name = "ingredientGrid2";
            // 
            // xtraTabPage4
            // 
            xtraTabPage4.Controls.Add(ingredientGrid4);
            xtraTabPage4.Name = "xtraTabPage4";
            resources.ApplyResources(xtraTabPage4, "xtraTabPage4");
            // 
            // ingredientGrid4
            // 
            resources.ApplyResources(ingredientGrid4, "ingredientGrid4");
            ingredientGrid4.Name = "ingredientGrid4";
            // 
            // IngredientSelectionControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(xtraTabControl1);
            Name = "IngredientSelectionControl";
            Load += IngredientSelectionControl_Load;
            ((System.ComponentModel.ISupportInitialize)xtraTabControl1).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage3.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            xtraTabPage2.ResumeLayout(false);
            xtraTabPage4.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
