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

#endregion

namespace Selratia.Controls.UI
{
    partial class IngredientGrid
    {
        private IContainer components;
        private GridControl ingredientGridControl;
        private GridView gridView1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngredientGrid));
            ingredientGridControl = new DevExpress.XtraGrid.GridControl();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)ingredientGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            SuspendLayout();
            // 
            // ingredientGridControl
            // 
            resources.ApplyResources(ingredientGridControl, "ingredientGridControl");
            ingredientGridControl.EmbeddedNavigator.Name = "";
            ingredientGridControl.LookAndFeel.Style = LookAndFeelStyle.Skin;
            ingredientGridControl.LookAndFeel.UseDefaultLookAndFeel = true;
            ingredientGridControl.MainView = gridView1;
            ingredientGridControl.Name = "ingredientGridControl";
            ingredientGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView1});
            // 
            // gridView1
            // 
            gridView1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            gridView1.GridControl = ingredientGridControl;
            gridView1.Name = "gridView1";
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowIndicator = false;
            // 
            // IngredientGrid
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ingredientGridControl);
            Name = "IngredientGrid";
            ((System.ComponentModel.ISupportInitialize)ingredientGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ResumeLayout(false);

        }
    }
}
