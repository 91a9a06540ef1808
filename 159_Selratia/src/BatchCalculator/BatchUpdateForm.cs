/*
 * Collects the settings for a batch recipe update on a Windows form and passes them to a
 * BatchUpdaterController. Initialize creates the controller once and links it back to the form. It
 * then binds the folder grid to the controller's Standard table, where added rows take focus and
 * the remove button deletes the focused row. CollectData copies the radio group, check edits and
 * ingredient lookups into the controller and its BatchRecipeUpdater. Start disables the root panel
 * until CalculationFinished_Callback enables it again. Change handlers keep dependent controls
 * consistent: the colorant set selection gates the ingredient panel, and the update mode gates the
 * output-folder controls.
 */
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Biz.Datasets;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.BatchCalculator ;

public class BatchUpdateForm : RootForm
{

    /// <summary>
    /// Stays null until Initialize runs, so every handler and method that reaches the controller
    /// needs Initialize to have been called first.
    /// </summary>
    private BatchUpdaterController batchUpdaterController;
    private SimpleButton          buttonCancel;
    private SimpleButton          buttonStartBatch;
    private GroupControl          groupBoxFolders;
    private GridControl           gridControlFolders;
    private GridView              gridViewFolders;
    GridColumn                    colColorPreview;
    private GridColumn            colName;
    private GridColumn            colNumberRecipes;
    private SimpleButton          buttonAddFolder;
    private LabelControl          label1;
    private LabelControl          label2;
    protected internal TimeEdit   timeEditDelayTime;
    private GroupControl          groupBoxBatchControl;
    protected internal CheckEdit  checkEditDelayStart;
    private CheckEdit             checkEditApplyColorantSet;
    private CheckEdit             checkEditReplaced;
    private CheckEdit             checkEditReplacement;
    internal ButtonEdit          buttonEditObsoleteFolder;
    internal ButtonEdit          buttonEditUpdatedFolder;
    private RepositoryItemButtonEdit repositoryItemButtonRemove;
    private IContainer               components;
    private ErrorProvider            errorProvider;
    private PanelControl             rootPanel;
    internal ButtonEdit          buttonEditUnchangedFolder;
    private SimpleButton             simpleButtonDeleteObsoleteFolder;
    private SimpleButton             simpleButtonDeleteUnchangedFolder;
    private SimpleButton             simpleButtonDeleteUpdatedFolder;
    private IngredientLookup  ingredientLookupReplaced;
    private IngredientLookup  ingredientLookupReplacement;
    private RadioGroup        radioGroupUpdateRecipes;
    private GroupControl      groupBoxKeepPigmentLoadFromInitialRecipe;
    protected internal CheckEdit checkEditKeepPigmentLoadFromInitialRecipe;
    private GridColumn        colColorantSet;
    private CheckEdit checkEditColorantSet;
    private LabelControl      labelControl1;
    private ColorantSetLookup lookupColorantSet;
    private GridColumn colRemove;
    private PanelControl panelControlIngredients;

    public BatchUpdateForm() {
        this.InitializeComponent();
        LiteralsService.UntranslateLookUpEdits( this, (LookUpEdit) this.ingredientLookupReplaced ) ;
        LiteralsService.UntranslateLookUpEdits( this, (LookUpEdit) this.ingredientLookupReplacement ) ;
        LiteralsService.UntranslateLookUpEdits( this, this.lookupColorantSet ) ;
        // Items 0 and 1 are the two radio items added in InitializeComponent. CollectData and the
        // SelectedIndexChanged handler cast the selected EditValue to bool, so the values from
        // resources must be booleans.
        this.radioGroupUpdateRecipes.Properties.Items[ 0 ].Description = Literals.Instance.GetLiteral( "UPDATE_EXISTING_RECIPES" ) ;
        this.radioGroupUpdateRecipes.Properties.Items[ 1 ].Description = Literals.Instance.GetLiteral( "COPY_OF_RECIPES" ) ;
        this.Icon                                                        = ImageLoader.Instance.GetBatchCalculationIcon();

        // Any failure here is caught and written to the console, including a missing resource,
        // which becomes an exception through the null-coalescing throw. The delete buttons then
        // keep the images that InitializeComponent assigned from resources, and construction
        // continues.
        try {
            Type     typeForIssueReportForm = typeof( BatchUpdateForm ) ;
            Assembly assemblyForCode        = Assembly.GetAssembly( typeForIssueReportForm ) ;
            if ( assemblyForCode == null ) {
                throw new Exception( "Could not load assembly for BatchUpdateForm" ) ;
            }

            // unchanged
            Stream unchangedPictureResourceStream = assemblyForCode.GetManifestResourceStream( typeForIssueReportForm, "Images.simpleButtonDeleteUnchangedFolderImage.bmp" )
                                                 ?? throw new System.Exception( "Could not read resource 'Images.simpleButtonDeleteUnchangedFolderImage.bmp'" );
            this.simpleButtonDeleteUnchangedFolder.Image = new Bitmap( Image.FromStream( unchangedPictureResourceStream ) );

            // updated
            Stream updatedPictureResourceStream = assemblyForCode.GetManifestResourceStream( typeForIssueReportForm, "Images.simpleButtonDeleteUpdatedFolderImage.bmp" )
                                               ?? throw new System.Exception( "Could not read resource 'Images.simpleButtonDeleteUpdatedFolderImage.bmp'" );
            this.simpleButtonDeleteUpdatedFolder.Image = new Bitmap( Image.FromStream( updatedPictureResourceStream ) );

            // obsolete
            Stream obsoletePictureResourceStream = assemblyForCode.GetManifestResourceStream( typeForIssueReportForm, "Images.simpleButtonDeleteObsoleteFolderImage.bmp" )
                                                ?? throw new System.Exception( "Could not read resource 'Images.simpleButtonDeleteObsoleteFolderImage.bmp'" ) ;
            this.simpleButtonDeleteObsoleteFolder.Image = new Bitmap( Image.FromStream( obsoletePictureResourceStream ) ) ;
        }
        catch ( Exception ex )
        {
            Console.WriteLine( "Loading pictures failed: {0}", ex ) ;
        }
    }

    /// <summary>
    /// The null check makes repeated calls reuse the same controller and its data, but
    /// PropagateData runs on every call.
    /// </summary>
    public override void Initialize( TaskArgumentsHolder args, Microsoft.ApplicationBlocks.UIProcess.ViewSettings settings ) {
        // This will put the form in the MDI container.
        args.SetMdiParentOnFormIfAvailable( this ) ;

        if (this.batchUpdaterController == null) {
            this.batchUpdaterController = new BatchUpdaterController();

            this.batchUpdaterController.BatchUpdateForm = this ;
        }

        this.PropagateData();
    }

