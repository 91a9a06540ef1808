/*
 * Lets the user choose the root folder of an extended recipe search in an embedded data browser
 * and shows the name, memo, date and path of the focused item. PropagateData creates the browser
 * on its first call, wires its events and selects the folder stored as RootFolder_OID in the
 * search BO's standard properties. CollectData writes the selected tree folder back to that field
 * or clears it, and IsValid requires a selected tree item. Focus and selection events decide
 * whether tree or grid details fill the labels, and activating a grid item opens that result
 * through the controller.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.BusinessObject;
using Selratia.DataBrowser;
using Selratia.Localization.Abstractions;

namespace Selratia.Search.ExtendedSearch
{
	public class RecipeSearchFolderControl : RootControl
	{
		#region Public Properties

		public DevExpress.XtraEditors.LabelControl LabelFolder
		{
			get {return labelFolder; }
		}
		#endregion
		private DevExpress.XtraEditors.LabelControl labelName;
		private DevExpress.XtraEditors.LabelControl labelMemo;
		private DevExpress.XtraEditors.LabelControl labelModificationDate;
		private DevExpress.XtraEditors.LabelControl labelFolder;
		private DevExpress.XtraEditors.PanelControl panelDatabrowser;
		/// <summary>
		/// Stays null until the first PropagateData, because InitializeComponent does not create
		/// it. CollectData, IsValid and the handlers use it, so they rely on that call.
		/// </summary>
		private CtrlDataBrowser ctrlDataBrowser;

		public RecipeSearchFolderControl()
		{
			//
			// Required designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// The OID is stored before PropagateData so that the browser selects it. PropagateData
		/// also creates the browser if needed, which must happen before FolderToSelect is assigned.
		/// </summary>
		public void SelectFolder (Guid folderOid) 
		{
			this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow.RootFolder_OID = folderOid;
			PropagateData ();
			ctrlDataBrowser.FolderToSelect = folderOid;
		}

		/// <summary>
		/// Only a FolderRow counts: any other tree item becomes null through as and clears
		/// RootFolder_OID. The field is written only when it is unset or differs.
		/// </summary>
		internal override void CollectData()
		{
			FolderDS.FolderRow folderRow = ctrlDataBrowser.SelectedTreeItem as FolderDS.FolderRow;
			ExtendedSearchDS.StandardPropertiesRow stanPropRow = this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow;
			if (folderRow!=null) 
			{
				Guid selectedFolderOid = folderRow.Folder_OID;
				if (stanPropRow.IsRootFolder_OIDNull() || stanPropRow.RootFolder_OID != selectedFolderOid ) 
				{					
					this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow.RootFolder_OID = selectedFolderOid;
				}
			}
			else
			{
				if (!stanPropRow.IsRootFolder_OIDNull())
				{
					stanPropRow.SetRootFolder_OIDNull();
				}
			}			
		}

		/// <summary>
		/// Any selected tree item passes here, not only a FolderRow; on failure the message is set
		/// on the browser's error provider.
		/// </summary>
		internal override bool IsValid()
		{
			bool isValid = this.ctrlDataBrowser.SelectedTreeItem != null;
			if (!isValid)
			{
				this.SetErrorProvider (ctrlDataBrowser, "Please select a folder!");
			}
			return isValid;
		}

		/// <summary>
		/// On the first call, the browser is docked into the panel, and its events and options are
		/// set between BeginInit and EndInit.
		/// </summary>
		internal override void PropagateData()
		{
			if (this.ctrlDataBrowser == null)
			{
				ctrlDataBrowser = new CtrlDataBrowser ();
				ctrlDataBrowser.Dock = DockStyle.Fill;
				panelDatabrowser.Controls.Add (ctrlDataBrowser);
				ctrlDataBrowser.BeginInit ();                              
				ctrlDataBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.OnSelectGridItem);
				ctrlDataBrowser.OnSelectGridItemChanged += new ColibriGridObjectEventHandler(this.OnSelectGridItemChanged);
				ctrlDataBrowser.OnSelectTreeItem += new ColibriTreeObjectEventHandler(this.OnSelectTreeItem);
				// Tree selection and tree selection changes both go to the same handler.
				ctrlDataBrowser.OnTreeItemSelectionChanged += new ColibriTreeObjectEventHandler(this.OnSelectTreeItem);
				ctrlDataBrowser.OnFocusChanged += new FocusChangedEventHandler(OnDataBrowserFocusChanged);
				// Settings for the databrowser control that should be in the properties.
				ctrlDataBrowser.BrowseRecipe = true;
				ctrlDataBrowser.MultiSelect = true;
				ctrlDataBrowser.PreferPredictedInPreview = true;

				ctrlDataBrowser.EndInit ();
			}

			StandardProperties stanProps = this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties;
			// Without a stored root folder, Guid.Empty is passed to the tree selection.
			Guid folderOID = stanProps.DataRow.IsRootFolder_OIDNull () ? Guid.Empty : stanProps.DataRow.RootFolder_OID;
			
			// OnSelectTreeItem ignores events unless the tree has focus, so focus is moved to the
			// tree before the folder is selected.
			ctrlDataBrowser.WhereIsFocus = CtrlDataBrowser.WhereIsFocusEnum.FocusTree;
			ctrlDataBrowser.SelectRecipeFolderInTree (folderOID);
		}

		/// <summary>
		/// Opens the activated grid item: the hard cast assumes a ResultDS, which is wrapped in a
		/// ResultBO with color preview initialized and sent to the result page.
		/// </summary>
		private void OnSelectGridItem (object sender, Selratia.DataBrowser.SelratiaObjectEventArgs e )
		{
			ResultDS selectedItem = (ResultDS)e.SelectedSelratiaObject;
			ResultBO resultBO = new ResultBO ();
			resultBO.Set (selectedItem);
			resultBO.InitColorPreview (true, true);
			this.SearchController.ToResultPage (resultBO);
		}

		/// <summary>
		/// Acts only on a ResultDS while the grid has focus and shows its first Result row. A null
		/// memo shows "- - -", and a missing date shows the localized UNKNOWN literal. Otherwise
		/// the date is shown in local time, formatted with "G" in the current culture.
		/// </summary>
		private void OnSelectGridItemChanged (object sender, SelratiaObjectEventArgs e )
		{
			ResultDS selectedItem = e.SelectedSelratiaObject as ResultDS;
			if (selectedItem != null) 
			{
				if( ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusGrid)
				{
					ResultDS.ResultRow res = selectedItem.Result[0];
					
					labelName.Text = res.Name;
				
					labelMemo.Text = res.IsMemoNull() ? "- - -" : res.Memo;

					labelModificationDate.Text = res.IsModificationDateNull() ? Literals.Instance.GetLiteral ("UNKNOWN") : res.ModificationDate.ToLocalTime().ToString("G",DateTimeFormatInfo.CurrentInfo);
				}
			}
		}

		private void OnSelectTreeItem (object sender, SelratiaObjectEventArgs e)
		{
			if ( ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusTree)
			{
				FolderDS.FolderRow folderRow = e.SelectedSelratiaObject as FolderDS.FolderRow;
				this.SelectedTreeItemChanged (folderRow);
			}
		}

		/// <summary>
		/// A null row resets the labels, with "/" as the path. Otherwise the creation date stands
		/// in for a null modification date, and the path comes from a FolderBO built over the row's
		/// own DataSet.
		/// </summary>
		private void SelectedTreeItemChanged(FolderDS.FolderRow folderRow)
		{
			if (folderRow == null)
			{
				labelName.Text = "";
				labelMemo.Text = "";
				labelModificationDate.Text = "Long ago!";
				labelFolder.Text = "/";
			}
			else
			{
				labelName.Text = folderRow.Name;
				labelMemo.Text = folderRow.IsMemoNull() ? "- - -" : folderRow.Memo;
				DateTime date = (folderRow.IsModificationDateNull()) ? folderRow.CreationDate : folderRow.ModificationDate;
				labelModificationDate.Text = date.ToLocalTime().ToString ("G",DateTimeFormatInfo.CurrentInfo);
				FolderBO folderBO = new FolderBO ((FolderDS)folderRow.Table.DataSet);
				labelFolder.Text = folderBO.GetFolderPath (folderRow.Folder_OID);
			}
		}

		private void OnControllerChanged (object sender, System.EventArgs e)
		{
			this.PropagateData ();
		}
		/// <summary>
		/// Puts the focused part's current selection into e, changing it in place, and then reuses
		/// the tree or grid handler.
		/// </summary>
		private void OnDataBrowserFocusChanged( object sender, SelratiaObjectEventArgs e)
		{
			if( ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusTree)
			{
				e.SelectedSelratiaObject = ctrlDataBrowser.SelectedTreeItem;
				OnSelectTreeItem (sender, e);
			}
			else if (ctrlDataBrowser.WhereIsFocus == CtrlDataBrowser.WhereIsFocusEnum.FocusGrid)
			{
				e.SelectedSelratiaObject = ctrlDataBrowser.SelectedItem;
				OnSelectGridItemChanged (sender, e);
			}
		}
		/// <summary>
		/// The four caption labels exist only as locals. Only ControllerChanged is wired here,
		/// because the browser is added later by PropagateData.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchFolderControl));
			this.labelName = new DevExpress.XtraEditors.LabelControl();
			this.labelMemo = new DevExpress.XtraEditors.LabelControl();
			this.labelModificationDate = new DevExpress.XtraEditors.LabelControl();
			this.panelDatabrowser = new DevExpress.XtraEditors.PanelControl();
			this.labelFolder = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl label1 = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl label5 = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl label7 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.panelDatabrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTipController
			// 
			this.toolTipController.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("toolTipController.Appearance.Font")));
			this.toolTipController.Appearance.Options.UseFont = true;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
			label2.Name = "label2";
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
			label5.Name = "label5";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label7.Appearance.Font")));
			label7.Name = "label7";
			// 
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Appearance.Font")));
			this.labelName.Name = "labelName";
			// 
			// labelMemo
			// 
			resources.ApplyResources(this.labelMemo, "labelMemo");
			this.labelMemo.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelMemo.Appearance.Font")));
			this.labelMemo.Name = "labelMemo";
			// 
			// labelModificationDate
			// 
			resources.ApplyResources(this.labelModificationDate, "labelModificationDate");
			this.labelModificationDate.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelModificationDate.Appearance.Font")));
			this.labelModificationDate.Name = "labelModificationDate";
			// 
			// panelDatabrowser
			// 
			resources.ApplyResources(this.panelDatabrowser, "panelDatabrowser");
			this.panelDatabrowser.Name = "panelDatabrowser";
			// 
			// labelFolder
			// 
			resources.ApplyResources(this.labelFolder, "labelFolder");
			this.labelFolder.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelFolder.Appearance.Font")));
			this.labelFolder.Name = "labelFolder";
			// 
			// RecipeSearchFolderControl
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(label1);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.panelDatabrowser);
			this.Controls.Add(this.labelModificationDate);
			this.Controls.Add(label7);
			this.Controls.Add(this.labelMemo);
			this.Controls.Add(label5);
			this.Controls.Add(this.labelName);
			this.Controls.Add(label2);
			this.Name = "RecipeSearchFolderControl";
			this.ControllerChanged += new System.EventHandler(OnControllerChanged);
			((System.ComponentModel.ISupportInitialize)(this.panelDatabrowser)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
