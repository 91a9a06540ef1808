/*
 * A recipe picker dialog built on the data browser and usable through IRecipeSelectionForm. When
 * the tree has focus, confirming returns the focused folder. When the grid has focus, it returns
 * the selected recipe rows and exposes the first row's id, sequence and name. Callers can veto a
 * grid choice through ValidateSelection, which clears the result, shows a message and keeps the
 * dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Images;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// The template selector window for selecting recipes.
	/// </summary>
	public class RecipeSelectionForm : RootForm2, IRecipeSelectionForm
	{
        #region Fields

        /// <summary>
        /// All of these are reset at the start of each confirm, and then only folderRow or the
        /// recipe fields get filled, depending on focus.
        /// </summary>
        private string recipeName;
        private int recipeSequence;
        private ResultDS recipes;
        private FolderDS.FolderRow folderRow;

        #endregion Fields

        #region Control declarations

        private DevExpress.XtraEditors.SimpleButton okButton;
		private DevExpress.XtraEditors.SimpleButton cancelButton;
		private System.ComponentModel.Container components = null;
		private CtrlDataBrowser ctrlDataBrowser;

        #endregion Control declarations

        #region Constructors and Destructors

        public RecipeSelectionForm() 
		{
			recipeGuid = Guid.Empty;
			InitializeComponent();

			ImageLoader imageLoader = ImageLoader.Instance;

			Icon = imageLoader.GetRecipeIcon();
		} 

        #endregion Constructors and Destructors

        #region Event handlers

        /// <summary>
        /// The recipe properties are filled in before this is raised, so handlers can inspect
        /// RecipeGuid, RecipeSequence, RecipeName and Recipes to decide.
        /// </summary>
        public event CancelEventHandler ValidateSelection;

        #endregion

        #region Properties

        private Guid recipeGuid;

        public System.Guid RecipeGuid => recipeGuid;

        public int RecipeSequence => recipeSequence;

        public string RecipeName => recipeName;

        public ResultDS Recipes => recipes;

        public FolderDS.FolderRow FolderRow => folderRow;

        /// <summary>
        /// Write-only; the value passes straight to the browser.
        /// </summary>
        [DefaultValue(false)]
        [Category("DataBrowser")]
        public bool MultiSelect
        {
            set { ctrlDataBrowser.MultiSelect = value; }
        }

        #endregion Properties

        #region Control events

        /// <summary>
        /// Clears the recipe id, name and rows; the Cancel result set on the button in the designer
        /// ends the dialog.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
		{
			recipeGuid = Guid.Empty;
			recipeName = null;
			recipes = null;
			Close();
		}

		/// <summary>
		/// A non-null grid pick goes through the same confirm path as OK.
		/// </summary>
		private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			if (e.SelectedSelratiaObject != null)
			{
				okButton_Click(this, new EventArgs());
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
            Cursor = Cursors.WaitCursor;

			folderRow = null;
			recipeGuid = Guid.Empty;
			recipeSequence = 0;
			recipeName = null;
			recipes = null;

			// With tree focus, the tree item is cast to a folder row; a non-folder item gives
			// null, yet the dialog still closes with OK.
			if (ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusTree)
			{
				folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
				DialogResult = DialogResult.OK;
				Close();
			}
			else if (ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusGrid)
			{
				// Grid path: only a ResultDS with at least one row counts. Anything else does
				// nothing and leaves the form open.
				ResultDS tempRes = ctrlDataBrowser.SelectedItem as ResultDS;
				if (tempRes != null && tempRes.Result.Count > 0)
				{
					recipes = tempRes;
					// Example: with three rows selected, Recipes keeps all three, while the id,
					// sequence and name come from row 0.
					recipeGuid = recipes.Result[0].Result_OID;
					recipeSequence = recipes.Result[0].Sequence;
					recipeName = recipes.Result[0].Name;
					// A new args object starts with Cancel false, so with no subscribers the
					// choice is accepted.
					var e1 = new CancelEventArgs();
					if (ValidateSelection != null)
						ValidateSelection(this, e1);
					if (e1.Cancel == true)
					{
						recipeGuid = Guid.Empty;
						recipeSequence = 0;
						recipeName = null;
						recipes = null;
						// A veto puts every recipe field back to the empty state set at the top
						// before the message is shown.
						MessageBoxHelper.Instance.Information("BAD_RECIPE");
					}
					else
					{
						DialogResult = DialogResult.OK;
						Close();
					}
				}
			}
			// The cursor is reset on every path, including after Close.
			Cursor = Cursors.Default;
		}

        #endregion Control events

        #region Helpers
        /// <summary>
        /// Cleans up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new CtrlDataBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseRecipe = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            // 
            // RecipeSelectionForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "RecipeSelectionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#region IRecipeSelectionForm Members

		/// <summary>
		/// Explicit interface members forward to the base form, so interface-only callers can show
		/// it modally or modelessly.
		/// </summary>
		DialogResult IRecipeSelectionForm.ShowDialog()
		{
			return base.ShowDialog();
		}

		void IRecipeSelectionForm.Show()
		{
			base.Show();
		} 
        #endregion

        #endregion Helpers
    }
}