    /// <summary>
    /// Binds the grid to the controller's Standard table. Each call adds one more RowChanged
    /// subscription, so after two calls Standard_RowChanged runs twice per change.
    /// </summary>
    public void PropagateData() {
        this.gridControlFolders.DataSource = ( object ) this.batchUpdaterController.BatchRecipeUpdater.TemplateListDS.Standard ;
        this.batchUpdaterController.BatchRecipeUpdater.TemplateListDS.Standard.RowChanged += this.Standard_RowChanged ;
    }

    /// <summary>
    /// Only additions are handled. Change, delete and commit actions leave the focus as it is.
    /// </summary>
    private void Standard_RowChanged( object sender, DataRowChangeEventArgs e ) {
        if (e.Action == DataRowAction.Add) {
            // A new DataTable row is appended, so its data-source index is Count - 1. With 2 rows
            // before the add, Count is 3 and the index is 2. GetRowHandle maps that index to the
            // view's handle, which matters when sorting shows the row elsewhere.
            int newRowHandle = this.gridViewFolders.GetRowHandle(this.batchUpdaterController.BatchRecipeUpdater.TemplateListDS.Standard.Count - 1);
            this.gridViewFolders.FocusedRowHandle = newRowHandle;
        }
    }

    /// <summary>
    /// Pushes the current form state into the controller and returns true on every path. The radio
    /// group's EditValue must hold a bool, or the cast throws before any other value is set.
    /// </summary>
    internal bool CollectData() {
        BatchRecipeUpdater routeQualityChangeCalculator = this.batchUpdaterController.BatchRecipeUpdater;

        // Input
        this.batchUpdaterController.SetUpdateExistingRecipes((bool)this.radioGroupUpdateRecipes.EditValue);
        this.batchUpdaterController.SetApplyColorantSetChanges(this.checkEditApplyColorantSet.Checked);
        // A null ReplacedIngredientOID results either from the check box being ticked or from no
        // ingredient being selected. Otherwise the lookup value is unboxed as a Guid, so the
        // lookup must hold a Guid value.
        if (this.checkEditReplaced.Checked || (this.ingredientLookupReplaced.EditValue == null)) {
            routeQualityChangeCalculator.ReplacedIngredientOID = null ;
        } else {
            routeQualityChangeCalculator.ReplacedIngredientOID = (Guid)this.ingredientLookupReplaced.EditValue ;
        }

        // The same rule applies to the replacement ingredient: a ticked check box or an empty
        // lookup yields null, and a selection is unboxed as a Guid.
        if (this.checkEditReplacement.Checked || (this.ingredientLookupReplacement.EditValue == null)) {
            routeQualityChangeCalculator.ReplacementIngredientOID = null ;
        } else {
            routeQualityChangeCalculator.ReplacementIngredientOID = (Guid)this.ingredientLookupReplacement.EditValue ;
        }

        this.batchUpdaterController.SetKeepPigmentLoadFromInitialRecipeFixed(this.checkEditKeepPigmentLoadFromInitialRecipe.Checked);

        return true ;
    }

