/*
 * Hosts the editing window for one colorant set and its ingredients, with a header for the set's
 * details and spectrum conditions and six tabbed ingredient grids. Most state lives in
 * TaskController: the form writes the current set, ingredient type and spectrum condition into it,
 * and redraws labels and the lookup when it raises StateChanged. Initialize must run before Load,
 * because it subscribes to StateChanged and reads the edit mode that Load acts on. Toolbar
 * handlers act on whichever grid is visible, found through GetActiveIngredientGrid. Save, close
 * and list-edit all run FinalizeEditing and then ValidateGrids before
 * TaskController.SaveColorantSet.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using DevExpress.Utils;

using Microsoft.ApplicationBlocks.UIProcess;

using C5.Windows.Utils;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Services;
using Selratia.Services.Compressors;
using Selratia.UI.ColorantSet.Admin;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Data.ColorantSet;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Images;
using Selratia.Images.ColorantSetEditorForm;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;

using Selratia.Specify.Domain.Models.ColorantSetAggregate;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;


namespace Selratia.Admin
{
	public class ColorantSetEditorForm : BaseForm
	{

		/// <summary>
		/// Null when ServiceLocator.ObjectFactory is null, so the calls below that use ?. on it log
		/// nothing in that case.
		/// </summary>
		readonly Selratia.Framework.Interfaces.IColibriLogger Logger = ServiceLocator.ObjectFactory?.CreateLogger<ColorantSetEditorForm>();

		/// <summary>
		/// Set once in Initialize from the task arguments; Load uses it to choose between the
		/// new-set wizard and opening an existing set.
		/// </summary>
		private COLORANTSET_EDITOR_MODE editMode;

		/// <summary>
		/// Localized caption source used when the ingredient tab changes to relabel the new, delete
		/// and clone buttons.
		/// </summary>
		private readonly Literals literals;

		private ColorantSetEditorFormService colorantSetEditorFormService;

		private System.ComponentModel.IContainer components;
		private IngredientsGrid gridBinders;
		private ColorantsGrid gridColorants;
		private IngredientsGrid gridAdditives;
		private IngredientsGrid gridEffects;
		private DevExpress.XtraEditors.PanelControl panelHeader;
		private DevExpress.XtraTab.XtraTabPage tabColorants;
		private DevExpress.XtraTab.XtraTabPage tabBinders;
		private DevExpress.XtraTab.XtraTabPage tabAdditives;
		private DevExpress.XtraTab.XtraTabPage tabEffects;
		private DevExpress.XtraTab.XtraTabPage tabWhiteBlack;
		private DevExpress.XtraTab.XtraTabPage tabLeftOvers;
		private DevExpress.XtraEditors.LabelControl lblIndustry;
		private DevExpress.XtraEditors.LabelControl lblSubIndustry;
		private DevExpress.XtraEditors.LabelControl lblColorantSet;
		private DevExpress.XtraEditors.LabelControl lblSubIndustryName;
		private DevExpress.XtraEditors.LabelControl lblIndustryName;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private System.Windows.Forms.ImageList imageListButtons;
		private DevExpress.XtraBars.BarButtonItem btnCopyToClipboard;
		private DevExpress.XtraBars.BarButtonItem btnSave;
		private DevExpress.XtraBars.Bar barToolbar;
		private DevExpress.XtraEditors.LookUpEdit lookupSpectrumConditions;
		private SpectrumConditionsDS spectrumConditionsDS;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraTab.XtraTabControl tabControlIngredients;
		private DevExpress.XtraBars.BarButtonItem btnExpertSystemEdit;
		private ColorantsGrid gridWhiteBlack;
		private DevExpress.XtraBars.BarButtonItem btnDeleteIngredient;
		private DevExpress.XtraBars.BarButtonItem btnNewIngredient;
		private IngredientsGrid gridLeftOvers;
		private DevExpress.XtraEditors.LabelControl lblColorantSetName;
		private DevExpress.XtraEditors.SimpleButton buttonEditColorantSetList;
		private DevExpress.XtraBars.BarButtonItem btnProperties;
		private DevExpress.XtraEditors.GroupControl groupBoxColorantSetList;
		private DevExpress.XtraEditors.GroupControl groupBoxSpectrumConditions;
		private DevExpress.XtraEditors.GroupControl groupBoxColorantSetInfo;
		private DevExpress.XtraBars.BarButtonItem btnCloneIngredient;
		private DevExpress.XtraBars.BarButtonItem btnPasteIngredient;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController;
		private DevExpress.XtraBars.BarButtonItem buttonSaveAs;
		private DevExpress.XtraEditors.LabelControl labelControlProgress;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCalculateAllOpticalData;

		/// <summary>
		/// Creates the service on first use and keeps that one instance for the life of the form;
		/// only the all-optical-data calculation uses it.
		/// </summary>
		private ColorantSetEditorFormService ColorantSetEditorFormService
		{
			get
			{
				if (colorantSetEditorFormService == null)
				{
					colorantSetEditorFormService = new ColorantSetEditorFormService();
				}
				return colorantSetEditorFormService;
			}
		}

		public ColorantSetEditorForm()
		{
			// Resolved before InitializeComponent; btnProperties_ItemClick uses it to recompute
			// the color preview after the properties dialog is confirmed.
			this.colorPreviewCalculator = ServiceLocator.ObjectFactory?.Create<IColorPreviewCalculator>();

			InitializeComponent();

			// Runs after InitializeComponent, because it needs the spectrum-conditions lookup to
			// exist already.
			LiteralsService.UntranslateLookUpEdits(this, lookupSpectrumConditions);

			ImageLoader icons = ImageLoader.Instance;
			this.Icon = icons.GetColorantSetIcon();

			literals = Literals.Instance;

			// Designer hosting skips the resource loader, and with it the toolbar images.
			if (!this.DesignMode)
			{
				//==== Button images from resource ====	
				ColorantSetEditorFormResourceLoader resLoad = ServiceLocator.ObjectFactory?.Create<ColorantSetEditorFormResourceLoader>();
				if (resLoad != null)
				{
					// The toolbar items take their ImageIndex from resources, so the loader's
					// images must come in the same order as the eight key names set below.
					this.imageListButtons.Images.AddRange(resLoad.Images);
					// SetKeyName needs an image at each index from 0 to 7, so the loader has to
					// supply at least eight images.
					this.imageListButtons.Images.SetKeyName(0, "New.ico");
					this.imageListButtons.Images.SetKeyName(1, "X1.ico");
					this.imageListButtons.Images.SetKeyName(2, "Copy.ico");
					this.imageListButtons.Images.SetKeyName(3, "Properties.ico");
					this.imageListButtons.Images.SetKeyName(4, "Save.ico");
					this.imageListButtons.Images.SetKeyName(5, "Edit.ico");
					this.imageListButtons.Images.SetKeyName(6, "List.ico");
					this.imageListButtons.Images.SetKeyName(7, "Paste.ico");
				}
			}
		}

		/// <summary>
		/// Called by the task framework before the form loads: it wires the MDI parent, the state
		/// listener and the edit mode that Load depends on.
		/// </summary>
		public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
		{
			args.SetMdiParentOnFormIfAvailable(this);

			// Unsubscribed in ColorantSetEditorForm_Closed; until then every TaskController state
			// change reaches this form.
			TaskController.State.StateChanged += State_StateChanged;

			if (args.TaskArguments is TaskArgumentContainer tac1)
			{
				editMode = tac1.ColorantSetEditorMode;
			}

			// Opening happens after the subscription above, so the "ColorantSet" change it raises
			// already fills the header labels.
			if (args.TaskArguments is TaskArgumentContainer taskArgs && taskArgs.DataObject != null)
			{
				TaskController.OpenColorantSet((ColorantSetBO)taskArgs.DataObject);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
			// The task is completed only after the controls are disposed, and only when a
			// controller exists.
			if (TaskController != null)
				TaskController.CompleteTask();
		}
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetEditorForm));
            this.lblIndustry = new DevExpress.XtraEditors.LabelControl();
            this.lblSubIndustry = new DevExpress.XtraEditors.LabelControl();
            this.lblColorantSet = new DevExpress.XtraEditors.LabelControl();
            this.panelHeader = new DevExpress.XtraEditors.PanelControl();
            this.labelControlProgress = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCalculateAllOpticalData = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxColorantSetList = new DevExpress.XtraEditors.GroupControl();
            this.buttonEditColorantSetList = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxSpectrumConditions = new DevExpress.XtraEditors.GroupControl();
            this.lookupSpectrumConditions = new DevExpress.XtraEditors.LookUpEdit();
            this.spectrumConditionsDS = new SpectrumConditionsDS();
            this.groupBoxColorantSetInfo = new DevExpress.XtraEditors.GroupControl();
            this.lblColorantSetName = new DevExpress.XtraEditors.LabelControl();
            this.lblIndustryName = new DevExpress.XtraEditors.LabelControl();
            this.lblSubIndustryName = new DevExpress.XtraEditors.LabelControl();
            this.gridBinders = new IngredientsGrid();
            this.tabControlIngredients = new DevExpress.XtraTab.XtraTabControl();
            this.tabBinders = new DevExpress.XtraTab.XtraTabPage();
            this.tabWhiteBlack = new DevExpress.XtraTab.XtraTabPage();
            this.gridWhiteBlack = new ColorantsGrid();
            this.tabColorants = new DevExpress.XtraTab.XtraTabPage();
            this.gridColorants = new ColorantsGrid();
            this.tabAdditives = new DevExpress.XtraTab.XtraTabPage();
            this.gridAdditives = new IngredientsGrid();
            this.tabEffects = new DevExpress.XtraTab.XtraTabPage();
            this.gridEffects = new IngredientsGrid();
            this.tabLeftOvers = new DevExpress.XtraTab.XtraTabPage();
            this.gridLeftOvers = new IngredientsGrid();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barToolbar = new DevExpress.XtraBars.Bar();
            this.btnNewIngredient = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteIngredient = new DevExpress.XtraBars.BarButtonItem();
            this.btnCloneIngredient = new DevExpress.XtraBars.BarButtonItem();
            this.btnPasteIngredient = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopyToClipboard = new DevExpress.XtraBars.BarButtonItem();
            this.btnProperties = new DevExpress.XtraBars.BarButtonItem();
            this.btnSave = new DevExpress.XtraBars.BarButtonItem();
            this.buttonSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.btnExpertSystemEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).BeginInit();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxColorantSetList)).BeginInit();
            this.groupBoxColorantSetList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpectrumConditions)).BeginInit();
            this.groupBoxSpectrumConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lookupSpectrumConditions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumConditionsDS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxColorantSetInfo)).BeginInit();
            this.groupBoxColorantSetInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredients)).BeginInit();
            this.tabControlIngredients.SuspendLayout();
            this.tabBinders.SuspendLayout();
            this.tabWhiteBlack.SuspendLayout();
            this.tabColorants.SuspendLayout();
            this.tabAdditives.SuspendLayout();
            this.tabEffects.SuspendLayout();
            this.tabLeftOvers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIndustry
            // 
            resources.ApplyResources(this.lblIndustry, "lblIndustry");
            this.lblIndustry.Name = "lblIndustry";
            // 
            // lblSubIndustry
            // 
            resources.ApplyResources(this.lblSubIndustry, "lblSubIndustry");
            this.lblSubIndustry.Name = "lblSubIndustry";
            // 
            // lblColorantSet
            // 
            resources.ApplyResources(this.lblColorantSet, "lblColorantSet");
            this.lblColorantSet.Name = "lblColorantSet";
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelControlProgress);
            this.panelHeader.Controls.Add(this.simpleButtonCalculateAllOpticalData);
            this.panelHeader.Controls.Add(this.groupBoxColorantSetList);
            this.panelHeader.Controls.Add(this.groupBoxSpectrumConditions);
            this.panelHeader.Controls.Add(this.groupBoxColorantSetInfo);
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Name = "panelHeader";
            // 
            // labelControlProgress
            // 
            resources.ApplyResources(this.labelControlProgress, "labelControlProgress");
            this.labelControlProgress.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelControlProgress.Appearance.Options.UseForeColor = true;
            this.labelControlProgress.Name = "labelControlProgress";
            // 
            // simpleButtonCalculateAllOpticalData
            // 
            resources.ApplyResources(this.simpleButtonCalculateAllOpticalData, "simpleButtonCalculateAllOpticalData");
            this.simpleButtonCalculateAllOpticalData.Name = "simpleButtonCalculateAllOpticalData";
            this.simpleButtonCalculateAllOpticalData.Click += new System.EventHandler(this.simpleButtonCalculateAllOpticalData_Click);
            // 
            // groupBoxColorantSetList
            // 
            resources.ApplyResources(this.groupBoxColorantSetList, "groupBoxColorantSetList");
            this.groupBoxColorantSetList.Controls.Add(this.buttonEditColorantSetList);
            this.groupBoxColorantSetList.Name = "groupBoxColorantSetList";
            // 
            // buttonEditColorantSetList
            // 
            resources.ApplyResources(this.buttonEditColorantSetList, "buttonEditColorantSetList");
            this.buttonEditColorantSetList.Name = "buttonEditColorantSetList";
            this.buttonEditColorantSetList.Click += new System.EventHandler(this.buttonEditColorantSetList_Click);
            // 
            // groupBoxSpectrumConditions
            // 
            resources.ApplyResources(this.groupBoxSpectrumConditions, "groupBoxSpectrumConditions");
            this.groupBoxSpectrumConditions.Controls.Add(this.lookupSpectrumConditions);
            this.groupBoxSpectrumConditions.Name = "groupBoxSpectrumConditions";
            // 
            // lookupSpectrumConditions
            // 
            resources.ApplyResources(this.lookupSpectrumConditions, "lookupSpectrumConditions");
            this.lookupSpectrumConditions.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.spectrumConditionsDS, "SpectrumConditions.SpectrumConditions_OID", true));
            this.lookupSpectrumConditions.Name = "lookupSpectrumConditions";
            this.lookupSpectrumConditions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookupSpectrumConditions.Properties.Buttons"))))});
            this.lookupSpectrumConditions.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns"), resources.GetString("lookupSpectrumConditions.Properties.Columns1"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns3"))), resources.GetString("lookupSpectrumConditions.Properties.Columns4"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns7"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns8")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns9"), resources.GetString("lookupSpectrumConditions.Properties.Columns10"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns11"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns12"))), resources.GetString("lookupSpectrumConditions.Properties.Columns13"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns14"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns15"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns16"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns17")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns18"), resources.GetString("lookupSpectrumConditions.Properties.Columns19"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns20"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns21"))), resources.GetString("lookupSpectrumConditions.Properties.Columns22"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns23"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns24"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns25"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns26")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns27"), resources.GetString("lookupSpectrumConditions.Properties.Columns28"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns29"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns30"))), resources.GetString("lookupSpectrumConditions.Properties.Columns31"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns32"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns33"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns34"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns35")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns36"), resources.GetString("lookupSpectrumConditions.Properties.Columns37"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns38"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns39"))), resources.GetString("lookupSpectrumConditions.Properties.Columns40"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns41"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns42"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns43"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns44")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns45"), resources.GetString("lookupSpectrumConditions.Properties.Columns46"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns47"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns48"))), resources.GetString("lookupSpectrumConditions.Properties.Columns49"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns50"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns51"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns52"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns53")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns54"), resources.GetString("lookupSpectrumConditions.Properties.Columns55"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns56"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns57"))), resources.GetString("lookupSpectrumConditions.Properties.Columns58"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns59"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns60"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns61"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns62")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns63"), resources.GetString("lookupSpectrumConditions.Properties.Columns64"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns65"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns66"))), resources.GetString("lookupSpectrumConditions.Properties.Columns67"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns68"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns69"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns70"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns71")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns72"), resources.GetString("lookupSpectrumConditions.Properties.Columns73"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns74"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns75"))), resources.GetString("lookupSpectrumConditions.Properties.Columns76"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns77"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns78"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns79"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns80")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns81"), resources.GetString("lookupSpectrumConditions.Properties.Columns82"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns83"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns84"))), resources.GetString("lookupSpectrumConditions.Properties.Columns85"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns86"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns87"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns88"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns89")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns90"), resources.GetString("lookupSpectrumConditions.Properties.Columns91"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns92"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns93"))), resources.GetString("lookupSpectrumConditions.Properties.Columns94"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns95"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns96"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns97"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns98")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns99"), resources.GetString("lookupSpectrumConditions.Properties.Columns100"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns101"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns102"))), resources.GetString("lookupSpectrumConditions.Properties.Columns103"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns104"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns105"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns106"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns107")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns108"), resources.GetString("lookupSpectrumConditions.Properties.Columns109"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns110"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns111"))), resources.GetString("lookupSpectrumConditions.Properties.Columns112"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns113"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns114"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns115"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns116")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns117"), resources.GetString("lookupSpectrumConditions.Properties.Columns118"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns119"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns120"))), resources.GetString("lookupSpectrumConditions.Properties.Columns121"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns122"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns123"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns124"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns125")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookupSpectrumConditions.Properties.Columns126"), resources.GetString("lookupSpectrumConditions.Properties.Columns127"), ((int)(resources.GetObject("lookupSpectrumConditions.Properties.Columns128"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookupSpectrumConditions.Properties.Columns129"))), resources.GetString("lookupSpectrumConditions.Properties.Columns130"), ((bool)(resources.GetObject("lookupSpectrumConditions.Properties.Columns131"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookupSpectrumConditions.Properties.Columns132"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookupSpectrumConditions.Properties.Columns133"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookupSpectrumConditions.Properties.Columns134"))))});
            this.lookupSpectrumConditions.Properties.DataSource = this.spectrumConditionsDS.SpectrumConditions;
            this.lookupSpectrumConditions.Properties.DisplayMember = nameof(SpectrumConditionsDS.SpectrumConditionsRow.OriginInfo);
            this.lookupSpectrumConditions.Properties.DropDownRows = 5;
            this.lookupSpectrumConditions.Properties.NullText = resources.GetString("lookupSpectrumConditions.Properties.NullText");
            this.lookupSpectrumConditions.Properties.PopupWidth = 450;
            this.lookupSpectrumConditions.Properties.ValueMember = nameof(SpectrumConditionsDS.SpectrumConditionsRow.SpectrumConditions_OID);
            this.lookupSpectrumConditions.EditValueChanged += new System.EventHandler(this.lookupSpectrumConditions_EditValueChanged);
            // 
            // spectrumConditionsDS
            // 
            this.spectrumConditionsDS.DataSetName = "SpectrumConditionsDS";
            this.spectrumConditionsDS.Locale = new System.Globalization.CultureInfo("en-US");
            this.spectrumConditionsDS.Namespace = "http://tempuri.org/SpectrumConditionsDS.xsd";
            this.spectrumConditionsDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // groupBoxColorantSetInfo
            // 
            resources.ApplyResources(this.groupBoxColorantSetInfo, "groupBoxColorantSetInfo");
            this.groupBoxColorantSetInfo.Controls.Add(this.lblColorantSetName);
            this.groupBoxColorantSetInfo.Controls.Add(this.lblColorantSet);
            this.groupBoxColorantSetInfo.Controls.Add(this.lblIndustryName);
            this.groupBoxColorantSetInfo.Controls.Add(this.lblIndustry);
            this.groupBoxColorantSetInfo.Controls.Add(this.lblSubIndustryName);
            this.groupBoxColorantSetInfo.Controls.Add(this.lblSubIndustry);
            this.groupBoxColorantSetInfo.Name = "groupBoxColorantSetInfo";
            // 
            // lblColorantSetName
            // 
            resources.ApplyResources(this.lblColorantSetName, "lblColorantSetName");
            this.lblColorantSetName.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblColorantSetName.Appearance.Options.UseForeColor = true;
            this.lblColorantSetName.Name = "lblColorantSetName";
            this.lblColorantSetName.UseMnemonic = false;
            // 
            // lblIndustryName
            // 
            resources.ApplyResources(this.lblIndustryName, "lblIndustryName");
            this.lblIndustryName.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblIndustryName.Appearance.Options.UseForeColor = true;
            this.lblIndustryName.Name = "lblIndustryName";
            this.lblIndustryName.UseMnemonic = false;
            // 
            // lblSubIndustryName
            // 
            resources.ApplyResources(this.lblSubIndustryName, "lblSubIndustryName");
            this.lblSubIndustryName.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblSubIndustryName.Appearance.Options.UseForeColor = true;
            this.lblSubIndustryName.Name = "lblSubIndustryName";
            this.lblSubIndustryName.UseMnemonic = false;
            // 
            // gridBinders
            // 
            resources.ApplyResources(this.gridBinders, "gridBinders");
            this.gridBinders.ColorantSet = null;
            this.gridBinders.IngredientColor = Selratia.Domain.Constants.IngredientColor.All;
            this.gridBinders.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder;
            this.gridBinders.InternalController = null;
            this.gridBinders.InternalNavigator = null;
            this.gridBinders.InternalViewName = null;
            this.gridBinders.Name = "gridBinders";
            // 
            // tabControlIngredients
            // 
            resources.ApplyResources(this.tabControlIngredients, "tabControlIngredients");
            this.tabControlIngredients.Name = "tabControlIngredients";
            this.tabControlIngredients.SelectedTabPage = this.tabBinders;
            this.tabControlIngredients.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabBinders,
            this.tabWhiteBlack,
            this.tabColorants,
            this.tabAdditives,
            this.tabEffects,
            this.tabLeftOvers});
            this.tabControlIngredients.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControlIngredients_SelectedPageChanged);
            // 
            // tabBinders
            // 
            this.tabBinders.Controls.Add(this.gridBinders);
            this.tabBinders.Name = "tabBinders";
            resources.ApplyResources(this.tabBinders, "tabBinders");
            // 
            // tabWhiteBlack
            // 
            this.tabWhiteBlack.Controls.Add(this.gridWhiteBlack);
            this.tabWhiteBlack.Name = "tabWhiteBlack";
            resources.ApplyResources(this.tabWhiteBlack, "tabWhiteBlack");
            // 
            // gridWhiteBlack
            // 
            resources.ApplyResources(this.gridWhiteBlack, "gridWhiteBlack");
            this.gridWhiteBlack.ColorantSet = null;
            this.gridWhiteBlack.IngredientColor = Selratia.Domain.Constants.IngredientColor.WhiteBlack;
            this.gridWhiteBlack.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Colorant;
            this.gridWhiteBlack.InternalController = null;
            this.gridWhiteBlack.InternalNavigator = null;
            this.gridWhiteBlack.InternalViewName = null;
            this.gridWhiteBlack.Name = "gridWhiteBlack";
            // 
            // tabColorants
            // 
            this.tabColorants.Controls.Add(this.gridColorants);
            this.tabColorants.Name = "tabColorants";
            resources.ApplyResources(this.tabColorants, "tabColorants");
            // 
            // gridColorants
            // 
            resources.ApplyResources(this.gridColorants, "gridColorants");
            this.gridColorants.ColorantSet = null;
            this.gridColorants.IngredientColor = Selratia.Domain.Constants.IngredientColor.Colored;
            this.gridColorants.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Colorant;
            this.gridColorants.InternalController = null;
            this.gridColorants.InternalNavigator = null;
            this.gridColorants.InternalViewName = null;
            this.gridColorants.Name = "gridColorants";
            // 
            // tabAdditives
            // 
            this.tabAdditives.Controls.Add(this.gridAdditives);
            this.tabAdditives.Name = "tabAdditives";
            resources.ApplyResources(this.tabAdditives, "tabAdditives");
            // 
            // gridAdditives
            // 
            resources.ApplyResources(this.gridAdditives, "gridAdditives");
            this.gridAdditives.ColorantSet = null;
            this.gridAdditives.IngredientColor = Selratia.Domain.Constants.IngredientColor.All;
            this.gridAdditives.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Additive;
            this.gridAdditives.InternalController = null;
            this.gridAdditives.InternalNavigator = null;
            this.gridAdditives.InternalViewName = null;
            this.gridAdditives.Name = "gridAdditives";
            // 
            // tabEffects
            // 
            this.tabEffects.Controls.Add(this.gridEffects);
            this.tabEffects.Name = "tabEffects";
            resources.ApplyResources(this.tabEffects, "tabEffects");
            // 
            // gridEffects
            // 
            resources.ApplyResources(this.gridEffects, "gridEffects");
            this.gridEffects.ColorantSet = null;
            this.gridEffects.IngredientColor = Selratia.Domain.Constants.IngredientColor.All;
            this.gridEffects.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Effectpigment;
            this.gridEffects.InternalController = null;
            this.gridEffects.InternalNavigator = null;
            this.gridEffects.InternalViewName = null;
            this.gridEffects.Name = "gridEffects";
            // 
            // tabLeftOvers
            // 
            this.tabLeftOvers.Controls.Add(this.gridLeftOvers);
            this.tabLeftOvers.Name = "tabLeftOvers";
            resources.ApplyResources(this.tabLeftOvers, "tabLeftOvers");
            // 
            // gridLeftOvers
            // 
            resources.ApplyResources(this.gridLeftOvers, "gridLeftOvers");
            this.gridLeftOvers.ColorantSet = null;
            this.gridLeftOvers.IngredientColor = Selratia.Domain.Constants.IngredientColor.All;
            this.gridLeftOvers.IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType.Leftover;
            this.gridLeftOvers.InternalController = null;
            this.gridLeftOvers.InternalNavigator = null;
            this.gridLeftOvers.InternalViewName = null;
            this.gridLeftOvers.Name = "gridLeftOvers";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barToolbar});
            this.barManager.Controller = this.barAndDockingController;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Images = this.imageListButtons;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnCopyToClipboard,
            this.btnSave,
            this.buttonSaveAs,
            this.btnExpertSystemEdit,
            this.btnNewIngredient,
            this.btnDeleteIngredient,
            this.btnProperties,
            this.btnCloneIngredient,
            this.btnPasteIngredient});
            this.barManager.MaxItemId = 23;
            this.barManager.MdiMenuMergeStyle = DevExpress.XtraBars.BarMdiMenuMergeStyle.Always;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // barToolbar
            // 
            this.barToolbar.BarName = "ChildToolBar";
            this.barToolbar.DockCol = 0;
            this.barToolbar.DockRow = 0;
            this.barToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnNewIngredient, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnDeleteIngredient, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnCloneIngredient, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnPasteIngredient, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnCopyToClipboard, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnProperties, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnSave, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.buttonSaveAs, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnExpertSystemEdit, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu)});
            this.barToolbar.OptionsBar.AllowQuickCustomization = false;
            this.barToolbar.OptionsBar.DisableClose = true;
            this.barToolbar.OptionsBar.DisableCustomization = true;
            this.barToolbar.OptionsBar.DrawDragBorder = false;
            this.barToolbar.OptionsBar.MultiLine = true;
            this.barToolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barToolbar, "barToolbar");
            // 
            // btnNewIngredient
            // 
            resources.ApplyResources(this.btnNewIngredient, "btnNewIngredient");
            this.btnNewIngredient.Id = 428;
            this.btnNewIngredient.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNewIngredient.ImageOptions.ImageIndex")));
            this.btnNewIngredient.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N))));
            this.btnNewIngredient.Name = "btnNewIngredient";
            this.btnNewIngredient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewIngredient_ItemClick);
            // 
            // btnDeleteIngredient
            // 
            resources.ApplyResources(this.btnDeleteIngredient, "btnDeleteIngredient");
            this.btnDeleteIngredient.Id = 12;
            this.btnDeleteIngredient.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDeleteIngredient.ImageOptions.ImageIndex")));
            this.btnDeleteIngredient.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete))));
            this.btnDeleteIngredient.Name = "btnDeleteIngredient";
            this.btnDeleteIngredient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteIngredient_ItemClick);
            // 
            // btnCloneIngredient
            // 
            resources.ApplyResources(this.btnCloneIngredient, "btnCloneIngredient");
            this.btnCloneIngredient.Id = 18;
            this.btnCloneIngredient.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCloneIngredient.ImageOptions.ImageIndex")));
            this.btnCloneIngredient.Name = "btnCloneIngredient";
            this.btnCloneIngredient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCloneIngredient_ItemClick);
            // 
            // btnPasteIngredient
            // 
            resources.ApplyResources(this.btnPasteIngredient, "btnPasteIngredient");
            this.btnPasteIngredient.Id = 19;
            this.btnPasteIngredient.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnPasteIngredient.ImageOptions.ImageIndex")));
            this.btnPasteIngredient.Name = "btnPasteIngredient";
            this.btnPasteIngredient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPasteIngredient_ItemClick);
            // 
            // btnCopyToClipboard
            // 
            resources.ApplyResources(this.btnCopyToClipboard, "btnCopyToClipboard");
            this.btnCopyToClipboard.CategoryGuid = new System.Guid("f6a2f072-cab6-449d-b080-c41086cf151b");
            this.btnCopyToClipboard.Id = 7;
            this.btnCopyToClipboard.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCopyToClipboard.ImageOptions.ImageIndex")));
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopyToClipboard_ItemClick);
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Id = 17;
            this.btnProperties.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnProperties.ImageOptions.ImageIndex")));
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnProperties_ItemClick);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.CategoryGuid = new System.Guid("f6a2f072-cab6-449d-b080-c41086cf151b");
            this.btnSave.Id = 8;
            this.btnSave.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnSave.ImageOptions.ImageIndex")));
            this.btnSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S))));
            this.btnSave.Name = "btnSave";
            this.btnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSave_ItemClick);
            // 
            // buttonSaveAs
            // 
            resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
            this.buttonSaveAs.Id = 22;
            this.buttonSaveAs.ImageOptions.ImageIndex = ((int)(resources.GetObject("buttonSaveAs.ImageOptions.ImageIndex")));
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonSaveAs_ItemClick);
            // 
            // btnExpertSystemEdit
            // 
            resources.ApplyResources(this.btnExpertSystemEdit, "btnExpertSystemEdit");
            this.btnExpertSystemEdit.CategoryGuid = new System.Guid("f6a2f072-cab6-449d-b080-c41086cf151b");
            this.btnExpertSystemEdit.Id = 15;
            this.btnExpertSystemEdit.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnExpertSystemEdit.ImageOptions.ImageIndex")));
            this.btnExpertSystemEdit.Name = "btnExpertSystemEdit";
            this.btnExpertSystemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExpertSystemEdit_ItemClick);
            // 
            // barAndDockingController
            // 
            this.barAndDockingController.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager;
            // 
            // imageListButtons
            // 
            this.imageListButtons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.CategoryGuid = new System.Guid("f6a2f072-cab6-449d-b080-c41086cf151b");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // $this
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControlIngredients);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ColorantSetEditorForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ColorantSetEditorForm_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ColorantSetEditorForm_Closed);
            this.Load += new System.EventHandler(this.ColorantSetEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxColorantSetList)).EndInit();
            this.groupBoxColorantSetList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpectrumConditions)).EndInit();
            this.groupBoxSpectrumConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lookupSpectrumConditions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumConditionsDS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxColorantSetInfo)).EndInit();
            this.groupBoxColorantSetInfo.ResumeLayout(false);
            this.groupBoxColorantSetInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlIngredients)).EndInit();
            this.tabControlIngredients.ResumeLayout(false);
            this.tabBinders.ResumeLayout(false);
            this.tabWhiteBlack.ResumeLayout(false);
            this.tabColorants.ResumeLayout(false);
            this.tabAdditives.ResumeLayout(false);
            this.tabEffects.ResumeLayout(false);
            this.tabLeftOvers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		


		/// <summary>
		/// Prepares the grids and tabs, and then gets a colorant set by one of three routes: the
		/// new-set wizard, an open dialog, or the one Initialize already opened. A form that still
		/// has no set closes itself.
		/// </summary>
		private void ColorantSetEditorForm_Load(object sender, EventArgs e)
		{
			this.labelControlProgress.Visible = false;
			this.simpleButtonCalculateAllOpticalData.Enabled = true;
			// The calculate-all button is shown only to users who hold the CalculateAllOpticalData
			// permission.
			this.simpleButtonCalculateAllOpticalData.Visible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CalculateAllOpticalData);

			// Ensure docking works in all order frames / containers
			gridBinders.Dock = DockStyle.Fill;
			gridAdditives.Dock = DockStyle.Fill;
			gridColorants.Dock = DockStyle.Fill;
			gridEffects.Dock = DockStyle.Fill;
			gridWhiteBlack.Dock = DockStyle.Fill;
			gridLeftOvers.Dock = DockStyle.Fill;

			// The designer already selects tabBinders. Switching to tabColorants and back makes
			// SelectedPageChanged fire, which sets TaskController's current ingredient type and
			// color and the button captions for the binder tab.
			tabControlIngredients.Visible = true;
			tabControlIngredients.SelectedTabPage = tabColorants;
			tabControlIngredients.SelectedTabPage = tabBinders;
			if (TaskController.ColorantSet == null)
			{
				lblIndustryName.Text = "";
				lblSubIndustryName.Text = "";
				lblColorantSetName.Text = "";
			}

			groupBoxColorantSetList.Visible = false;

			// A new set needs two confirmed dialogs, properties and then save. Cancelling the save
			// dialog resets the set to null, and the form then closes below.
			if (editMode == COLORANTSET_EDITOR_MODE.NEW_COLORANTSET)
			{
				ColorantSetPropertiesForm propForm = new ColorantSetPropertiesForm();
				propForm.Mode = COLORANTSET_EDITOR_MODE.NEW_COLORANTSET;
				propForm.ShowLoadButton = true;
				if (propForm.ShowDialog() == DialogResult.OK)
				{
					TaskController.ColorantSet = propForm.ColorantSetBO;
					SaveColorantSetForm saveForm = new SaveColorantSetForm
					{
						ColorantSetBO = TaskController.ColorantSet,
						AllowNameChange = true
					};
					if (saveForm.ShowDialog() == DialogResult.OK)
					{
						TaskController.InitNewColorantSet(TaskController.ColorantSet);
					}
					else
					{
						TaskController.ColorantSet = null;
					}
				}
				propForm.Dispose();
			}
			else if (editMode == COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET && TaskController.ColorantSet == null)
			{
				// In edit mode with nothing opened by Initialize, the controller asks which set to
				// open; cancelling leaves ColorantSet null.
				TaskController.ToOpenColorantSet();
			}

			if (TaskController.ColorantSet == null)
			{
				// A form cannot close itself while its Load is still running. It is moved to a
				// zero-size rectangle above the screen and closed through BeginInvoke once Load
				// returns.
				this.Bounds = new Rectangle(0, -50, 0, 0);
				object[] parameters = { this, new EventArgs() };
				this.BeginInvoke(new EventHandler(OnDoClose), parameters);
			}

			TaskController.PreferredScientificEngineModel = ScientificEngineModel.NearestInterpolation;

			// The set's name goes in the window title only when the set has at least one
			// ColorantSet row.
			if (TaskController.ColorantSet != null)
				if (TaskController.ColorantSet.ColorantSet.Count > 0)
					this.Text += " [" + TaskController.ColorantSet.ColorantSet[0].Name + "]";

			gridBinders.BestFitColumns();
			gridAdditives.BestFitColumns();
			gridColorants.BestFitColumns();
			gridEffects.BestFitColumns();
			gridWhiteBlack.BestFitColumns();
			gridLeftOvers.BestFitColumns();
		}

		/// <summary>
		/// delayed call to enable form without data to close itself after its initialization
		/// </summary>
		private void OnDoClose(object sender, EventArgs e)
		{
			// Runs from the message loop after Load; ColorantSetClosing returns false at once for
			// a null set, so the form closes without a prompt.
			this.Close();
		}


		/// <summary>
		/// Keeps the header in step with TaskController. Each key matches one controller property,
		/// and only a non-null new value is acted on.
		/// </summary>
		void State_StateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.Key == "ColorantSet")
			{
				if (TaskController.ColorantSet != null)
				{
					// The header reads row 0 of the set's ColorantSet table, so the set is
					// expected to hold that row whenever it is assigned.
					lblIndustryName.Text = TaskController.ColorantSet.ColorantSet[0].GetIndustryOrDefault().DisplayName;
					lblSubIndustryName.Text = TaskController.ColorantSet.ColorantSet[0].GetSubIndustryOrDefault().DisplayName;
					lblColorantSetName.Text = TaskController.ColorantSet.ColorantSet[0].Name;
								
					// Fires on every assignment of the set, including the self-assignment in
					// btnProperties_ItemClick, so the missing-binder warning can show again.
					if (!TaskController.ColorantSet.CheckDefaultBinder())
					{
						MessageBoxHelper.Instance.Warning("NO_DEFAULT_BINDER_SPECIFIED");
					}
				}
			}
			else if (e.Key == "SpectrumConditions")
			{
				if (TaskController.SpectrumConditions != null)
				{
					OnSpectrumConditionsChanged();
				}
			}
			else if (e.Key == "SelectedSpectrumCondition")
			{
				if (TaskController.SelectedSpectrumCondition != null)
				{
					// Setting EditValue raises lookupSpectrumConditions_EditValueChanged, which
					// ignores an OID equal to the selected one, so the two don't loop.
					lookupSpectrumConditions.EditValue = TaskController.SelectedSpectrumCondition.SpectrumConditions_OID;
					// A different spectrum condition clears the selected backing.
					TaskController.SelectedBacking = null;
				}
			}
		}


		/// <summary>
		/// Refreshes origin info before rebinding, since the lookup shows the OriginInfo column;
		/// BestFit then widens the columns to the new text.
		/// </summary>
		private void OnSpectrumConditionsChanged()
		{
			TaskController.SpectrumConditions.UpdateOriginInfo();
			lookupSpectrumConditions.Properties.DataSource = TaskController.SpectrumConditions.SpectrumConditions;
			lookupSpectrumConditions.Properties.BestFit();
		}


		/// <summary>
		/// A set with no binder has to start with one, so its first new ingredient goes through the
		/// guided binder, white and black steps instead of the ordinary add.
		/// </summary>
		private void btnNewIngredient_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (TaskController.ColorantSet == null)
			{
				return;
			}

			Cursor = Cursors.WaitCursor;
			if (!TaskController.ColorantSet.HasBinder)
			{
				// False means the binder dialog was left without creating a binder; nothing is
				// saved in that case.
				if (!NewIngredientForEmptyColorantSet())
				{
					Cursor = Cursors.Default;
					return;
				}
				TaskController.SaveColorantSet();
				tabControlIngredients.SelectedTabPageIndex = 0;
				MessageBoxHelper.Instance.InformationWithCaption("ADD_SAMPLES_FOR_DEFAULT_BINDER", "NEED_OPTICAL_DATA_FOR_BINDER");
				Cursor = Cursors.Default;
				return;
			}

			// The ordinary path adds a grid row and hands its DataRowView to the controller's
			// new-ingredient dialog.
			IngredientsGrid grid = GetActiveIngredientGrid();
			grid.gridView.AddNewRow();
			// The row's data-source index is kept here, because view row handles change on
			// RefreshData, and it is used below to find the row again.
			int rowHandle = grid.gridView.GetDataSourceRowIndex(GridControl.NewItemRowHandle);
			CurrencyManager cm = (CurrencyManager)this.BindingContext[grid.gridView.DataSource, ""];
			// The binding context's current item for the grid's data source is the freshly added
			// row, which ToNewIngredient then edits.
			TaskController.SelectedIngredient = cm.Current as DataRowView;
			TaskController.ForceAsDefaultIngredient = ColorGroup.None;
			TaskController.ToNewIngredient();

			grid.gridView.RefreshData();
			// Scans every view row for the one whose data-source index matches the saved one, e.g.
			// a new row at source index 12 shown at view row 3 gets focus on row 3.
			for (int i = 0; i < grid.gridView.RowCount; i++)
			{
				if (rowHandle == grid.gridView.GetDataSourceRowIndex(i))
				{
					grid.gridView.FocusedRowHandle = i;
				}
			}
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Guides the first ingredients of an empty set: a default binder on tab 0, then optional
		/// default white and black on tab 1 (white/black). Returns false only when no binder was
		/// created; cancelling a later step still returns true, since the binder already exists.
		/// </summary>
		private bool NewIngredientForEmptyColorantSet()
		{
			// A binder can only be added on the binder tab, so the user is told and the tab is
			// switched first.
			if (tabControlIngredients.SelectedTabPageIndex != 0)
			{
				MessageBoxHelper.Instance.InformationWithCaption("ADD_DEFAULT_BINDER", "NEW_COLORANT_SET_STEP1");
				tabControlIngredients.SelectedTabPageIndex = 0;
			}

			IngredientsGrid grid = GetActiveIngredientGrid();

			grid.gridView.AddNewRow();
			CurrencyManager cm2 = (CurrencyManager)this.BindingContext[grid.gridView.DataSource, ""];
			TaskController.SelectedIngredient = cm2.Current as DataRowView;
			TaskController.ForceAsDefaultIngredient = ColorGroup.Binder;
			TaskController.ToNewIngredient();

			// The controller dialog may have been cancelled, leaving the set without a binder.
			if (!TaskController.ColorantSet.HasBinder)
			{
				return false;
			}

			// The white step runs only when the set is flagged to work with a default white.
			if (TaskController.ColorantSet.ColorantSet[0].WorkWithDefaultWhite)
			{
				if (MessageBoxHelper.Instance.OKCancelQuestion("ADD_DEFAULT_WHITE") == DialogResult.Cancel)
				{
					return true;
				}
				// Tab index 1 is tabWhiteBlack in the TabPages order, so the active grid becomes
				// the white/black grid.
				tabControlIngredients.SelectedTabPageIndex = 1;
				grid = GetActiveIngredientGrid();
				grid.gridView.AddNewRow();
				cm2 = (CurrencyManager)this.BindingContext[grid.gridView.DataSource, ""];
				TaskController.SelectedIngredient = cm2.Current as DataRowView;
				TaskController.ForceAsDefaultIngredient = ColorGroup.White;
				TaskController.ToNewIngredient();

				// When no white was created, the black step is skipped and the binder alone is
				// kept.
				if (!TaskController.ColorantSet.HasColorant(ColorGroup.White))
				{
					return true;
				}
			}

			if (TaskController.ColorantSet.ColorantSet[0].WorkWithDefaultBlack)
			{
				if (MessageBoxHelper.Instance.OKCancelQuestion("ADD_DEFAULT_BLACK") == DialogResult.Cancel)
				{
					return true;
				}
				tabControlIngredients.SelectedTabPageIndex = 1;
				grid = GetActiveIngredientGrid();
				grid.gridView.AddNewRow();
				cm2 = (CurrencyManager)this.BindingContext[grid.gridView.DataSource, ""];
				TaskController.SelectedIngredient = cm2.Current as DataRowView;
				TaskController.ForceAsDefaultIngredient = ColorGroup.Black;
				TaskController.ToNewIngredient();
			}
			return true;
		}


		/// <summary>
		/// Deletes the rows selected in the visible grid after a confirmation, together with any
		/// calibration samples that use them if the user agrees, and then rebuilds the spectrum
		/// conditions.
		/// </summary>
		private void btnDeleteIngredient_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				DevExpress.XtraGrid.Views.Grid.GridView gridView = GetActiveIngredientGrid().gridView;
				if (gridView.SelectedRowsCount == 0)
				{
					MessageBoxHelper.Instance.Information("NO_INGREDIENT_SELECTION_FOR_DELETION");
					return;
				}
				// The selected row handles are read before the confirmation, while the selection
				// still matches what the user saw.
				int[] ids = gridView.GetSelectedRows();

				if (DialogResult.No == MessageBoxHelper.Instance.YesNoQuestion("DELETING_INGREDIENTS_ARE_YOU_SURE"))
				{
					return;
				}

				ColorantSetBO colorantSet = TaskController.ColorantSet;

				// The set's calibration samples are loaded once and shared by each
				// DeleteIngredient call, so samples deleted for one ingredient stay deleted for
				// the next.
				CalibrationSampleBO calibrationSampleBo = new CalibrationSampleBO();

				calibrationSampleBo.SetCalibrationSamplesByColorantSet(colorantSet.ColorantSet_OID);

				// Walking from the last selected handle back to the first means a removal can only
				// shift rows the loop has already passed.
				for (int i = ids.Length - 1; i >= 0; i--)
				{
					DeleteIngredient(gridView.GetDataRow(ids[i]) as ColorantSetDS.IngredientRow, colorantSet, calibrationSampleBo);
				}
				// Removed ingredients can take the last use of a spectrum condition with them, so
				// the list of conditions is rebuilt.
				UpdateSpectrumConditions(colorantSet);
			}
			catch (Exception ex)
			{
				Logger?.Error("Error during ingredient deletion.", ex);
				throw;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}


		/// <summary>
		/// Deletes one ingredient, refusing protected defaults. When calibration samples use it,
		/// the user chooses between deleting those samples too or keeping the ingredient.
		/// </summary>
		private static void DeleteIngredient(ColorantSetDS.IngredientRow ingredientRow, ColorantSetBO colorantSet, CalibrationSampleBO calibrationSampleBo)
		{
			if (ingredientRow == null)
			{
				return;
			}

			// A default binder is never deleted. A default white or black is refused only while
			// the set holds more than one of that color: with WhiteCount 2 the default white
			// stays, with WhiteCount 1 it can go.
			if (ingredientRow.IsDefaultBinder() ||
				(ingredientRow.IsDefaultWhite() && colorantSet.WhiteCount > 1) || (ingredientRow.IsDefaultBlack() && colorantSet.BlackCount > 1))
			{
				MessageBoxHelper.Instance.InformationWithCaption("TO_DELETE_BINDER_SET_OTHER_AS_DEFAULT", "CANNOT_DELETE_DEFAULT_BINDER");
				return;
			}

			Guid ingredientOid = ingredientRow.Ingredient_OID;

			// Answering No keeps both the samples and the ingredient, so the ingredient is not
			// removed.
			if (calibrationSampleBo.IsIngredientUsed(ingredientOid))
			{
				if (MessageBoxHelper.Instance.YesNoQuestion("DELETE_CALIBRATION_SAMPLES_AS_WELL") == DialogResult.No)
				{
					return;
				}

				// Each recipe row that names the ingredient deletes its whole sample. The RowState
				// checks skip rows already deleted for an earlier ingredient in the same pass.
				foreach (SampleDS.SolidRecipeRow solidRecipeRow in calibrationSampleBo.SolidRecipe)
				{
					if (solidRecipeRow.RowState != DataRowState.Deleted && solidRecipeRow.Ingredient_OID == ingredientOid)
					{
						var sampleRow = solidRecipeRow.SampleRow;

						if(sampleRow != null && sampleRow.RowState != DataRowState.Deleted)
						{
							sampleRow.Delete();
						}
					}
				}

				// The sample deletions are saved before the ingredient is removed from the set.
				using (SampleDO sampleDo = new SampleDO())
				{
					sampleDo.SaveSamples(calibrationSampleBo);
				}
			}

			colorantSet.RemoveIngredient_ByIngredient_OID(ingredientOid);
		}


		/// <summary>
		/// Recomputes which spectrum conditions the set uses and keeps the user's selection when it
		/// still exists.
		/// </summary>
		private void UpdateSpectrumConditions(ColorantSetBO colorantSet)
		{
			// Rows marked Deleted stay in the table until saved, so they are left out of the
			// count.
			int ingredientCount = 0;
			foreach (var row in colorantSet.Ingredient)
			{
				if (row.RowState == DataRowState.Deleted)
				{
					continue;
				}
				ingredientCount++;
			}

			// An empty set falls back to the current spectrometer driver's conditions and selects
			// the first, or none when the driver gives none.
			if (ingredientCount == 0)
			{
				TaskController.SpectrumConditions = new SpectrumConditionsBO(Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions);

				if (TaskController.SpectrumConditions.SpectrumConditions.Count > 0)
				{
					TaskController.SelectedSpectrumCondition = TaskController.SpectrumConditions.SpectrumConditions.Rows[0] as SpectrumConditionsDS.SpectrumConditionsRow;
				}
				else
				{
					TaskController.SelectedSpectrumCondition = null;
				}
				return;
			}

			// A set that still has ingredients needs a selected spectrum condition here, since its
			// OID is read without a null check.
			Guid oldId = TaskController.SelectedSpectrumCondition.SpectrumConditions_OID;
			TaskController.SetUniqueSpectrumConditions(colorantSet);

			var newFound = TaskController.SpectrumConditions.SpectrumConditions.FindBySpectrumConditions_OID(oldId);

			// When the old condition is gone after the rebuild, the first remaining one is
			// selected instead.
			if (newFound == null)
			{
				TaskController.SelectedSpectrumCondition = TaskController.SpectrumConditions.SpectrumConditions[0];
			}
			else
			{
				TaskController.SelectedSpectrumCondition = newFound;
			}
		}


		/// <summary>
		/// Copies the selected ingredients to the clipboard as text: a fixed prefix, a '|'
		/// separator and the compressed cloned dataset, the form btnPasteIngredient_ItemClick
		/// expects.
		/// </summary>
		private void btnCloneIngredient_ItemClick(object sender, ItemClickEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DevExpress.XtraGrid.Views.Grid.GridView gridView = GetActiveIngredientGrid().gridView;

			if (gridView.SelectedRowsCount == 0)
			{
				MessageBoxHelper.Instance.Information("NO_INGREDIENT_SELECTION_FOR_PASTE");
				Cursor = Cursors.Default;
				return;
			}

			ColorantSetBO colorantSet = TaskController.ColorantSet;

			// The filter is removed so the clone reads unfiltered data. It is reapplied after the
			// try block, so it comes back after a failure as well.
			try
			{
				// work on unfiltered data
				colorantSet.RemoveFilter();

				int[] ids = gridView.GetSelectedRows();
				Guid[] ingredientsOids = new Guid[ids.Length];
				for (int i = 0; i < ids.Length; i++)
				{
					ingredientsOids[i] = ((ColorantSetDS.IngredientRow)gridView.GetDataRow(ids[i])).Ingredient_OID;
				}

				// Cloning works from ingredient OIDs, so the view's row handles are translated
				// into OIDs first.
				ColorantSetDS clonedIngredients = ColorantSetBO.CloneIngredients(colorantSet, ingredientsOids);
				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject("{6A20F0D0-6947-41B5-8897-BDA588ABC498}|" + StreamCompressor.Compress(clonedIngredients), true);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			colorantSet.ApplyFilter(TaskController.SelectedSpectrumCondition);
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Pastes ingredients copied by the clone button into the open set. The target type comes
		/// from the current tab, and the user may be asked to confirm a new type or color.
		/// </summary>
		private void btnPasteIngredient_ItemClick(object sender, ItemClickEventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			// This first check only catches a clipboard that has data but no text. A null result
			// goes on to the second read, where the else branch resets the cursor.
			IDataObject iData3 = Clipboard.GetDataObject();

			if (iData3 != null && !iData3.GetDataPresent(DataFormats.Text))
			{
				MessageBoxHelper.Instance.Information("NO_INGREDIENTS_TO_PASTE");
				Cursor = Cursors.Default;
				return;
			}

			IDataObject iData = Clipboard.GetDataObject();

			if (iData != null)
			{
				string s = ((string)iData.GetData(DataFormats.Text)).Trim();
				// Text that lacks the clone prefix is treated as having nothing to paste.
				if (!s.StartsWith("{6A20F0D0-6947-41B5-8897-BDA588ABC498}"))
				{
					MessageBoxHelper.Instance.Information("NO_INGREDIENTS_TO_PASTE");
					Cursor = Cursors.Default;
					return;
				}
				try
				{
					// Index 1 of the split is the compressed dataset that follows the prefix.
					ColorantSetDS clonedIngredients = StreamCompressor.DeCompressToDataSet<ColorantSetDS>(s.Split('|')[1]);
					// The type and color checks that follow use only the first pasted ingredient.
					int ingrType = clonedIngredients.Ingredient[0].IngredientType;
					IngredientType targetIngrType = TaskController.CurrentIngredientType;
					IngredientColor targetIngrColor = TaskController.CurrentIngredientColor;
					var ingredientRow = clonedIngredients.Ingredient[0];
					// Despite its name, this flag is true when the color does not fit the target
					// tab: a white or black pasted into the Colored tab, or a colored ingredient
					// pasted into the White/Black tab.
					bool isCorrectColor = (targetIngrColor == IngredientColor.Colored && (ingredientRow.IsBlack() || ingredientRow.IsWhite())) ||
						(targetIngrColor == IngredientColor.WhiteBlack && !ingredientRow.IsBlack() && !ingredientRow.IsWhite());

					// The retype step runs when the pasted type differs from the tab's type, or
					// when a colorant's color does not fit the tab.
					if (ingrType != (int)targetIngrType || (targetIngrType == IngredientType.Colorant && isCorrectColor))
					{
						EditIngredientTypeForm editIngredientTypeForm = new EditIngredientTypeForm();
						editIngredientTypeForm.IsPasteMode = true;
						editIngredientTypeForm.IngredientRow = ingredientRow;
						editIngredientTypeForm.TargetIngredientType = TaskController.CurrentIngredientType;
						editIngredientTypeForm.TargetIngredientColor = targetIngrColor;
						// Only colorant and effect-pigment targets show the dialog, where cancel
						// aborts the paste. Other targets are retyped without asking.
						if (targetIngrType == IngredientType.Colorant || targetIngrType == IngredientType.Effectpigment)
						{
							if (editIngredientTypeForm.ShowDialog() == DialogResult.Cancel)
							{
								Cursor = Cursors.Default;
								return;
							}
						}
						ingredientRow.IngredientType = (int)targetIngrType;
						// A row retyped into a binder gets Conc 0, BindConc 100, ColorGroup 0 and
						// Effect 0. A row retyped into a leftover only has ColorGroup and Effect
						// cleared.
						if (ingredientRow.IngredientType == (int)IngredientType.Binder)
						{
							ingredientRow.Conc = 0.0;
							ingredientRow.BindConc = 100;
							ingredientRow.ColorGroup = 0;
							ingredientRow.Effect = 0;
						}
						else if (ingredientRow.IngredientType == (int)IngredientType.Leftover)
						{
							ingredientRow.ColorGroup = 0;
							ingredientRow.Effect = 0;
						}
					}
					// A pasted ingredient never keeps its recommendation or DALTELIX approval. Its
					// visibility is set to the current default user group.
					var status = ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>();
					// Every pasted row is changed here, not just the first.
					foreach (var pastedRow in clonedIngredients.Ingredient)
					{
						pastedRow.Recommended = false;
						pastedRow.ApprovedForDALTELIX = false;
						pastedRow.Visibility = (int)status.DefaultIngredientUserGroupVisibility.TypeEnum;
					}

					((ColorantSetDS)TaskController.ColorantSet).Viscosity.Merge(clonedIngredients.Viscosity);
					((ColorantSetDS)TaskController.ColorantSet).OpticalData.Merge(clonedIngredients.OpticalData);
					((ColorantSetDS)TaskController.ColorantSet).Ingredient.Merge(clonedIngredients.Ingredient);
					((ColorantSetDS)TaskController.ColorantSet).SpectrumConditions.Merge(clonedIngredients.SpectrumConditions);
					TaskController.SpectrumConditions.Merge(clonedIngredients.SpectrumConditions);
					TaskController.SpectrumConditions = TaskController.SpectrumConditions; // raises the SpectrumConditions state change

					// Each pasted ingredient is linked to the set's single ColorantSet row with a
					// new sequential GUID, which places it in this set.
					foreach (var newIngredient in clonedIngredients.Ingredient)
					{
						((ColorantSetDS)TaskController.ColorantSet).ColorantSet_Ingredient.AddColorantSet_IngredientRow(SequentialGuidCreator.NewGuid(),
							((ColorantSetDS)TaskController.ColorantSet).ColorantSet[0], newIngredient, false);
					}
					// The clipboard is cleared after a good paste, so a second paste reports that
					// there is nothing to paste.
					Clipboard.Clear();
					Cursor = Cursors.Default;
				}
				catch (Exception ex)
				{
					Logger?.Error(ex.Message, ex);
					Cursor = Cursors.Default;
				}
			}
			else
			{
				Cursor = Cursors.Default;
			}
		}


		/// <summary>
		/// Opening the expert-system editor requires an open set; without one the user is told and
		/// nothing else happens.
		/// </summary>
		private void btnExpertSystemEdit_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (TaskController.ColorantSet == null)
			{
				MessageBoxHelper.Instance.InformationWithCaption("OPEN_COLORANT_SET_FIRST_BEFORE_EDIT_EXPERT_SYSTEM", "NO_COLORANT_SET_OPENED");
				return;
			}

			Cursor = Cursors.WaitCursor;
			TaskController.ToEditExpertSystem();
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Loads the expert data for the open set into the controller and copies the set, formatted
		/// together with that data, to the clipboard as text.
		/// </summary>
		private void btnCopyToClipboard_ItemClick(object sender, ItemClickEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			TaskController.setExpertData(TaskController.ColorantSet.ColorantSet_OID);
			Clipboard.SetDataObject(TaskController.ColorantSet.ToClipboardString(TaskController.ExpertData), true);
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Edits the open set's properties in a modal dialog. Confirming recomputes the color
		/// preview and refreshes the header and the white/black new button.
		/// </summary>
		private void btnProperties_ItemClick(object sender, ItemClickEventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			if (TaskController.ColorantSet != null)
			{
				ColorantSetPropertiesForm propForm = new ColorantSetPropertiesForm();
				propForm.Mode = COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET;
				propForm.ColorantSetBO = TaskController.ColorantSet;
				propForm.ColorantSetRow = TaskController.ColorantSet.ColorantSet[0];
				propForm.ShowLoadButton = false;
				if (propForm.ShowDialog() == DialogResult.OK)
				{
					this.colorPreviewCalculator.CalculateColorPreview(TaskController.ColorantSet, false);
					// Reassigning the same set raises the "ColorantSet" state change, so
					// State_StateChanged redraws the header labels.
					TaskController.ColorantSet = TaskController.ColorantSet;
					UpdateBtnNewWhiteBlackEnabled();
				}
				propForm.Dispose();
			}
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Saves only when a set is open, the active grid accepts its pending edit and every
		/// validated grid passes; a missing default binder blocks the save with a warning.
		/// </summary>
		private void btnSave_ItemClick(object sender, ItemClickEventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			// The && order matters: FinalizeEditing commits the grid edit before ValidateGrids
			// checks it.
			if (TaskController.ColorantSet != null && GetActiveIngredientGrid().FinalizeEditing() && ValidateGrids())
			{
				if (!TaskController.ColorantSet.CheckDefaultBinder())
				{
					MessageBoxHelper.Instance.Warning("NO_DEFAULT_BINDER_SPECIFIED");
					Cursor = Cursors.Default;
					return;
				}

				// The modification date is stamped in UTC just before the save.
				TaskController.ColorantSet.ColorantSet[0].ModificationDate = DateTime.UtcNow;
				TaskController.SaveColorantSet();

				System.Threading.Thread.Sleep(200);
			}

			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Setting Cancel to true keeps the form open.
		/// </summary>
		private void ColorantSetEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = ColorantSetClosing();
		}

		/// <summary>
		/// Detaches from the controller's state events, which Initialize attached.
		/// </summary>
		private void ColorantSetEditorForm_Closed(object sender, EventArgs e)
		{
			TaskController.State.StateChanged -= State_StateChanged;
		}

		/// <summary>
		/// Returns true to keep the form open. A null set or one without changes closes at once; a
		/// changed set asks Yes/No/Cancel.
		/// </summary>
		private bool ColorantSetClosing()
		{
			if (TaskController.ColorantSet == null)
			{
				return false;
			}

			// Commits any cell still being edited so HasChanges sees it.
			GetActiveIngredientGrid().FinalizeEditing();

			if (TaskController.ColorantSet.HasChanges())
			{
				DialogResult dlgResult = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("DO_YOU_WANT_TO_SAVE_COLORANT_SET", "CLOSING_COLORANT_SET");
				// Cancel keeps the form, No closes and discards, and Yes closes only when the
				// grids validate and the save runs.
				if (dlgResult == DialogResult.Cancel)
				{
					return true;
				}
				else if (dlgResult == DialogResult.No)
				{
					return false;
				}

				if (!ValidateGrids())
				{
					return true;
				}
				TaskController.SaveColorantSet();
			}
			return false;
		}


		/// <summary>
		/// Checks the grids in a fixed order (binders, white/black, colorants, effects, additives)
		/// and stops at the first that fails, showing its tab so the user sees the error. The
		/// leftovers grid is not checked here.
		/// </summary>
		private bool ValidateGrids()
		{
			//=== Binders ===
			if (!gridBinders.ValidateGrid())
			{
				tabControlIngredients.SelectedTabPage = tabBinders;
				return false;
			}
			//=== Colorant (white) ===
			//=== Colorant (black) ===
			if (!gridWhiteBlack.ValidateGrid())
			{
				tabControlIngredients.SelectedTabPage = tabWhiteBlack;
				return false;
			}
			//=== Colorant (color only) ===
			if (!gridColorants.ValidateGrid())
			{
				tabControlIngredients.SelectedTabPage = tabColorants;
				return false;
			}
			//=== Effect ===
			if (!gridEffects.ValidateGrid())
			{
				tabControlIngredients.SelectedTabPage = tabEffects;
				return false;
			}
			//=== Additives ===
			if (!gridAdditives.ValidateGrid())
			{
				tabControlIngredients.SelectedTabPage = tabAdditives;
				return false;
			}
			return true;
		}


		/// <summary>
		/// Before switching to colorant-set list editing, unsaved changes must be saved. Here No
		/// aborts as Cancel does, unlike on close, so the switch never drops changes.
		/// </summary>
		private void buttonEditColorantSetList_Click(object sender, EventArgs e)
		{
			if (TaskController.ColorantSet == null)
			{
				return;
			}

			GetActiveIngredientGrid().FinalizeEditing();
			if (TaskController.ColorantSet.HasChanges())
			{
				DialogResult dlgResult = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("DO_YOU_WANT_TO_SAVE_COLORANT_SET", "");
				if (dlgResult == DialogResult.Cancel || dlgResult == DialogResult.No)
				{
					return;
				}
				if (!ValidateGrids())
				{
					return;
				}
				TaskController.SaveColorantSet();
			}
			TaskController.ToEditColorantSet();
		}


		/// <summary>
		/// Only the grid on the selected tab page is visible, so visibility tells which grid is
		/// active. The checks run in a fixed order.
		/// </summary>
		private IngredientsGrid GetActiveIngredientGrid()
		{
			if (gridBinders.Visible)
			{
				return gridBinders;
			}
			else if (gridWhiteBlack.Visible)
			{
				return gridWhiteBlack;
			}
			else if (gridColorants.Visible)
			{
				return gridColorants;
			}
			else if (gridAdditives.Visible)
			{
				return gridAdditives;
			}
			else if (gridEffects.Visible)
			{
				return gridEffects;
			}
			else if (gridLeftOvers.Visible)
			{
				return gridLeftOvers;
			}
			// Reached when no grid is visible, such as before the tab control has shown a page.
			throw new ApplicationException("GetActiveIngredientGrid: cannot get active IngredientGrid");
		}


		/// <summary>
		/// Keeps the user on the first grid that is invalid, then records the active grid's type
		/// and color in the controller and relabels and enables the toolbar for that type.
		/// </summary>
		private void tabControlIngredients_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
			// The same order as the grid checks; the first invalid grid's tab is forced back into
			// view.
			if (!gridBinders.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabBinders;
			}
			else if (!gridWhiteBlack.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabWhiteBlack;
			}
			else if (!gridColorants.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabColorants;
			}
			else if (!gridAdditives.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabAdditives;
			}
			else if (!gridEffects.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabEffects;
			}
			else if (!gridLeftOvers.IsValid)
			{
				tabControlIngredients.SelectedTabPage = tabLeftOvers;
			}

			// These two controller values set the target type and color for a later paste and the
			// white/black rule in UpdateBtnNewWhiteBlackEnabled.
			TaskController.CurrentIngredientType = GetActiveIngredientGrid().IngredientType;
			TaskController.CurrentIngredientColor = GetActiveIngredientGrid().IngredientColor;

			// Colorants have two tabs, so the color decides between white/black and colored
			// captions.
			switch (TaskController.CurrentIngredientType)
			{
			case IngredientType.Additive:
				btnNewIngredient.Caption = literals.GetLiteral("NEW_ADDITIVE") + "...";
				btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_ADDITIVE") + "...";
				btnCloneIngredient.Caption = literals.GetLiteral("CLONE_ADDITIVE");
				break;
			case IngredientType.Binder:
				btnNewIngredient.Caption = literals.GetLiteral("NEW_BINDER") + "...";
				btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_BINDER") + "...";
				btnCloneIngredient.Caption = literals.GetLiteral("CLONE_BINDER");
				break;
			case IngredientType.Colorant:
				if (TaskController.CurrentIngredientColor == IngredientColor.WhiteBlack)
				{
					btnNewIngredient.Caption = literals.GetLiteral("NEW_WHITE_BLACK") + "...";
					btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_WHITE_BLACK") + "...";
					btnCloneIngredient.Caption = literals.GetLiteral("CLONE_WHITE_BLACK");
				}
				else
				{
					btnNewIngredient.Caption = literals.GetLiteral("NEW_COLORANT") + "...";
					btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_COLORANT") + "...";
					btnCloneIngredient.Caption = literals.GetLiteral("CLONE_COLORANT");
				}
				break;
			case IngredientType.Effectpigment:
				btnNewIngredient.Caption = literals.GetLiteral("NEW_EFFECT") + "...";
				btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_EFFECT") + "...";
				btnCloneIngredient.Caption = literals.GetLiteral("CLONE_EFFECT");
				break;
			case IngredientType.Leftover:
				btnNewIngredient.Caption = literals.GetLiteral("NEW_LEFTOVER") + "...";
				btnDeleteIngredient.Caption = literals.GetLiteral("DELETE_LEFTOVER") + "...";
				btnCloneIngredient.Caption = literals.GetLiteral("CLONE_LEFTOVER");
				break;
			}

			// On the leftovers tab the new, delete, clone and paste buttons all follow the
			// AllowLeftoverWrite permission; the other tabs enable them, with new following the
			// white/black rule.
			if (TaskController.CurrentIngredientType == IngredientType.Leftover)
			{
				var allowLeftoverWrite = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AllowLeftoverWrite);

				btnNewIngredient.Enabled = allowLeftoverWrite;
				btnDeleteIngredient.Enabled = allowLeftoverWrite;
				btnCloneIngredient.Enabled = allowLeftoverWrite;
				btnPasteIngredient.Enabled = allowLeftoverWrite;
			}
			else
			{
				UpdateBtnNewWhiteBlackEnabled();
				btnDeleteIngredient.Enabled = true;
				btnCloneIngredient.Enabled = true;
				btnPasteIngredient.Enabled = true;
			}
		}

		/// <summary>
		/// On the white/black tab new ingredients are allowed only when the set works with a
		/// default white or a default black. The new button on the other tabs is always enabled.
		/// </summary>
		private void UpdateBtnNewWhiteBlackEnabled()
		{
			if (TaskController.CurrentIngredientType == IngredientType.Colorant && TaskController.CurrentIngredientColor == IngredientColor.WhiteBlack)
			{
				btnNewIngredient.Enabled = TaskController.ColorantSet.IsWorkWithDefaultBlack || TaskController.ColorantSet.IsWorkWithDefaultWhite;
			}
			else
			{
				btnNewIngredient.Enabled = true;
			}
		}

		private void lookupSpectrumConditions_EditValueChanged(object sender, EventArgs e)
		{
			// The lookup is bound to SpectrumConditions_OID, so EditValue is a Guid or null here. The
			// controller is updated only when the value really changed, so setting the lookup from
			// the controller does not loop back.
			if (!(lookupSpectrumConditions.EditValue is Guid newOid))
			{
				return;
			}
			if (TaskController.SelectedSpectrumCondition == null || newOid != TaskController.SelectedSpectrumCondition.SpectrumConditions_OID)
			{
				TaskController.SelectedSpectrumCondition = TaskController.SpectrumConditions.SpectrumConditions.FindBySpectrumConditions_OID(newOid);
			}
		}


		/// <summary>
		/// Runs a normal save first. If changes remain because the save was refused or validation
		/// failed, Save As stops.
		/// </summary>
		private void buttonSaveAs_ItemClick(object sender, ItemClickEventArgs e)
		{
			btnSave_ItemClick(sender, e); //To save before save as
			if (TaskController.ColorantSet?.HasChanges() == true)
			{
				return;
			}
			SaveColorantSetForm saveAsForm = new SaveColorantSetForm();
			saveAsForm.AllowNameChange = true;
			saveAsForm.ShowCalibrationSamplesQuestion = true;
			// The dialog edits a copy built from the open set, so a name or folder change there
			// leaves the open set as it is.
			ColorantSetBO colorantSetToSave = new ColorantSetBO(TaskController.ColorantSet);
			saveAsForm.ColorantSetBO = colorantSetToSave;

			if (saveAsForm.ShowDialog(this) == DialogResult.OK)
			{
				// The clone is made from the OID of that copy, with the name and folder from the
				// dialog and, when the user chose so, the calibration samples.
				ColorantSets.CloneColorantSet(colorantSetToSave.ColorantSet_OID,
					colorantSetToSave.ColorantSet[0].Name,
					colorantSetToSave.ColorantSet[0].Folder_OID,
					saveAsForm.IncludingCalibrationSamples);
			}

			saveAsForm.Dispose();
		}

		/// <summary>
		/// An async void event handler; exceptions rethrown by the calculation surface on the UI
		/// thread.
		/// </summary>
		private async void simpleButtonCalculateAllOpticalData_Click(object? sender, EventArgs e)
		{
			await CalculateAllOpticalDataAsync().ConfigureAwait(false);
		}


		/// <summary>
		/// Runs the service calculation for the open set and the selected spectrum condition,
		/// reports warnings or success, and then reloads the set so the grids show the new data.
		/// </summary>
		private async Task CalculateAllOpticalDataAsync()
		{
			// The flag blocks a second run while one is in progress.
			if (AllOpticalDataCalculationInProgress)
			{
				this.Logger.Debug("Calculation of all optical data is already in progress. No action.");
				return;
			}

			this.Logger.Debug("Start of calculation of all optical data.");

			try
			{
				AllOpticalDataCalculationInProgress = true;
				Cursor = Cursors.WaitCursor;

				// The OIDs are captured before the await, so the reload below targets the same set
				// and condition.
				var colorantSetOid = TaskController!.ColorantSet!.ColorantSet_OID;
				var spectrumConditionOid = TaskController!.SelectedSpectrumCondition!.SpectrumConditions_OID;

				// ConfigureAwait(true) resumes on the UI thread, which the message boxes and the
				// controller calls after it need.
				var warnings = await this.ColorantSetEditorFormService
					.CalculateAllOpticalDataAsync(
						colorantSetOid,
						spectrumConditionOid,
						CancellationToken.None)
					.ConfigureAwait(true);

				if (warnings.Count > 0)
				{
					MessageBoxHelper.Instance.Warning($"{LiteralsResx.ErrorDuringOpticalDataCalculation}:\n{ColibriWarningExtensions.ToString(warnings)}");
				}
				else
				{
					MessageBoxHelper.Instance.Information($"{LiteralsResx.Success}");
				}

				// The set is read again and reopened, and the same spectrum condition is selected
				// again, so the grids pick up the newly calculated optical data.
				ColorantSetBO colorantSetBo = ColorantSets.GetColorantSetBo(colorantSetOid);
				TaskController.OpenColorantSet(colorantSetBo);
				TaskController.SelectSpectrumCondition(spectrumConditionOid);
			}
			catch (AggregateException ae)
			{
				// A single ApplicationException is shown to the user as an error. Any other
				// failure is logged and rethrown.
				if (ae.InnerExceptions.Count == 1 && ae.InnerExceptions.First() is ApplicationException)
				{
					MessageBoxHelper.Instance.Error($"{LiteralsResx.ErrorDuringOpticalDataCalculation}: {ae.InnerExceptions.First().Message}");
				}
				else
				{
					Logger.Error("Calculation of all optical data failed:", ae);
					throw;
				}
			}
			finally
			{
				// Clears the flag even after a failure, which hides the progress label and enables
				// the button again.
				AllOpticalDataCalculationInProgress = false;
				Cursor = Cursors.Default;
			}
		}


		private readonly IColorPreviewCalculator colorPreviewCalculator;

		/// <summary>
		/// Backing field; set it through AllOpticalDataCalculationInProgress so the UI stays in
		/// step.
		/// </summary>
		private bool allOpticalDataCalculationInProgress = false;

		/// <summary>
		/// Setting it also shows the red progress label and disables the calculate button for as
		/// long as it is true.
		/// </summary>
		private bool AllOpticalDataCalculationInProgress
		{
			get
			{
				return this.allOpticalDataCalculationInProgress;
			}
			set
			{
				this.allOpticalDataCalculationInProgress = value;
				this.labelControlProgress.Visible = this.allOpticalDataCalculationInProgress;
				this.simpleButtonCalculateAllOpticalData.Enabled = !this.allOpticalDataCalculationInProgress;
			}
		}
	}
}
