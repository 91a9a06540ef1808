namespace Selratia.Search.RecipeSearch
{
    public class RecipeSearchForm : Selratia.Controls.UI.RootForm2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private Selratia.Search.ExtendedSearch.RecipeSearchReferenceColor recipeSearchReferenceColor;
        private Selratia.Search.ExtendedSearch.RecipeSearchStandardPropsControl recipeSearchStandardPropsControl;
        private DevExpress.XtraEditors.SimpleButton buttonSearch;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;


        public RecipeSearchForm()
        {
            InitializeComponent();
        }


        public void CollectData()
        {
            recipeSearchReferenceColor.CollectData();
            recipeSearchStandardPropsControl.CollectData();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchForm));
            recipeSearchReferenceColor = new Selratia.Search.ExtendedSearch.RecipeSearchReferenceColor();
            recipeSearchStandardPropsControl = new Selratia.Search.ExtendedSearch.RecipeSearchStandardPropsControl();
            buttonSearch = new DevExpress.XtraEditors.SimpleButton();
            buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // recipeSearchReferenceColor
            // 
            resources.ApplyResources(recipeSearchReferenceColor, "recipeSearchReferenceColor");
            recipeSearchReferenceColor.Name = "recipeSearchReferenceColor";
            // 
            // recipeSearchStandardPropsControl
            // 
            resources.ApplyResources(recipeSearchStandardPropsControl, "recipeSearchStandardPropsControl");
            recipeSearchStandardPropsControl.Name = "recipeSearchStandardPropsControl";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(buttonSearch, "buttonSearch");
            buttonSearch.Appearance.Font = (System.Drawing.Font)resources.GetObject("buttonSearch.Appearance.Font");
            buttonSearch.Appearance.Options.UseFont = true;
            buttonSearch.Appearance.Options.UseTextOptions = true;
            buttonSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            buttonSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonSearch.Name = "buttonSearch";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Appearance.Font = (System.Drawing.Font)resources.GetObject("buttonCancel.Appearance.Font");
            buttonCancel.Appearance.Options.UseFont = true;
            buttonCancel.Appearance.Options.UseTextOptions = true;
            buttonCancel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // RecipeSearchForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(buttonSearch);
            Controls.Add(buttonCancel);
            Controls.Add(recipeSearchStandardPropsControl);
            Controls.Add(recipeSearchReferenceColor);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "RecipeSearchForm";
            ResumeLayout(false);
        }
        #endregion
    }
}