    /// <summary>
    /// Cancel the form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonCancel_Click( object sender, EventArgs e ) {
        this.Close();
    }

    /// <summary>
    /// Start the batch upddate
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonStartBatch_Click( object sender, EventArgs e ) {
        // Disabling the root panel blocks further input while the batch runs.
        // CalculationFinished_Callback restores both the cursor and the enabled state.
        this.rootPanel.Cursor = Cursors.WaitCursor;
        this.rootPanel.Enabled = false ;

        this.batchUpdaterController.ToBatchProgress();
    }

    /// <summary>
    /// UI behavior
    /// Manage behavior of the contro on replaced CheckEdit checked changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void checkEditReplaced_CheckedChanged( object sender, EventArgs e ) {
        // Ticking this box disables the replaced-ingredient lookup. It also retitles label2, the
        // replacement label, rather than label1.
        this.ingredientLookupReplaced.Enabled = !this.checkEditReplaced.Checked;
        if ( this.checkEditReplaced.Checked ) {
            this.label2.Text = Literals.Instance.GetLiteral("ADDITIONAL_INGREDIENT") ;
        } else {
            this.label2.Text = Literals.Instance.GetLiteral("REPLACEMENT_INGREDIENT") ;
        }
    }

    /// <summary>
    /// UI behavior
    /// Manage behavior of the contro on replacement CheckEdit checked changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void checkEditReplacement_CheckedChanged( object sender, EventArgs e ) {
        // The mirror case: ticking disables the replacement lookup and retitles label1, the label
        // of the replaced ingredient.
        this.ingredientLookupReplacement.Enabled = !this.checkEditReplacement.Checked;
        if ( this.checkEditReplacement.Checked ) {
            this.label1.Text = Literals.Instance.GetLiteral("INGREDIENT_TO_REMOVE") ;
        } else {
            this.label1.Text = Literals.Instance.GetLiteral("INGREDIENT_TO_REPLACE") ;
        }
    }

    private void checkEditColorantSet_CheckedChanged( object sender, EventArgs e ) {
        // Disabling the lookup raises its EnabledChanged event, and
        // lookupColorantSet_EnabledChanged then clears the selection.
        this.lookupColorantSet.Enabled = !this.checkEditColorantSet.Checked;
    }

    private void buttonEditObsoleteFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // The wait cursor covers only the synchronous controller call and is reset once that call
        // returns.
        this.Cursor = Cursors.WaitCursor;
        this.batchUpdaterController.ToObsoleteOutputFolderSelection();
        this.Cursor = Cursors.Default;
    }

    private void buttonEditUpdatedFolder_Click(object sender, ButtonPressedEventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;
        this.batchUpdaterController.ToUpdatedOutputFolderSelection();
        this.Cursor = Cursors.Default;
    }

    private void buttonEditUnchangedFolder_Click(object sender, ButtonPressedEventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;
        this.batchUpdaterController.ToUnchangedOutputFolderSelection();
        this.Cursor = Cursors.Default;
    }

    private void checkEditDelayStart_CheckedChanged( object sender, EventArgs e ) {
        this.timeEditDelayTime.Enabled = this.checkEditDelayStart.Checked;
    }

    /// <summary>
    /// Callback when the recipe changes are finished
    /// </summary>
    internal void CalculationFinished_Callback() {
        // Reverses the two settings made in buttonStartBatch_Click.
        this.rootPanel.Cursor = Cursors.Default;
        this.rootPanel.Enabled = true;
    }

    private void buttonAddFolder_Click( object   sender,
                                        EventArgs e ) {
        this.Cursor = Cursors.WaitCursor;
        this.batchUpdaterController.ToRecipeSelection();
        this.Cursor = Cursors.Default;
    }

    private void repositoryItemButtonRemove_ButtonClick( object                       sender,
                                                         ButtonPressedEventArgs e ) {
        // retrieving the data row to delete
        int              focusedRowHandle = this.gridViewFolders.FocusedRowHandle;
        // Int32.MinValue is the DevExpress invalid row handle, returned when no row has focus; in
        // that case nothing is removed.
        if ( focusedRowHandle != Int32.MinValue ) {
            TemplateListDS.StandardRow row = this.gridViewFolders.GetDataRow( focusedRowHandle ) as TemplateListDS.StandardRow ;
            this.batchUpdaterController.BatchRecipeUpdater.TemplateListDS.Standard.RemoveStandardRow( row ) ;
            // AcceptChanges commits every pending change in the Standard table, not only this
            // removal.
            this.batchUpdaterController.BatchRecipeUpdater.TemplateListDS.Standard.AcceptChanges();
        }
    }

    private void simpleButtonDeleteObsoleteFolder_Click( object sender, EventArgs e ) {
        this.batchUpdaterController.ClearObsoleteOutputFolder();
    }

    private void simpleButtonDeleteUpdatedFolder_Click( object sender, EventArgs e ) {
        this.batchUpdaterController.ClearUpdatedOutputFolder();
    }

    private void simpleButtonDeleteUnchangedFolder_Click( object sender, EventArgs e ) {
        this.batchUpdaterController.ClearUnchangedOutputFolder();
    }

    private void gridViewFolders_CustomDrawCell( object sender, RowCellCustomDrawEventArgs e ) {
        // Only colorPreview cells are drawn by the helper. All other columns keep the grid's
        // default drawing.
        if ( e.Column == this.colColorPreview ) {
            DevExpressHelperWin.DrawColorPreview( e ) ;
        }
    }

    private void radioGroupUpdateRecipes_SelectedIndexChanged( object sender, EventArgs e ) {
        // True means the recipes are updated in place. In that mode the three output-folder
        // editors and their three clear buttons are disabled, and choosing copies enables all six.
        bool updateExistingRecipesSelected = (bool) this.radioGroupUpdateRecipes.EditValue ;
        this.buttonEditObsoleteFolder.Enabled            = !updateExistingRecipesSelected ;
        this.buttonEditUpdatedFolder.Enabled             = !updateExistingRecipesSelected ;
        this.buttonEditUnchangedFolder.Enabled           = !updateExistingRecipesSelected ;
        this.simpleButtonDeleteObsoleteFolder.Enabled    = !updateExistingRecipesSelected ;
        this.simpleButtonDeleteUnchangedFolder.Enabled   = !updateExistingRecipesSelected ;
        this.simpleButtonDeleteUpdatedFolder.Enabled     = !updateExistingRecipesSelected ;
    }

    private void lookupColorantSet_EnabledChanged( object sender, EventArgs e ) {
        // Becoming enabled needs no reset.
        if ( this.lookupColorantSet.Enabled ) {
            return ;
        }

        // Disabling rootPanel in buttonStartBatch_Click also raises EnabledChanged on this nested
        // lookup with Enabled false. This return stops that case from wiping the user's selection
        // while a batch runs.
        if ( !this.rootPanel.Enabled ) {
            return ;
        }
        // Setting EditValue to null raises lookupColorantSet_EditValueChanged. That handler
        // disables the ingredient panel and ticks both ingredient check boxes, so CollectData then
        // sends null for both ingredient OIDs.
        this.lookupColorantSet.EditValue              = null ;
        this.ingredientLookupReplaced.Colorantset  = Guid.Empty ;
        this.ingredientLookupReplacement.Colorantset = Guid.Empty ;
    }

    private void lookupColorantSet_EditValueChanged( object sender, EventArgs e ) {
        if ( this.lookupColorantSet.EditValue != null ) {
            // The lookup's ValueMember is ColorantSet_OID. Its value is converted through its
            // string form into a Guid, and that Guid scopes both ingredient lookups.
            var selectedCS = new Guid(this.lookupColorantSet.EditValue.ToString()) ;
            this.ingredientLookupReplaced.Colorantset      = selectedCS ;
            this.ingredientLookupReplacement.Colorantset = selectedCS ;

            if ( Guid.Empty != selectedCS ) {
                this.panelControlIngredients.Enabled = true ;
                return ;
            }
        }
        // Reached when there is no selection or the parsed Guid equals Guid.Empty. Ticking both
        // boxes runs their CheckedChanged handlers, which disable both ingredient lookups and
        // switch the label texts.
        this.panelControlIngredients.Enabled           = false ;
        this.checkEditReplaced.Checked    = true ;
        this.checkEditReplacement.Checked = true ;
    }


    #region Designer

    /// <summary>
    /// The components container exists only for designer-created components such as errorProvider,
    /// and it is disposed only on an explicit dispose. The base class is disposed in both cases.
    /// </summary>
    protected override void Dispose( bool disposing ) {
        if ( disposing && this.components != null ) {
            this.components.Dispose();
        }

        base.Dispose( disposing );
    }

    /// <summary>
    /// Creates and lays out every control, taking sizes, texts, fonts and images from the form's
    /// resource file, and attaches the control event handlers. Because BeginInit and SuspendLayout
    /// are paired with EndInit and ResumeLayout at the end, settings made in between take effect
    /// together.
    /// </summary>
    private void InitializeComponent() {
        this.components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchUpdateForm));
        LabelControl label5;
        LabelControl label3;
        LabelControl label4;
        GroupControl groupBoxCombinatoricsChanges;
        var items = new DevExpress.Utils.SerializableAppearanceObject();
        var items1 = new DevExpress.Utils.SerializableAppearanceObject();
        var items2 = new DevExpress.Utils.SerializableAppearanceObject();
        GroupControl groupBoxOutputFolders;
        GroupControl groupBoxColorantsetChanges;
        var appearance = new DevExpress.Utils.SerializableAppearanceObject();
        this.lookupColorantSet = new ColorantSetLookup();
        this.checkEditColorantSet = new CheckEdit();
        this.labelControl1 = new LabelControl();
        this.ingredientLookupReplacement = new IngredientLookup();
        this.ingredientLookupReplaced = new IngredientLookup();
        this.checkEditReplacement = new CheckEdit();
        this.checkEditReplaced = new CheckEdit();
        this.label2 = new LabelControl();
        this.label1 = new LabelControl();
        this.radioGroupUpdateRecipes = new RadioGroup();
        this.simpleButtonDeleteUnchangedFolder = new SimpleButton();
        this.simpleButtonDeleteUpdatedFolder = new SimpleButton();
        this.simpleButtonDeleteObsoleteFolder = new SimpleButton();
        this.buttonEditUnchangedFolder = new ButtonEdit();
        this.buttonEditObsoleteFolder = new ButtonEdit();
        this.buttonEditUpdatedFolder = new ButtonEdit();
        this.checkEditApplyColorantSet = new CheckEdit();
        this.buttonCancel = new SimpleButton();
        this.buttonStartBatch = new SimpleButton();
        this.groupBoxFolders = new GroupControl();
        this.buttonAddFolder = new SimpleButton();
        this.gridControlFolders = new GridControl();
        this.gridViewFolders = new GridView();
        this.colColorPreview = new GridColumn();
        this.colName = new GridColumn();
        this.colColorantSet = new GridColumn();
        this.colNumberRecipes = new GridColumn();
        this.colRemove = new GridColumn();
        this.repositoryItemButtonRemove = new RepositoryItemButtonEdit();
        this.timeEditDelayTime = new TimeEdit();
        this.groupBoxBatchControl = new GroupControl();
        this.checkEditDelayStart = new CheckEdit();
        this.errorProvider = new ErrorProvider( this.components );
        this.rootPanel = new PanelControl();
        this.groupBoxKeepPigmentLoadFromInitialRecipe = new GroupControl();
        this.checkEditKeepPigmentLoadFromInitialRecipe = new CheckEdit();
        this.panelControlIngredients = new PanelControl();
        label5 = new LabelControl();
        label3 = new LabelControl();
        label4 = new LabelControl();
        groupBoxCombinatoricsChanges = new GroupControl();
        groupBoxOutputFolders = new GroupControl();
        groupBoxColorantsetChanges = new GroupControl();
        ((ISupportInitialize)(groupBoxCombinatoricsChanges)).BeginInit();
        groupBoxCombinatoricsChanges.SuspendLayout();
        ((ISupportInitialize)(this.lookupColorantSet.Properties)).BeginInit();
        ((ISupportInitialize)(this.checkEditColorantSet.Properties)).BeginInit();
        ((ISupportInitialize)(this.ingredientLookupReplacement.Properties)).BeginInit();
        ((ISupportInitialize)(this.ingredientLookupReplaced.Properties)).BeginInit();
        ((ISupportInitialize)(this.checkEditReplacement.Properties)).BeginInit();
        ((ISupportInitialize)(this.checkEditReplaced.Properties)).BeginInit();
        ((ISupportInitialize)(groupBoxOutputFolders)).BeginInit();
        groupBoxOutputFolders.SuspendLayout();
        ((ISupportInitialize)(this.radioGroupUpdateRecipes.Properties)).BeginInit();
        ((ISupportInitialize)(this.buttonEditUnchangedFolder.Properties)).BeginInit();
        ((ISupportInitialize)(this.buttonEditObsoleteFolder.Properties)).BeginInit();
        ((ISupportInitialize)(this.buttonEditUpdatedFolder.Properties)).BeginInit();
        ((ISupportInitialize)(groupBoxColorantsetChanges)).BeginInit();
        groupBoxColorantsetChanges.SuspendLayout();
        ((ISupportInitialize)(this.checkEditApplyColorantSet.Properties)).BeginInit();
        ((ISupportInitialize)(this.groupBoxFolders)).BeginInit();
        this.groupBoxFolders.SuspendLayout();
        ((ISupportInitialize)(this.gridControlFolders)).BeginInit();
        ((ISupportInitialize)(this.gridViewFolders)).BeginInit();
        ((ISupportInitialize)(this.repositoryItemButtonRemove)).BeginInit();
        ((ISupportInitialize)(this.timeEditDelayTime.Properties)).BeginInit();
        ((ISupportInitialize)(this.groupBoxBatchControl)).BeginInit();
        this.groupBoxBatchControl.SuspendLayout();
        ((ISupportInitialize)(this.checkEditDelayStart.Properties)).BeginInit();
        ((ISupportInitialize)(this.errorProvider)).BeginInit();
        ((ISupportInitialize)(this.rootPanel)).BeginInit();
        this.rootPanel.SuspendLayout();
        ((ISupportInitialize)(this.groupBoxKeepPigmentLoadFromInitialRecipe)).BeginInit();
        this.groupBoxKeepPigmentLoadFromInitialRecipe.SuspendLayout();
        ((ISupportInitialize)(this.checkEditKeepPigmentLoadFromInitialRecipe.Properties)).BeginInit();
        ((ISupportInitialize)(this.panelControlIngredients)).BeginInit();
        this.panelControlIngredients.SuspendLayout();
        this.SuspendLayout();
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Appearance.Font = ((Font)(resources.GetObject("label5.Appearance.Font")));
        label5.Name = "label5";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Appearance.Font = ((Font)(resources.GetObject("label3.Appearance.Font")));
        label3.Name = "label3";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Appearance.Font = ((Font)(resources.GetObject("label4.Appearance.Font")));
        label4.Name = "label4";
        // 
        // groupBoxCombinatoricsChanges
        // 
        resources.ApplyResources(groupBoxCombinatoricsChanges, "groupBoxCombinatoricsChanges");
        groupBoxCombinatoricsChanges.Controls.Add(this.panelControlIngredients);
        groupBoxCombinatoricsChanges.Controls.Add(this.lookupColorantSet);
        groupBoxCombinatoricsChanges.Controls.Add(this.checkEditColorantSet);
        groupBoxCombinatoricsChanges.Controls.Add(this.labelControl1);
        groupBoxCombinatoricsChanges.Name = "groupBoxCombinatoricsChanges";
        // 
        // lookupColorantSet
        // 
        resources.ApplyResources(this.lookupColorantSet, "lookupColorantSet");
        this.lookupColorantSet.AutoColorantsetId = new Guid("00000000-0000-0000-0000-000000000000");
        this.lookupColorantSet.Name = "lookupColorantSet";
        this.lookupColorantSet.Properties.AccessibleDescription = resources.GetString("lookupColorantSet.Properties.AccessibleDescription");
        this.lookupColorantSet.Properties.AccessibleName = resources.GetString("lookupColorantSet.Properties.AccessibleName");
        this.lookupColorantSet.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("lookupColorantSet.Properties.Buttons"))))});
        this.lookupColorantSet.Properties.DisplayMember = "Name";
        this.lookupColorantSet.Properties.NullText = resources.GetString("lookupColorantSet.Properties.NullText");
        this.lookupColorantSet.Properties.TextEditStyle = TextEditStyles.Standard;
        this.lookupColorantSet.Properties.ValueMember = "ColorantSet_OID";
        this.lookupColorantSet.EditValueChanged += new EventHandler(this.lookupColorantSet_EditValueChanged);
        this.lookupColorantSet.EnabledChanged += new EventHandler(this.lookupColorantSet_EnabledChanged);
        // 
        // checkEditColorantSet
        // 
        resources.ApplyResources(this.checkEditColorantSet, "checkEditColorantSet");
        this.checkEditColorantSet.Name = "checkEditColorantSet";
        this.checkEditColorantSet.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditColorantSet.Properties.Appearance.Font")));
        this.checkEditColorantSet.Properties.Appearance.Options.UseFont = true;
        this.checkEditColorantSet.Properties.Caption = resources.GetString("checkEditColorantSet.Properties.Caption");
        this.checkEditColorantSet.CheckedChanged += new EventHandler(this.checkEditColorantSet_CheckedChanged);
        // 
        // labelControl1
        // 
        resources.ApplyResources(this.labelControl1, "labelControl1");
        this.labelControl1.Appearance.Font = ((Font)(resources.GetObject("labelControl1.Appearance.Font")));
        this.labelControl1.Name = "labelControl1";
        // 
        // ingredientLookupReplacement
        // 
        resources.ApplyResources(this.ingredientLookupReplacement, "ingredientLookupReplacement");
        this.ingredientLookupReplacement.Colorantset = new Guid("00000000-0000-0000-0000-000000000000");
        this.ingredientLookupReplacement.Name = "ingredientLookupReplacement";
        this.ingredientLookupReplacement.Properties.Appearance.Font = ((Font)(resources.GetObject("ingredientLookupReplacement.Properties.Appearance.Font")));
        this.ingredientLookupReplacement.Properties.Appearance.Options.UseFont = true;
        this.ingredientLookupReplacement.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("ingredientLookupReplacement.Properties.Buttons"))))});
        this.ingredientLookupReplacement.Properties.NullText = resources.GetString("ingredientLookupReplacement.Properties.NullText");
        this.ingredientLookupReplacement.ShowOnlyBinders = false;
        // 
        // ingredientLookupReplaced
        // 
        resources.ApplyResources(this.ingredientLookupReplaced, "ingredientLookupReplaced");
        this.ingredientLookupReplaced.Colorantset = new Guid("00000000-0000-0000-0000-000000000000");
        this.ingredientLookupReplaced.Name = "ingredientLookupReplaced";
        this.ingredientLookupReplaced.Properties.Appearance.Font = ((Font)(resources.GetObject("ingredientLookupReplaced.Properties.Appearance.Font")));
        this.ingredientLookupReplaced.Properties.Appearance.Options.UseFont = true;
        this.ingredientLookupReplaced.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("ingredientLookupReplaced.Properties.Buttons"))))});
        this.ingredientLookupReplaced.Properties.NullText = resources.GetString("ingredientLookupReplaced.Properties.NullText");
        this.ingredientLookupReplaced.ShowOnlyBinders = false;
        // 
        // checkEditReplacement
        // 
        resources.ApplyResources(this.checkEditReplacement, "checkEditReplacement");
        this.checkEditReplacement.Name = "checkEditReplacement";
        this.checkEditReplacement.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditReplacement.Properties.Appearance.Font")));
        this.checkEditReplacement.Properties.Appearance.Options.UseFont = true;
        this.checkEditReplacement.Properties.Caption = resources.GetString("checkEditReplacement.Properties.Caption");
        this.checkEditReplacement.CheckedChanged += new EventHandler(this.checkEditReplacement_CheckedChanged);
        // 
        // checkEditReplaced
        // 
        resources.ApplyResources(this.checkEditReplaced, "checkEditReplaced");
        this.checkEditReplaced.Name = "checkEditReplaced";
        this.checkEditReplaced.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditReplaced.Properties.Appearance.Font")));
        this.checkEditReplaced.Properties.Appearance.Options.UseFont = true;
        this.checkEditReplaced.Properties.Caption = resources.GetString("checkEditReplaced.Properties.Caption");
        this.checkEditReplaced.CheckedChanged += new EventHandler(this.checkEditReplaced_CheckedChanged);
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Appearance.Font = ((Font)(resources.GetObject("label2.Appearance.Font")));
        this.label2.Name = "label2";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Appearance.Font = ((Font)(resources.GetObject("label1.Appearance.Font")));
        this.label1.Name = "label1";
        // 
        // groupBoxOutputFolders
        // 
        resources.ApplyResources(groupBoxOutputFolders, "groupBoxOutputFolders");
        groupBoxOutputFolders.Controls.Add(this.radioGroupUpdateRecipes);
        groupBoxOutputFolders.Controls.Add(this.simpleButtonDeleteUnchangedFolder);
        groupBoxOutputFolders.Controls.Add(this.simpleButtonDeleteUpdatedFolder);
        groupBoxOutputFolders.Controls.Add(this.simpleButtonDeleteObsoleteFolder);
        groupBoxOutputFolders.Controls.Add(this.buttonEditUnchangedFolder);
        groupBoxOutputFolders.Controls.Add(label4);
        groupBoxOutputFolders.Controls.Add(label5);
        groupBoxOutputFolders.Controls.Add(this.buttonEditObsoleteFolder);
        groupBoxOutputFolders.Controls.Add(this.buttonEditUpdatedFolder);
        groupBoxOutputFolders.Controls.Add(label3);
        groupBoxOutputFolders.Name = "groupBoxOutputFolders";
        // 
        // radioGroupUpdateRecipes
        // 
        resources.ApplyResources(this.radioGroupUpdateRecipes, "radioGroupUpdateRecipes");
        this.radioGroupUpdateRecipes.Name = "radioGroupUpdateRecipes";
        this.radioGroupUpdateRecipes.Properties.Columns = 2;
        this.radioGroupUpdateRecipes.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupUpdateRecipes.Properties.Items"), resources.GetString("radioGroupUpdateRecipes.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupUpdateRecipes.Properties.Items2"), resources.GetString("radioGroupUpdateRecipes.Properties.Items3"))});
        this.radioGroupUpdateRecipes.SelectedIndexChanged += new EventHandler(this.radioGroupUpdateRecipes_SelectedIndexChanged);
        // 
        // simpleButtonDeleteUnchangedFolder
        // 
        resources.ApplyResources(this.simpleButtonDeleteUnchangedFolder, "simpleButtonDeleteUnchangedFolder");
        this.simpleButtonDeleteUnchangedFolder.Appearance.Font = ((Font)(resources.GetObject("simpleButtonDeleteUnchangedFolder.Appearance.Font")));
        this.simpleButtonDeleteUnchangedFolder.Appearance.Options.UseFont = true;
        this.simpleButtonDeleteUnchangedFolder.Image = ((Image)(resources.GetObject("simpleButtonDeleteUnchangedFolder.Image")));
        this.simpleButtonDeleteUnchangedFolder.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
        this.simpleButtonDeleteUnchangedFolder.Name = "simpleButtonDeleteUnchangedFolder";
        this.simpleButtonDeleteUnchangedFolder.Click += new EventHandler(this.simpleButtonDeleteUnchangedFolder_Click);
        // 
        // simpleButtonDeleteUpdatedFolder
        // 
        resources.ApplyResources(this.simpleButtonDeleteUpdatedFolder, "simpleButtonDeleteUpdatedFolder");
        this.simpleButtonDeleteUpdatedFolder.Appearance.Font = ((Font)(resources.GetObject("simpleButtonDeleteUpdatedFolder.Appearance.Font")));
        this.simpleButtonDeleteUpdatedFolder.Appearance.Options.UseFont = true;
        this.simpleButtonDeleteUpdatedFolder.Image = ((Image)(resources.GetObject("simpleButtonDeleteUpdatedFolder.Image")));
        this.simpleButtonDeleteUpdatedFolder.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
        this.simpleButtonDeleteUpdatedFolder.Name = "simpleButtonDeleteUpdatedFolder";
        this.simpleButtonDeleteUpdatedFolder.Click += new EventHandler(this.simpleButtonDeleteUpdatedFolder_Click);
        // 
        // simpleButtonDeleteObsoleteFolder
        // 
        resources.ApplyResources(this.simpleButtonDeleteObsoleteFolder, "simpleButtonDeleteObsoleteFolder");
        this.simpleButtonDeleteObsoleteFolder.Appearance.Font = ((Font)(resources.GetObject("simpleButtonDeleteObsoleteFolder.Appearance.Font")));
        this.simpleButtonDeleteObsoleteFolder.Appearance.Options.UseFont = true;
        this.simpleButtonDeleteObsoleteFolder.Image = ((Image)(resources.GetObject("simpleButtonDeleteObsoleteFolder.Image")));
        this.simpleButtonDeleteObsoleteFolder.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
        this.simpleButtonDeleteObsoleteFolder.Name = "simpleButtonDeleteObsoleteFolder";
        this.simpleButtonDeleteObsoleteFolder.Click += new EventHandler(this.simpleButtonDeleteObsoleteFolder_Click);
        // 
        // buttonEditUnchangedFolder
        // 
        resources.ApplyResources(this.buttonEditUnchangedFolder, "buttonEditUnchangedFolder");
        this.buttonEditUnchangedFolder.Name = "buttonEditUnchangedFolder";
        this.buttonEditUnchangedFolder.Properties.Appearance.Font = ((Font)(resources.GetObject("buttonEditUnchangedFolder.Properties.Appearance.Font")));
        this.buttonEditUnchangedFolder.Properties.Appearance.Options.UseFont = true;
        this.buttonEditUnchangedFolder.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons"))), resources.GetString("buttonEditUnchangedFolder.Properties.Buttons1"), ((int)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons2"))), ((bool)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons3"))), ((bool)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons4"))), ((bool)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons5"))), ((ImageLocation)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons6"))), ((Image)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(Keys.None), items, resources.GetString("buttonEditUnchangedFolder.Properties.Buttons8"), resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons10"))), ((bool)(resources.GetObject("buttonEditUnchangedFolder.Properties.Buttons11"))))});
        this.buttonEditUnchangedFolder.Properties.ReadOnly = true;
        this.buttonEditUnchangedFolder.ButtonClick += new ButtonPressedEventHandler(this.buttonEditUnchangedFolder_Click);
        // 
        // buttonEditObsoleteFolder
        // 
        resources.ApplyResources(this.buttonEditObsoleteFolder, "buttonEditObsoleteFolder");
        this.buttonEditObsoleteFolder.Name = "buttonEditObsoleteFolder";
        this.buttonEditObsoleteFolder.Properties.Appearance.Font = ((Font)(resources.GetObject("buttonEditObsoleteFolder.Properties.Appearance.Font")));
        this.buttonEditObsoleteFolder.Properties.Appearance.Options.UseFont = true;
        this.buttonEditObsoleteFolder.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons"))), resources.GetString("buttonEditObsoleteFolder.Properties.Buttons1"), ((int)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons2"))), ((bool)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons3"))), ((bool)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons4"))), ((bool)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons5"))), ((ImageLocation)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons6"))), ((Image)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(Keys.None), items1, resources.GetString("buttonEditObsoleteFolder.Properties.Buttons8"), resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons10"))), ((bool)(resources.GetObject("buttonEditObsoleteFolder.Properties.Buttons11"))))});
        this.buttonEditObsoleteFolder.Properties.ReadOnly = true;
        this.buttonEditObsoleteFolder.ButtonClick += new ButtonPressedEventHandler(this.buttonEditObsoleteFolder_ButtonClick);
        // 
        // buttonEditUpdatedFolder
        // 
        resources.ApplyResources(this.buttonEditUpdatedFolder, "buttonEditUpdatedFolder");
        this.buttonEditUpdatedFolder.Name = "buttonEditUpdatedFolder";
        this.buttonEditUpdatedFolder.Properties.Appearance.Font = ((Font)(resources.GetObject("buttonEditUpdatedFolder.Properties.Appearance.Font")));
        this.buttonEditUpdatedFolder.Properties.Appearance.Options.UseFont = true;
        this.buttonEditUpdatedFolder.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons"))), resources.GetString("buttonEditUpdatedFolder.Properties.Buttons1"), ((int)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons2"))), ((bool)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons3"))), ((bool)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons4"))), ((bool)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons5"))), ((ImageLocation)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons6"))), ((Image)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(Keys.None), items2, resources.GetString("buttonEditUpdatedFolder.Properties.Buttons8"), resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons10"))), ((bool)(resources.GetObject("buttonEditUpdatedFolder.Properties.Buttons11"))))});
        this.buttonEditUpdatedFolder.Properties.ReadOnly = true;
        this.buttonEditUpdatedFolder.ButtonClick += new ButtonPressedEventHandler(this.buttonEditUpdatedFolder_Click);
        // 
        // groupBoxColorantsetChanges
        // 
        resources.ApplyResources(groupBoxColorantsetChanges, "groupBoxColorantsetChanges");
        groupBoxColorantsetChanges.Controls.Add(this.checkEditApplyColorantSet);
        groupBoxColorantsetChanges.Name = "groupBoxColorantsetChanges";
        // 
        // checkEditApplyColorantSet
        // 
        resources.ApplyResources(this.checkEditApplyColorantSet, "checkEditApplyColorantSet");
        this.checkEditApplyColorantSet.Name = "checkEditApplyColorantSet";
        this.checkEditApplyColorantSet.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditApplyColorantSet.Properties.Appearance.Font")));
        this.checkEditApplyColorantSet.Properties.Appearance.Options.UseFont = true;
        this.checkEditApplyColorantSet.Properties.Caption = resources.GetString("checkEditApplyColorantSet.Properties.Caption");
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Appearance.Font = ((Font)(resources.GetObject("buttonCancel.Appearance.Font")));
        this.buttonCancel.Appearance.Options.UseFont = true;
        this.buttonCancel.DialogResult = DialogResult.Cancel;
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
        // 
        // buttonStartBatch
        // 
        resources.ApplyResources(this.buttonStartBatch, "buttonStartBatch");
        this.buttonStartBatch.Appearance.Font = ((Font)(resources.GetObject("buttonStartBatch.Appearance.Font")));
        this.buttonStartBatch.Appearance.Options.UseFont = true;
        this.buttonStartBatch.Name = "buttonStartBatch";
        this.buttonStartBatch.Click += new EventHandler(this.buttonStartBatch_Click);
        // 
        // groupBoxFolders
        // 
        resources.ApplyResources(this.groupBoxFolders, "groupBoxFolders");
        this.groupBoxFolders.Controls.Add(this.buttonAddFolder);
        this.groupBoxFolders.Controls.Add(this.gridControlFolders);
        this.groupBoxFolders.Name = "groupBoxFolders";
        // 
        // buttonAddFolder
        // 
        resources.ApplyResources(this.buttonAddFolder, "buttonAddFolder");
        this.buttonAddFolder.Appearance.Font = ((Font)(resources.GetObject("buttonAddFolder.Appearance.Font")));
        this.buttonAddFolder.Appearance.Options.UseFont = true;
        this.buttonAddFolder.Name = "buttonAddFolder";
        this.buttonAddFolder.Click += new EventHandler(this.buttonAddFolder_Click);
        // 
        // gridControlFolders
        // 
        resources.ApplyResources(this.gridControlFolders, "gridControlFolders");
        this.gridControlFolders.MainView = this.gridViewFolders;
        this.gridControlFolders.Name = "gridControlFolders";
        this.gridControlFolders.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemButtonRemove});
        this.gridControlFolders.TabStop = false;
        this.gridControlFolders.ViewCollection.AddRange(new BaseView[] {
            this.gridViewFolders});
        // 
        // gridViewFolders
        // 
        this.gridViewFolders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
        this.gridViewFolders.Columns.AddRange(new GridColumn[] {
            this.colColorPreview,
            this.colName,
            this.colColorantSet,
            this.colNumberRecipes,
            this.colRemove});
        this.gridViewFolders.FocusRectStyle = DrawFocusRectStyle.None;
        this.gridViewFolders.GridControl = this.gridControlFolders;
        this.gridViewFolders.Name = "gridViewFolders";
        this.gridViewFolders.OptionsView.ShowDetailButtons = false;
        this.gridViewFolders.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewFolders.OptionsView.ShowFooter = true;
        this.gridViewFolders.OptionsView.ShowGroupPanel = false;
        this.gridViewFolders.OptionsView.ShowIndicator = false;
        this.gridViewFolders.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridViewFolders_CustomDrawCell);
        // 
        // colColorPreview
        // 
        this.colColorPreview.FieldName = "ColorPreview";
        this.colColorPreview.Name = "colColorPreview";
        this.colColorPreview.OptionsColumn.AllowEdit = false;
        this.colColorPreview.OptionsColumn.AllowFocus = false;
        this.colColorPreview.OptionsColumn.AllowShowHide = false;
        this.colColorPreview.OptionsColumn.AllowSize = false;
        this.colColorPreview.OptionsColumn.FixedWidth = true;
        this.colColorPreview.OptionsColumn.ShowInCustomizationForm = false;
        resources.ApplyResources(this.colColorPreview, "colColorPreview");
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.MinWidth = 80;
        this.colName.Name = "colName";
        this.colName.OptionsColumn.AllowEdit = false;
        this.colName.OptionsColumn.AllowFocus = false;
        this.colName.OptionsColumn.AllowShowHide = false;
        // 
        // colColorantSet
        // 
        this.colColorantSet.AppearanceCell.Options.UseTextOptions = true;
        this.colColorantSet.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
        this.colColorantSet.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        resources.ApplyResources(this.colColorantSet, "colColorantSet");
        this.colColorantSet.FieldName = "ColorantSet";
        this.colColorantSet.MinWidth = 80;
        this.colColorantSet.Name = "colColorantSet";
        this.colColorantSet.OptionsColumn.AllowEdit = false;
        this.colColorantSet.OptionsColumn.AllowFocus = false;
        this.colColorantSet.OptionsColumn.AllowShowHide = false;
        this.colColorantSet.OptionsColumn.ShowInCustomizationForm = false;
        this.colColorantSet.Tag = "RestoreVisibility";
        // 
        // colNumberRecipes
        // 
        resources.ApplyResources(this.colNumberRecipes, "colNumberRecipes");
        this.colNumberRecipes.FieldName = "NumberOfSamples";
        this.colNumberRecipes.MinWidth = 50;
        this.colNumberRecipes.Name = "colNumberRecipes";
        this.colNumberRecipes.OptionsColumn.AllowEdit = false;
        this.colNumberRecipes.OptionsColumn.AllowFocus = false;
        this.colNumberRecipes.OptionsColumn.AllowShowHide = false;
        this.colNumberRecipes.OptionsColumn.ShowInCustomizationForm = false;
        this.colNumberRecipes.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("colNumberRecipes.Summary"))))});
        // 
        // colRemove
        // 
        this.colRemove.ColumnEdit = this.repositoryItemButtonRemove;
        this.colRemove.MinWidth = 30;
        this.colRemove.Name = "colRemove";
        this.colRemove.OptionsColumn.AllowMove = false;
        this.colRemove.OptionsColumn.AllowShowHide = false;
        this.colRemove.OptionsColumn.AllowSize = false;
        this.colRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colRemove.OptionsColumn.FixedWidth = true;
        this.colRemove.OptionsColumn.ReadOnly = true;
        this.colRemove.OptionsColumn.ShowInCustomizationForm = false;
        resources.ApplyResources(this.colRemove, "colRemove");
        // 
        // repositoryItemButtonRemove
        // 
        resources.ApplyResources(this.repositoryItemButtonRemove, "repositoryItemButtonRemove");
        appearance.Options.UseForeColor = true;
        this.repositoryItemButtonRemove.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemButtonRemove.Buttons"))), resources.GetString("repositoryItemButtonRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonRemove.Buttons5"))), ((ImageLocation)(resources.GetObject("repositoryItemButtonRemove.Buttons6"))), ((Image)(resources.GetObject("repositoryItemButtonRemove.Buttons7"))), new DevExpress.Utils.KeyShortcut(Keys.None), appearance, resources.GetString("repositoryItemButtonRemove.Buttons8"), resources.GetObject("repositoryItemButtonRemove.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonRemove.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonRemove.Buttons11"))))});
        this.repositoryItemButtonRemove.Name = "repositoryItemButtonRemove";
        this.repositoryItemButtonRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.repositoryItemButtonRemove.ButtonClick += new ButtonPressedEventHandler(this.repositoryItemButtonRemove_ButtonClick);
        // 
        // timeEditDelayTime
        // 
        resources.ApplyResources(this.timeEditDelayTime, "timeEditDelayTime");
        this.timeEditDelayTime.Name = "timeEditDelayTime";
        this.timeEditDelayTime.Properties.Appearance.Font = ((Font)(resources.GetObject("timeEditDelayTime.Properties.Appearance.Font")));
        this.timeEditDelayTime.Properties.Appearance.Options.UseFont = true;
        this.timeEditDelayTime.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
        // 
        // groupBoxBatchControl
        // 
        resources.ApplyResources(this.groupBoxBatchControl, "groupBoxBatchControl");
        this.groupBoxBatchControl.Controls.Add(this.checkEditDelayStart);
        this.groupBoxBatchControl.Controls.Add(this.timeEditDelayTime);
        this.groupBoxBatchControl.Name = "groupBoxBatchControl";
        // 
        // checkEditDelayStart
        // 
        resources.ApplyResources(this.checkEditDelayStart, "checkEditDelayStart");
        this.checkEditDelayStart.Name = "checkEditDelayStart";
        this.checkEditDelayStart.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditDelayStart.Properties.Appearance.Font")));
        this.checkEditDelayStart.Properties.Appearance.Options.UseFont = true;
        this.checkEditDelayStart.Properties.Caption = resources.GetString("checkEditDelayStart.Properties.Caption");
        this.checkEditDelayStart.CheckedChanged += new EventHandler(this.checkEditDelayStart_CheckedChanged);
        // 
        // errorProvider
        // 
        this.errorProvider.ContainerControl = this;
        // 
        // rootPanel
        // 
        this.rootPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.rootPanel.Controls.Add(this.groupBoxKeepPigmentLoadFromInitialRecipe);
        this.rootPanel.Controls.Add(groupBoxColorantsetChanges);
        this.rootPanel.Controls.Add(groupBoxOutputFolders);
        this.rootPanel.Controls.Add(this.groupBoxFolders);
        this.rootPanel.Controls.Add(this.buttonStartBatch);
        this.rootPanel.Controls.Add(this.buttonCancel);
        this.rootPanel.Controls.Add(groupBoxCombinatoricsChanges);
        this.rootPanel.Controls.Add(this.groupBoxBatchControl);
        resources.ApplyResources(this.rootPanel, "rootPanel");
        this.rootPanel.Name = "rootPanel";
        // 
        // groupBoxKeepPigmentLoadFromInitialRecipe
        // 
        resources.ApplyResources(this.groupBoxKeepPigmentLoadFromInitialRecipe, "groupBoxKeepPigmentLoadFromInitialRecipe");
        this.groupBoxKeepPigmentLoadFromInitialRecipe.Controls.Add(this.checkEditKeepPigmentLoadFromInitialRecipe);
        this.groupBoxKeepPigmentLoadFromInitialRecipe.Name = "groupBoxKeepPigmentLoadFromInitialRecipe";
        // 
        // checkEditKeepPigmentLoadFromInitialRecipe
        // 
        resources.ApplyResources(this.checkEditKeepPigmentLoadFromInitialRecipe, "checkEditKeepPigmentLoadFromInitialRecipe");
        this.checkEditKeepPigmentLoadFromInitialRecipe.Name = "checkEditKeepPigmentLoadFromInitialRecipe";
        this.checkEditKeepPigmentLoadFromInitialRecipe.Properties.Appearance.Font = ((Font)(resources.GetObject("checkEditKeepPigmentLoadFromInitialRecipe.Properties.Appearance.Font")));
        this.checkEditKeepPigmentLoadFromInitialRecipe.Properties.Appearance.Options.UseFont = true;
        this.checkEditKeepPigmentLoadFromInitialRecipe.Properties.Caption = resources.GetString("checkEditKeepPigmentLoadFromInitialRecipe.Properties.Caption");
        // 
        // panelControlIngredients
        // 
        this.panelControlIngredients.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlIngredients.Controls.Add(label1);
        this.panelControlIngredients.Controls.Add(label2);
        this.panelControlIngredients.Controls.Add(this.checkEditReplaced);
        this.panelControlIngredients.Controls.Add(this.checkEditReplacement);
        this.panelControlIngredients.Controls.Add(this.ingredientLookupReplacement);
        this.panelControlIngredients.Controls.Add(this.ingredientLookupReplaced);
        resources.ApplyResources(this.panelControlIngredients, "panelControlIngredients");
        this.panelControlIngredients.Name = "panelControlIngredients";
        // 
        // BatchUpdateForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.rootPanel);
        this.Name = "BatchUpdateForm";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        ((ISupportInitialize)(groupBoxCombinatoricsChanges)).EndInit();
        groupBoxCombinatoricsChanges.ResumeLayout(false);
        groupBoxCombinatoricsChanges.PerformLayout();
        ((ISupportInitialize)(this.lookupColorantSet.Properties)).EndInit();
        ((ISupportInitialize)(this.checkEditColorantSet.Properties)).EndInit();
        ((ISupportInitialize)(this.ingredientLookupReplacement.Properties)).EndInit();
        ((ISupportInitialize)(this.ingredientLookupReplaced.Properties)).EndInit();
        ((ISupportInitialize)(this.checkEditReplacement.Properties)).EndInit();
        ((ISupportInitialize)(this.checkEditReplaced.Properties)).EndInit();
        ((ISupportInitialize)(groupBoxOutputFolders)).EndInit();
        groupBoxOutputFolders.ResumeLayout(false);
        groupBoxOutputFolders.PerformLayout();
        ((ISupportInitialize)(this.radioGroupUpdateRecipes.Properties)).EndInit();
        ((ISupportInitialize)(this.buttonEditUnchangedFolder.Properties)).EndInit();
        ((ISupportInitialize)(this.buttonEditObsoleteFolder.Properties)).EndInit();
        ((ISupportInitialize)(this.buttonEditUpdatedFolder.Properties)).EndInit();
        ((ISupportInitialize)(groupBoxColorantsetChanges)).EndInit();
        groupBoxColorantsetChanges.ResumeLayout(false);
        ((ISupportInitialize)(this.checkEditApplyColorantSet.Properties)).EndInit();
        ((ISupportInitialize)(this.groupBoxFolders)).EndInit();
        this.groupBoxFolders.ResumeLayout(false);
        ((ISupportInitialize)(this.gridControlFolders)).EndInit();
        ((ISupportInitialize)(this.gridViewFolders)).EndInit();
        ((ISupportInitialize)(this.repositoryItemButtonRemove)).EndInit();
        ((ISupportInitialize)(this.timeEditDelayTime.Properties)).EndInit();
        ((ISupportInitialize)(this.groupBoxBatchControl)).EndInit();
        this.groupBoxBatchControl.ResumeLayout(false);
        ((ISupportInitialize)(this.checkEditDelayStart.Properties)).EndInit();
        ((ISupportInitialize)(this.errorProvider)).EndInit();
        ((ISupportInitialize)(this.rootPanel)).EndInit();
        this.rootPanel.ResumeLayout(false);
        ((ISupportInitialize)(this.groupBoxKeepPigmentLoadFromInitialRecipe)).EndInit();
        this.groupBoxKeepPigmentLoadFromInitialRecipe.ResumeLayout(false);
        ((ISupportInitialize)(this.checkEditKeepPigmentLoadFromInitialRecipe.Properties)).EndInit();
        ((ISupportInitialize)(this.panelControlIngredients)).EndInit();
        this.panelControlIngredients.ResumeLayout(false);
        this.panelControlIngredients.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

}
