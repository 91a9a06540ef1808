/*
 * A base user control for step-visibility popups. It holds a check box that marks whether a step
 * is visible and a group box of element settings, and the group box is enabled only while the
 * check box is checked. Derived popups get the colormatch template through ColormatchTemplate and
 * write their edits in an override of AcceptChanges. They can read IsLoaded to learn whether the
 * Load event has fired.
 */
using System;
using DevExpress.XtraEditors;
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;

namespace Selratia.RecipeCalculation.VisibilityPopups
{
	public class BaseVisibilityStepPopup : DevExpress.XtraEditors.XtraUserControl
	{
		#region Inner Fields
		private ColormatchTemplateBO colormatchTemplate;
		private bool isLoaded;
		#endregion
		#region Controls
		protected DevExpress.XtraEditors.CheckEdit checkEditIsStepVisible;
		protected DevExpress.XtraEditors.GroupControl groupBoxVisibilityOfElements;
		#region (Designer Region)
		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseVisibilityStepPopup));
			this.checkEditIsStepVisible = new DevExpress.XtraEditors.CheckEdit();
			this.groupBoxVisibilityOfElements = new DevExpress.XtraEditors.GroupControl();
			((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
			this.SuspendLayout();
			// 
			// checkEditIsStepVisible
			// 
			resources.ApplyResources(this.checkEditIsStepVisible, "checkEditIsStepVisible");
			this.checkEditIsStepVisible.Name = "checkEditIsStepVisible";
			this.checkEditIsStepVisible.Properties.Caption = resources.GetString("checkEditIsStepVisible.Properties.Caption");
			this.checkEditIsStepVisible.CheckedChanged += new System.EventHandler(this.checkEditIsStepVisible_CheckedChanged);
			this.checkEditIsStepVisible.EditValueChanged += new System.EventHandler(this.checkEditIsStepVisible_CheckedChanged);
			// 
			// groupBoxVisibilityOfElements
			// 
			resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
			this.groupBoxVisibilityOfElements.Name = "groupBoxVisibilityOfElements";
			// 
			// BaseVisibilityStepPopup
			// 
			this.Appearance.Options.UseBackColor = true;
			this.Controls.Add(this.groupBoxVisibilityOfElements);
			this.Controls.Add(this.checkEditIsStepVisible);
			this.MinimumSize = new System.Drawing.Size(200, 215);
			this.Name = "BaseVisibilityStepPopup";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.BaseVisibilityStepPopup_Load);
			((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		public BaseVisibilityStepPopup()
		{
			InitializeComponent();
		}
		#region Event Handlers
		/// <summary>
		/// Wired to both CheckedChanged and EditValueChanged, so the group box follows the check
		/// box on either event.
		/// </summary>
		protected void checkEditIsStepVisible_CheckedChanged(object sender, EventArgs e)
		{
			groupBoxVisibilityOfElements.Enabled = (bool)checkEditIsStepVisible.EditValue;
		}
		#endregion
		#region Public Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal ColormatchTemplateBO ColormatchTemplate
		{
			get{return this.colormatchTemplate;}
			set{colormatchTemplate = value;}
		}

		#endregion
		#region Public Methods/Interface members
		/// <summary>
		/// The base version does nothing; derived popups override it to apply their settings.
		/// </summary>
		protected internal virtual void AcceptChanges()
		{
		}
		#endregion
		protected bool IsLoaded
		{
			get{return isLoaded;}
		}

		/// <summary>
		/// Set once when the control first loads and never reset.
		/// </summary>
		private void BaseVisibilityStepPopup_Load(object sender, EventArgs e)
		{
			isLoaded = true;
		}
	}
}
