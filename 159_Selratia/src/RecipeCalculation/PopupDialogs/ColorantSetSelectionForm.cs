/*
 * Dialog for picking a colorant set from an embedded data browser and storing it on
 * TaskController. Selecting a grid item confirms through the same handler as the OK button. That
 * handler casts the selection, hands it to the combinatorics parameters, clears the results
 * computed earlier, and closes the form. Cancel closes without changing anything.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Selratia.DataBrowser;
using Selratia.Images;
using Selratia.Framework;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;


namespace Selratia.RecipeCalculation.PopupDialogs
{
	public class ColorantSetSelectionForm : BaseForm
	{
		private DevExpress.XtraEditors.SimpleButton okButton;
		private DevExpress.XtraEditors.SimpleButton cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private readonly System.ComponentModel.Container components = null;
        private CtrlDataBrowser ctrlDataBrowser;

		public ColorantSetSelectionForm()
		{
			InitializeComponent();
			
			ImageLoader imageLoader = ImageLoader.Instance;
			Icon = imageLoader.GetColorantSetIcon();
		}
		
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void ctrlDataBrowser1_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
		{
			if (e.SelectedSelratiaObject != null)
			{
				// A null selection is ignored. A selected object confirms at once, with no click
				// on OK needed.
				okButton_Click(this, null);
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
        {
            try
            {
				// With nothing selected the form stays open and TaskController is left unchanged.
				if (ctrlDataBrowser.SelectedItem == null)
				{
					return;
				}
				TaskController.ColorantSet = (Selratia.BusinessObject.ColorantSetBO)ctrlDataBrowser.SelectedItem;
				TaskController.CombinatoricsParameters.SetColorantSet(TaskController.ColorantSet);

				// Results tied to the earlier colorant set are emptied once the new set is
				// applied.
				TaskController.CalculationParameters.SubTemplate.Clear();
				TaskController.PredictedRecipe.Clear();
				TaskController.RecipeList.Clear();
				TaskController.RecipeSummary.Clear();

                Close();
            }
            catch (Exception exception)
            {
                // The error is logged and not rethrown, so the form stays open. Logging is skipped
                // when no factory or logger is available.
                ServiceLocator.ObjectFactory?.Create<Selratia.Framework.Interfaces.IColibriLogger>()?.Error(exception.Message, exception);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (ctrlDataBrowser != null)
				{
					// The handler is detached before the reference is dropped, so the browser no
					// longer points back at this form.
					ctrlDataBrowser.OnSelectGridItem -= ctrlDataBrowser1_OnSelectGridItem;
					ctrlDataBrowser = null;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetSelectionForm));
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDataBrowser = new Selratia.DataBrowser.CtrlDataBrowser();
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
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ctrlDataBrowser
            // 
            resources.ApplyResources(this.ctrlDataBrowser, "ctrlDataBrowser");
            this.ctrlDataBrowser.BrowseColorantSet = true;
            this.ctrlDataBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlDataBrowser.Name = "ctrlDataBrowser";
            this.ctrlDataBrowser.PreferPredictedInPreview = false;
            this.ctrlDataBrowser.SelectedTreeItem = null;
            this.ctrlDataBrowser.OnSelectGridItem += new Selratia.DataBrowser.ColibriGridObjectEventHandler(this.ctrlDataBrowser1_OnSelectGridItem);
            // 
            // ColorantSetSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ctrlDataBrowser);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "ColorantSetSelectionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataBrowser)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
