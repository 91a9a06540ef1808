using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.Client;
using Selratia.Controls.InfiniteProgressbar;
using Selratia.Controls.UI;
using Selratia.Data;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Selratia.RecipeCalculation
{
  /// <summary>
  /// This form displays the recipe calculation input and results.
  /// </summary>
  public class RecipeCalculationForm : BaseForm, ISupportInitialize
  {
    public static string VssId = "$Id$";

    private readonly MessageBoxHelper messageHelper = MessageBoxHelper.Instance;
    
    private OSProgress osProgressInCalculation;
    private bool inCalculation;
    private CancellationTokenSource calculateRecipeCts;
    private ResultDS resultToCorrect = null;
    private Guid templateOid = Guid.Empty;
    private Guid standardOid = Guid.Empty;
    private readonly List<string> wizardStepList = new List<string>();

    private readonly static IColibriLogger? Log = ObjectFactory?.Create<IColibriLogger>();
    
    private MainController mainController;
    private GlassPane glassPane;

    #region WinForms Form Designer Controls
    private BarDockControl barDockControl1;
    private BarDockControl barDockControl2;
    private BarDockControl barDockControl3;
    private BarDockControl barDockControl4;
    private BarSubItem barSubItem1;
    private Bar bar2;
    private BarButtonItem barButtonItem1;
    private BarButtonItem barButtonColorantSet;
    private BarButtonItem barButtonOrderData;
    private BarButtonItem barButtonStandard;
    private BarButtonItem barButtonCustomProps;
    private BarButtonItem barButtonColorants;
    private BarButtonItem barButtonExpertSystem;
    private BarButtonItem barButtonFormulation;
    private BarButtonItem barButtonRecipe;
    private BarButtonItem barButtonQC;
    private SimpleButton simpleButtonBackward;
    private SimpleButton simpleButtonRecipe;
    private BarManager recipeWorkflowBarManager;
    private PanelControl panelBottom;
    private SimpleButton simpleButtonForward;
    private ScrollableDockControl panelControlContainer;
    private RecipeWizardSteps.ColorantSelectionControl colorantSelectionControl;
    private RecipeWizardSteps.RecipeResultControl recipeResultControl;
    private RecipeWizardSteps.QualityControlControl qualityControlControl;
    private RecipeWizardSteps.ExpertSystemControl expertSystemControl;
    private RecipeWizardSteps.ColorantSetSelectionControl colorantSetSelectionControl;
    private RecipeWizardSteps.StandardSelectionControl standardSelectionControl;
    private RecipeWizardSteps.CustomPropsControl customPropertiesControl;
    private RecipeWizardSteps.FormulationControl formulationControl;
    private SimpleButton simpleButtonSaveTemplate;
    private SimpleButton simpleButtonSaveTemplateAs;
    private SimpleButton simpleButtonVisibility;
    private BarButtonItem barButtonItem2;
    private BarButtonItem barButtonItem3;
    private PanelControl panelRight;
    private BarButtonItem barButtonItem4;
    #endregion
    /// <summary>
    /// Initializes a new instance of the <see cref="RecipeCalculationForm"/> class.
    /// </summary>
    public RecipeCalculationForm()
    {
      InitializeComponent();
    }

    
    /// <summary>
    /// Shows the color match.
    /// </summary>
    /// <param name="standardOid">The standard oid.</param>
    /// <param name="mdiParent">The MDI parent.</param>
    /// <param name="askForTemplate">if set to <c>true</c> [ask for template].</param>
    public static void ShowColormatch(Guid standardOid, Form mdiParent, bool askForTemplate)
    {
      TaskArgumentContainer args = new TaskArgumentContainer();
      args.RecipeWizardMode = RECIPE_WIZARD_MODE.NEW_RECIPE;
      args.ParentController = ColibriMainForm.GetMainController();

      TaskArgumentsHolder taskArgs = new TaskArgumentsHolder(Guid.Empty, "",args);

      if (!askForTemplate)
      {
        // Without a template prompt the default colour match template oid is passed, which
        // Initialize reads as the template to load.
        args.DataObject = DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;
      }
      // The standard oid travels as a string in ParentObjectKey2 and is parsed back into a Guid in
      // Initialize.
      args.ParentObjectKey2 = standardOid.ToString();

      try
      {
        UIPManager.StartUserControlsTask("ColibriRecipeCalculationTask",
                                        Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                                        taskArgs);
      }
      catch (Exception e)
      {
        MessageBoxHelper.Instance.FatalError(e);
      }
    }

    #region Mdi form

    /// <summary>
    /// Initializes the specified args.
    /// </summary>
    /// <param name="args">The args.</param>
    /// <param name="settings">The settings.</param>
    public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
      if (args.TaskArguments is TaskArgumentContainer container)
      {
        // Besoin de définir le parent ici car sinon dans certaines situations la fenetre
        // qui s'affiche est de taille zéro
        container.SetMdiParentOnFormIfAvailable(this);

        TaskController.RecipeWizardMode = container.RecipeWizardMode;

        // DataObject is a ResultDS for a correction or a Guid for a template; a value of any other
        // type is ignored.
        if (container.DataObject != null && container.DataObject is ResultDS)
        {
          resultToCorrect = (ResultDS)container.DataObject;
        }

        if (container.DataObject != null && container.DataObject is Guid)
        {
          templateOid = (Guid)container.DataObject;
        }

        if (container.UserData is IPhysicalSampleEditorSolidRecipeAdapter psEditorRecipeAdapter)
        {
          TaskController.PhysicalSampleEditorSolidRecipeAdapter = psEditorRecipeAdapter;
        }
        if (container.ParentObjectKey2 != null)
        {
          standardOid = new Guid(container.ParentObjectKey2);
        }
        mainController = container.ParentController as MainController;
        if (mainController != null)
        {
          mainController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(MainControllerState_StateChanged);
        }
      }

      ClaimsPrincipal principal = ObjectFactory.Create<IUserState>().Principal;
      ImageLoader bc = ImageLoader.Instance;
      // init visibility of buttons corresponding wizard mode
      switch (TaskController.RecipeWizardMode)
      {
        case RECIPE_WIZARD_MODE.TEMPLATE:
        case RECIPE_WIZARD_MODE.TEMPLATE_COLORMATCH:
          simpleButtonSaveTemplate.Visible = true;
          simpleButtonSaveTemplateAs.Visible = true;
          simpleButtonVisibility.Visible = true;
          simpleButtonRecipe.Visible = false;
          this.Icon = bc.GetTemplateIcon();
          // standard colormatch template should not be saved
          if (templateOid == DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID)
          {
            simpleButtonSaveTemplateAs.Visible = false;
          }
          break;
        case RECIPE_WIZARD_MODE.NEW_RECIPE:
          simpleButtonSaveTemplate.Visible = false;
          simpleButtonSaveTemplateAs.Visible = false;
          simpleButtonVisibility.Visible = principal.HasColibriPermission(Permission.RecipeEditVisibility);
          simpleButtonRecipe.Visible = true;
          this.Icon = bc.GetRecipeIcon();
          break;
        case RECIPE_WIZARD_MODE.CORRECT_RECIPE:
          simpleButtonSaveTemplate.Visible = false;
          simpleButtonSaveTemplateAs.Visible = false;
          simpleButtonVisibility.Visible = principal.HasColibriPermission(Permission.RecipeEditVisibility);
          simpleButtonRecipe.Visible = false;
          this.Icon = bc.GetRecipeIcon();
          break;
        default:
          break;
      }

      TaskController.RecipeCalculationForm = this;
      TaskController.ColorantSetSelectionControl = colorantSetSelectionControl;
      TaskController.StandardSelectionControl = standardSelectionControl;
      TaskController.CustomPropertiesControl = customPropertiesControl;
      TaskController.ColorantSelectionControl = colorantSelectionControl;
      TaskController.FormulationControl = formulationControl;
      TaskController.ExpertSystemControl = expertSystemControl;
      TaskController.RecipeResultControl = recipeResultControl;
      TaskController.QualityControlControl = qualityControlControl;
    }
    #endregion

    internal void InCalculationLook(bool inCalculationFlag)
    {
      inCalculation = inCalculationFlag;
      simpleButtonRecipe.Enabled = !inCalculationFlag;
      osProgressInCalculation.Visible = inCalculationFlag;
      osProgressInCalculation.AutoProgress = inCalculationFlag;

      simpleButtonForward.Visible = !inCalculationFlag;
      simpleButtonBackward.Visible = !inCalculationFlag;

      if (inCalculationFlag)
      {
        // Marquee speed grows with core count, for example 8 processors give 60 + 20 * 8 = 220.
        osProgressInCalculation.AutoProgressSpeed = 60 + (20 * Environment.ProcessorCount);
        osProgressInCalculation.ProgressStyle = OSProgress.OSProgressStyleConstants.MarqueeProgressStyle;

        TaskController.RecipeCalcException = null;
        Cursor = Cursors.WaitCursor;

        // A glass pane docked over the whole form and brought to front blocks input to the wizard
        // while the calculation runs; it is removed and disposed again when the flag is cleared.
        glassPane = new GlassPane();
        this.Controls.Add(glassPane);
        glassPane.Dock = DockStyle.Fill;
        glassPane.Visible = true;
        glassPane.BringToFront();
        glassPane.InvalidateEx();
      }
      else
      {
        Cursor = Cursors.Default;
        if (glassPane != null)
        {
          glassPane.Visible = false;
          this.Controls.Remove(glassPane);
          glassPane.Dispose();
          glassPane = null;
        }
      }
    }



    private void RecipeCalculationForm_Load(object sender, EventArgs e)
    {
      if (DesignMode)
      {
        return;
      }

      Literals literals = Literals.Instance;
      TaskController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);
      InCalculationLook(false);

      TaskController.InitStepsWithDefaults();

      // The wizard counts as cancelled unless a branch below loads something and clears the flag;
      // if it stays true the form minimises and closes itself after Load.
      TaskController.RecipeWizardCanceled = true; //Default is true, if we initialize something we set it to false

      switch (TaskController.RecipeWizardMode)
      {
        case RECIPE_WIZARD_MODE.TEMPLATE:
          TaskController.InitNewTemplateBasedOnDefaultTemplate();
          break;
        case RECIPE_WIZARD_MODE.TEMPLATE_COLORMATCH:
          if (templateOid == Guid.Empty)
          {
            TaskController.ToTemplateSelection();
          }
          else
          {
            // When the given template cannot be loaded, the window falls back to editing the
            // default settings as a plain template under the requested oid.
            if (!TaskController.LoadGivenTemplate(templateOid))
            {
              TaskController.WindowTitle= literals["COLORMATCH_SETTINGS"];
              ResultDS.ResultRow row = TaskController.Result.Result[0];
              row.Name = literals["DEFAULT_COLORMATCH_SETTINGS"];
              row.Result_OID = templateOid;
              TaskController.RecipeWizardMode = RECIPE_WIZARD_MODE.TEMPLATE;
            }
          }
          break;
        case RECIPE_WIZARD_MODE.NEW_RECIPE:
          TaskController.WindowTitle= literals.GetLiteral("NEW_RECIPE");
          if (templateOid == Guid.Empty)
          {
            TaskController.ToTemplateSelection();
          }
          else
          {
            TaskController.LoadGivenTemplate(templateOid);
          }
          break;
        case RECIPE_WIZARD_MODE.CORRECT_RECIPE:
          if (resultToCorrect == null)
          {
            TaskController.ToRecipeSelection();
            Log?.Info("TaskController.Result: " + TaskController.Result);
            ClaimsPrincipal principal = ObjectFactory.Create<IUserState>().Principal;
            //000142913
            if (TaskController.Result is not null 
              && TaskController.Result.Result.Count > 0 && !TaskController.Result.Result[TaskController.Result.Result.Count - 1].IsRecipeTypeNull())              
            {
              if (TaskController.Result.Result[TaskController.Result.Result.Count - 1].RecipeType == 3 && !principal.HasColibriPermission(Permission.RecipeOpenMasterAllowed))
              {
                Log?.Info("opening MASTER recipe without the PERMISSION.RECIPE_OPEN_MASTER_ALLOWED " + TaskController.Result.Result[0].Result_OID.ToString());
                // The master recipe case cancels silently, unlike the other recipe types, which
                // first show a no-permission message.
                TaskController.RecipeWizardCanceled = true;//#000126283
              }

              if (TaskController.Result.Result[TaskController.Result.Result.Count - 1].RecipeType == 2 && !principal.HasColibriPermission(Permission.RecipeOpenDevelopmentAllowed))
              {
                Log?.Info("opening DEVELOPMENT recipe without the Permission.RecipeOpenDevelopmentAllowed " + TaskController.Result.Result[0].Result_OID.ToString());
                MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                TaskController.RecipeWizardCanceled = true;
              }
              if (TaskController.Result.Result[TaskController.Result.Result.Count - 1].RecipeType == 6 && !principal.HasColibriPermission(Permission.RecipeOpenInProductionAllowed))
              {
                Log?.Info("opening INPRODUCTION recipe without the Permission.RecipeOpenDevelopmentAllowed " + TaskController.Result.Result[0].Result_OID.ToString());
                MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                TaskController.RecipeWizardCanceled = true;
              }
              if (TaskController.Result.Result[TaskController.Result.Result.Count - 1].RecipeType == 4 && !principal.HasColibriPermission(Permission.RecipeOpenProducedAllowed))
              {
                Log?.Info("opening PRODUCED recipe without the Permission.RecipeOpenProducedAllowed " + TaskController.Result.Result[0].Result_OID.ToString());
                MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                TaskController.RecipeWizardCanceled = true;
              }
            }
            //end 000142913
          }
          else
          {
            TaskController.RecipeWizardCanceled = false; // resultToCorrect is known and not null
            TaskController.Result.Set(resultToCorrect); //Just the base set everythings for the correction
          }
          break;
      }

      if (TaskController.RecipeWizardCanceled)
      {
        WindowState = FormWindowState.Minimized;
        // Close is posted with BeginInvoke rather than called directly because the form is still
        // inside its Load handler.
        BeginInvoke(new EventHandler(OnDoClose), new Object[2] { this, new EventArgs()});
      }
      else
      {
        InitVisibilityOfSteps();
        // Wizard-mode specific stuff
        TaskController.InitWithWizardMode();

        // The preselected standard is loaded after the wizard mode setup so that setup cannot
        // overwrite it.
        if (standardOid != Guid.Empty)
        {
          TaskController.LoadStandard(standardOid);
        }

        switch (TaskController.RecipeWizardMode)
        {
          case RECIPE_WIZARD_MODE.TEMPLATE:
          case RECIPE_WIZARD_MODE.TEMPLATE_COLORMATCH:
            TaskController.ToColorantSetSelection();
            break;
          case RECIPE_WIZARD_MODE.NEW_RECIPE:
            TaskController.ToStandardSelection();
            break;
          case RECIPE_WIZARD_MODE.CORRECT_RECIPE:
            TaskController.ToRecipe();
            break;
          default:
            break;
        }
      }
      // Called directly once because the VisibleChanged events may have fired before the
      // mode-specific button visibility was final.
      BottomPanelControl_VisibleChanged(null, null);
    }

    private void OnDoClose(object sender, EventArgs e)
    {
      Close();
    }

    internal void InitVisibilityOfSteps()
    {
      barButtonColorantSet.Visibility = TaskController.ColorantSetSelectionControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonStandard.Visibility = TaskController.StandardSelectionControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonCustomProps.Visibility = TaskController.CustomPropertiesControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonColorants.Visibility = TaskController.ColorantSelectionControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonFormulation.Visibility = TaskController.FormulationControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonExpertSystem.Visibility = TaskController.ExpertSystemControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      // In correction mode the expert system step stays visible but its controls are read-only
      // unless cheat visibility is on.
      if (barButtonExpertSystem.Visibility == BarItemVisibility.Always &&
          TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE &&
          !Selratia.Biz.Recipe.Visibility.IsCheatVisibility())
      {
        TaskController.ExpertSystemControl.EnableControls(false);
      }
      barButtonRecipe.Visibility = TaskController.RecipeResultControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;
      barButtonQC.Visibility = TaskController.QualityControlControl.IsVisible() ? BarItemVisibility.Always : BarItemVisibility.Never;

      // The order of these additions defines the wizard order used by Forward, Backward, Alt+Home
      // and Alt+End.
      wizardStepList.Clear();
      if (TaskController.ColorantSetSelectionControl.IsVisible())
      {
        wizardStepList.Add(TaskController.ColorantSetSelectionControl.GetNavigationValue());
      }
      if (TaskController.StandardSelectionControl.IsVisible())
      {
        wizardStepList.Add(TaskController.StandardSelectionControl.GetNavigationValue());
      }
      if (TaskController.CustomPropertiesControl.IsVisible())
      {
        wizardStepList.Add(TaskController.CustomPropertiesControl.GetNavigationValue());
      }
      if (TaskController.ColorantSelectionControl.IsVisible())
      {
        wizardStepList.Add(TaskController.ColorantSelectionControl.GetNavigationValue());
      }
      if (TaskController.FormulationControl.IsVisible())
      {
        wizardStepList.Add(TaskController.FormulationControl.GetNavigationValue());
      }
      if (TaskController.ExpertSystemControl.IsVisible())
      {
        wizardStepList.Add(TaskController.ExpertSystemControl.GetNavigationValue());
      }
      if (TaskController.RecipeResultControl.IsVisible())
      {
        wizardStepList.Add(TaskController.RecipeResultControl.GetNavigationValue());
      }
      if (TaskController.QualityControlControl.IsVisible())
      {
        wizardStepList.Add(TaskController.QualityControlControl.GetNavigationValue());
      }

      // Each step maps to its neighbour; the first step maps backward to itself and the last maps
      // forward to itself, which OnSelectedViewChanged uses to disable the buttons. For steps A,
      // B, C: forward A to B, B to C, C to C; backward A to A, B to A, C to B.
      TaskController.ForwardNavigation = new Hashtable();
      TaskController.BackwardNavigation = new Hashtable();
      // With no visible step the loop below adds nothing and both maps stay empty.
      if (wizardStepList.Count == 1)
      {
        TaskController.ForwardNavigation.Add(wizardStepList[0], wizardStepList[0]);
        TaskController.BackwardNavigation.Add(wizardStepList[0], wizardStepList[0]);
      }
      else if (wizardStepList.Count == 2)
      {
        TaskController.ForwardNavigation.Add(wizardStepList[0], wizardStepList[1]);
        TaskController.BackwardNavigation.Add(wizardStepList[0], wizardStepList[0]);
        TaskController.ForwardNavigation.Add(wizardStepList[1], wizardStepList[1]);
        TaskController.BackwardNavigation.Add(wizardStepList[1], wizardStepList[0]);
      }
      else
      {
        for (int i = 0; i < wizardStepList.Count; i++)
        {
          if (i == 0)
          {
            TaskController.ForwardNavigation.Add(wizardStepList[i], wizardStepList[i + 1]);
            TaskController.BackwardNavigation.Add(wizardStepList[i], wizardStepList[i]);
          }
          else if (i > 0 && i < wizardStepList.Count - 1)
          {
            TaskController.ForwardNavigation.Add(wizardStepList[i], wizardStepList[i + 1]);
            TaskController.BackwardNavigation.Add(wizardStepList[i], wizardStepList[i - 1]);
          }
          else
          {
            TaskController.ForwardNavigation.Add(wizardStepList[i], wizardStepList[i]);
            TaskController.BackwardNavigation.Add(wizardStepList[i], wizardStepList[i - 1]);
          }
        }
      }
    }

    private void MainControllerState_StateChanged(object sender, StateChangedEventArgs e)
    {
      switch (e.Key)
      {
        // This key is compared as a plain string; the colorant set is reloaded whenever the main
        // controller publishes a change under it.
        case "{1529CF77-C130-471d-BD53-FCD0BC04425F}":
          TaskController.ReloadColorantSet();
          break;
      }
    }


    private void State_StateChanged(object sender, StateChangedEventArgs e)
    {
      // State changes can be raised from a worker thread during calculation, so each handler is
      // marshalled to the UI thread when needed.
      object[] arg = new object[2]{sender, e};

      switch (e.Key)
      {
        case "{DF97C40A-531D-4ddb-A31B-A98422D5C5B9}":
          if (this.InvokeRequired)
          {
            this.BeginInvoke(new EventHandler(OnRecipeResultChanged), arg);
          }
          else
          {
            OnRecipeResultChanged(sender, e);
          }
          break;

        case "{855B565A-14E4-4e21-8728-404BEB1EDF4C}":
          if (this.InvokeRequired)
          {
            this.BeginInvoke(new EventHandler(OnSelectedViewChanged), arg);
          }
          else
          {
            OnSelectedViewChanged(sender, e);
          }
          break;
        
        case "{2C7AC78C-034A-4990-A7CE-ADC29D7FAB86}":
          if (this.InvokeRequired)
          {
            this.BeginInvoke(new EventHandler(OnWindowTitleChanged), arg);
          }
          else
          {
            OnWindowTitleChanged(sender, e);
          }
          break;
        
        case "{0C14F99B-3E9D-482f-9839-0F205C4ED2DC}":
          if (this.InvokeRequired)
          {
            this.BeginInvoke(new EventHandler(OnTemplateNameChanged), arg);
          }
          else
          {
            OnTemplateNameChanged(sender, e);
          }
          break;
      }
    }

    private void OnTemplateNameChanged(object sender, EventArgs e)
    {
      TaskController.WindowTitle = "[" + TaskController.TemplateName + "]";
    }

    private void OnWindowTitleChanged(object sender, EventArgs e)
    {
      Log?.Debug("Enter RecipeCalculationForm.OnWindowTitleChanged");
      Text = TaskController.WindowTitle;
    }

    private void OnSelectedViewChanged(object sender, EventArgs e)
    {
      Log?.Debug("Enter RecipeCalculationForm.OnSelectedViewChanged");
      barButtonColorantSet.Down = false;
      barButtonStandard.Down = false;
      barButtonCustomProps.Down = false;
      barButtonColorants.Down = false;
      barButtonFormulation.Down = false;
      barButtonExpertSystem.Down = false;
      barButtonRecipe.Down = false;
      barButtonQC.Down = false;
      switch (TaskController.SelectedView)
      {
        case "colorantSetSelectionControl":
          barButtonColorantSet.Down = true;
          break;
        case "standardSelectionControl":
          barButtonStandard.Down = true;
          break;
        case "customPropertiesControl":
          barButtonCustomProps.Down = true;
          break;
        case "colorantSelectionControl":
          barButtonColorants.Down = true;
          break;
        case "formulationControl":
          barButtonFormulation.Down = true;
          break;
        case "expertSystemControl":
          barButtonExpertSystem.Down = true;
          break;
        case "recipeResultControl":
          barButtonRecipe.Down = true;
          break;
        case "qualityControlControl":
          barButtonQC.Down = true;
          break;
      }

      // A step whose neighbour is itself is at an end of the wizard; the indexer throws if the
      // selected view is not in the map.
      simpleButtonForward.Enabled = TaskController.SelectedView != TaskController.ForwardNavigation[TaskController.SelectedView].ToString();
      simpleButtonBackward.Enabled = TaskController.SelectedView != TaskController.BackwardNavigation[TaskController.SelectedView].ToString();
    }

    private void OnRecipeResultChanged(object sender, EventArgs e)
    {
      Log?.Debug("Enter RecipeCalculationForm.OnRecipeResultChanged");
      TaskController.LoadResult(TaskController.Result);
    }

    private void barButtonColorantSet_ItemClick(object sender, ItemClickEventArgs e)
    {
      // An invalid current step blocks every navigation and the check button is reset so it does
      // not look selected.
      if (TaskController.IsValid())
      {
        TaskController.ToColorantSetSelection();
        barButtonColorantSet.Down = true;
      }
      else
      {
        barButtonColorantSet.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonStandard_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToStandardSelection();
        barButtonStandard.Down = true;
      }
      else
      {
        barButtonStandard.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonCustomProps_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToCustomProps();
        barButtonCustomProps.Down = true;
      }
      else
      {
        barButtonCustomProps.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonColorants_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToColorantSelection();
        barButtonColorants.Down = true;
      }
      else
      {
        barButtonColorants.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonFormulation_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToFormulation();
        barButtonFormulation.Down = true;
      }
      else
      {
        barButtonFormulation.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonExpertSystem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToExpertSystem();
        barButtonExpertSystem.Down = true;
      }
      else
      {
        barButtonExpertSystem.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonRecipe_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToRecipe();
        barButtonRecipe.Down = true;
      }
      else
      {
        barButtonRecipe.Down = false;
        //don't do anything not valid
      }
    }

    private void barButtonQC_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.ToQualityControl();
        barButtonQC.Down = true;
      }
      else
      {
        barButtonQC.Down = false;
        //don't do anything not valid
      }
    }

    private void simpleButtonBackward_Click(object sender, EventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.Backward();
      }
    }

    private void simpleButtonForward_Click(object sender, EventArgs e)
    {
      if (TaskController.IsValid())
      {
        TaskController.Forward();
      }
    }

    /// <summary>
    /// Click Handler for CalculateRecipe button
    /// </summary>
    private async void simpleButtonRecipe_Click(object sender, EventArgs e)
    {
      // do nothing if already in calculation
      if (inCalculation)
      {
        return;
      }

      // Set before validation so a second click that arrives while the prompts below are open is
      // ignored; every early return must reset it or the recipe button stays dead.
      inCalculation = true;

      try
      {
        if (!TaskController.IsValid())
        {
          inCalculation = false;
          return;
        }

        if (!ContinueIfFixedLeftovers())
        {
          inCalculation = false;
          return;
        }

        InCalculationLook(true);
        TaskController.CollectDataForRecipe();
        TaskController.ToRecipe();
        TaskController.PredictedRecipe.Clear();

        calculateRecipeCts = new CancellationTokenSource();

        // The continuation runs on the UI thread and only when the calculation task ran to
        // completion; if the token is cancelled (form closing) the continuation is cancelled too,
        // so the await throws OperationCanceledException and the result is never applied to a
        // closing form.
        await CalculateRecipeAsync(calculateRecipeCts.Token)
          .ContinueWith(
          t => OnCalculateRecipeCompleted(),
          calculateRecipeCts.Token,
          TaskContinuationOptions.OnlyOnRanToCompletion,
          TaskScheduler.FromCurrentSynchronizationContext());
      }
      catch (OperationCanceledException) when (calculateRecipeCts?.IsCancellationRequested == true)
      {
        //OK Abandon
        return;
      }
      catch (Exception exception)
      {
        inCalculation = false;
        InCalculationLook(false);
        messageHelper.FatalError(exception);
      }
      finally
      {
        // Runs after every exit path, including the early returns, so the token source is disposed
        // and cleared; the closing handler relies on a null source meaning no calculation is
        // pending.
        calculateRecipeCts?.Dispose();
        calculateRecipeCts = null;
      }
    }

    /// <summary>
    /// Warns the user if fixed leftovers could generate multiple recipes.
    /// return false if the user does not want to continue, true else.
    /// </summary>
    /// <returns></returns>
    private bool ContinueIfFixedLeftovers()
    {
      FixedLeftoverCombinatoricsForDS calculator = new FixedLeftoverCombinatoricsForDS();
      int countInvalids, countValids;
      calculator.GetCountAndNumberOfCombinations((CombinatoricsParametersDS)TaskController.CombinatoricsParameters, out countInvalids, out countValids);
      // The warning is shown only when more than one invalid combination exists; the valid count
      // is shown plus one.
      if ((countInvalids > 1) &&
        (messageHelper.YesNoQuestion(LiteralsResx.MULTIPLE_FIXED_LEFTOVERS_INFO, countInvalids, countValids + 1) == DialogResult.No))
      {
        return false;
      }
      return true;
    }

    private void CalculateRecipe()
    {
      try
      {
        if (Log?.IsDebugEnabled == true)
        {
          MemoryStream stream = new MemoryStream();
          TaskController.Target.WriteXml(stream);
          Log?.Debug(Encoding.UTF8.GetString(stream.ToArray()));
        }

        // Runs on a worker thread through Task.Run, so nothing in this method may touch form
        // controls directly except through the message helper.
        TaskController.CalculateRecipe();
      }
      catch (RecipeCalculationErrorException recipeCalcException)
      {
        Log?.Error(recipeCalcException.Message, recipeCalcException);
        TaskController.RecipeCalcException = recipeCalcException;
      }
      catch (Exception exception)
      {
        MessageBoxHelper.Instance.FatalError(exception);        
      }
    }

    private async Task CalculateRecipeAsync(CancellationToken cancellationToken)
    {     
      await Task.Run(() => CalculateRecipe(), cancellationToken);
    }


    private void OnCalculateRecipeCompleted()
    {
      // Suspends every step control that supports ISupportInitialize while the result tables are
      // replaced, so they refresh once at EndInit instead of on each change.
      BeginInit();
      recipeResultControl.OnTargetChanged(null, null);
      TaskController.ToRecipe();
      TaskController.RecipeList.Set(TaskController.TempRecipeList);
      TaskController.RecipeSummary.Set(TaskController.TempRecipeSummary);

      // The busy flag and the busy look are reset only after the temporary lists have been copied
      // into the visible result.
      inCalculation = false;
      InCalculationLook(false);
      EndInit();
    }

    private void simpleButtonSaveTemplate_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      TaskController.ToSaveTemplate();
      Cursor = Cursors.Default;
    }

    private void simpleButtonSaveTemplateAs_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      TaskController.ToSaveTemplateAs();
      Cursor = Cursors.Default;
    }

    private void simpleButtonVisibility_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      TaskController.ToVisibilityStepPopup();
      Cursor = Cursors.Default;
    }

    private void RecipeCalculationForm_Closing(object sender, CancelEventArgs e)
    {
      if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE)
      {
        // Offers to save the correction only if a predicted recipe exists and the row is still
        // attached, not deleted and not locked.
        bool recipePresent = TaskController.PredictedRecipe.Sample_Spectrum.Count > 0;
        ResultDS.ResultRow resultRow = TaskController.SelectedResultRow;
        if (resultRow != null &&
            resultRow.RowState != DataRowState.Deleted &&
            resultRow.RowState != DataRowState.Detached &&
            (resultRow.IsIsLockedNull() || !resultRow.IsLocked) &&
            recipePresent)
        {
          DialogResult answer = messageHelper.
            YesNoCancelQuestionWithCaption("WANT_TO_SAVE_CORRECTION?", "CORRECTION_RECIPE");
          if (answer == DialogResult.Yes)
          {
            // A deleted folder aborts the save but still lets the form close.
            if (Data.DataBrowser.Folders.GetFolder(resultRow.Folder_OID).Folder.Count == 0)
            {
              messageHelper.Warning("Your recipe can't be saved because the folder that contained it has been deleted.");
              return;
            }
            TaskController.SaveResultRow(resultRow);
          }
          else if (answer == DialogResult.Cancel)
          {
            e.Cancel = true;
          }
        }
      }
    }

    private void RecipeCalculationForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Both closing handlers are attached to FormClosing, this one after the correction save
      // prompt; if either sets Cancel the running calculation keeps going.
      if ((TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.NEW_RECIPE) &&
            inCalculation &&
         (messageHelper.YesNoQuestion("CALCULATION_IN_PROGRESS") == DialogResult.No))
      {
        e.Cancel = true;
      }
      //Abandon the calculation if it is still running
      if (!e.Cancel && calculateRecipeCts?.IsCancellationRequested == false)
      {
        calculateRecipeCts?.Cancel();
      }
    }

    /// <summary>
    /// Gets a value indicating whether [in calculation].
    /// </summary>
    /// <value><c>true</c> if [in calculation]; otherwise, <c>false</c>.</value>
    public bool InCalculation => inCalculation;

    #region Keyboard handling
    private void RecipeCalculationForm_KeyDown(object sender, KeyEventArgs keyEventArgs)
    {
      // Wizard shortcuts need Alt; KeyPreview lets the form see the keys before the focused step
      // control.
      if (!keyEventArgs.Alt)
        return;

      switch ((Keys)keyEventArgs.KeyValue)
      {
        case Keys.Left:
          TaskController.Backward();
          keyEventArgs.Handled = true;
          break;
        case Keys.Right:
          TaskController.Forward();
          keyEventArgs.Handled = true;
          break;
        case Keys.Home:
          // Throws on Alt+Home or Alt+End when no step is visible, since the step list is then
          // empty.
          TaskController.ToTabPage(wizardStepList[0]);
          keyEventArgs.Handled = true;
          break;
        case Keys.End:
          TaskController.ToTabPage(wizardStepList[wizardStepList.Count - 1]);
          keyEventArgs.Handled = true;
          break;
      }
    }

    #endregion
    /// <summary>
    /// Adjusts the height of the bottom panel to the visibility of its buttons.
    /// </summary>
    private void BottomPanelControl_VisibleChanged(object sender, EventArgs e)
    {
      bool someVisible = false;
      foreach (Control c in panelBottom.Controls)
      {
        if (c.Visible)
        {
          someVisible = true;
          break;
        }
      }
      // A height of 1 collapses the bottom panel when none of its buttons are visible.
      panelBottom.Height = someVisible ? 44 : 1;
    }

    /// <summary>
    /// Gets the main controller.
    /// </summary>
    /// <value>The main controller.</value>
    public MainController MainController => mainController;

    /// <summary>
    /// Begins the init.
    /// </summary>
    public void BeginInit()
    {
      foreach (Control c in panelControlContainer.ScrollableArea.Controls)
      {
        if (c is ISupportInitialize isi)
        {
          isi.BeginInit();
        }
      }
    }

    /// <summary>
    /// Ends the init.
    /// </summary>
    public void EndInit()
    {
      foreach (Control c in panelControlContainer.ScrollableArea.Controls)
      {
        if (c is ISupportInitialize isi)
        {
          isi.EndInit();
        }
      }
    }

    /// <summary>
    /// Updates the save button.
    /// </summary>
    public void UpdateSaveButton()
    {
      recipeResultControl.UpdateSaveButton();
    }
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (mainController != null)
      {
        // Removes every state-changed subscription from the main controller, not only the one
        // added in Initialize.
        mainController.State.UnsubscribeAllStateChangedEvent();
        mainController = null;
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeCalculationForm));
      this.panelControlContainer = new Selratia.Controls.UI.ScrollableDockControl();
      this.qualityControlControl = new Selratia.RecipeCalculation.RecipeWizardSteps.QualityControlControl();
      this.colorantSelectionControl = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionControl();
      this.customPropertiesControl = new Selratia.RecipeCalculation.RecipeWizardSteps.CustomPropsControl();
      this.formulationControl = new Selratia.RecipeCalculation.RecipeWizardSteps.FormulationControl();
      this.colorantSetSelectionControl = new Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSetSelectionControl();
      this.standardSelectionControl = new Selratia.RecipeCalculation.RecipeWizardSteps.StandardSelectionControl();
      this.recipeResultControl = new Selratia.RecipeCalculation.RecipeWizardSteps.RecipeResultControl();
      this.expertSystemControl = new Selratia.RecipeCalculation.RecipeWizardSteps.ExpertSystemControl();
      this.recipeWorkflowBarManager = new DevExpress.XtraBars.BarManager(this.components);
      this.bar2 = new DevExpress.XtraBars.Bar();
      this.barButtonColorantSet = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonStandard = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonCustomProps = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonColorants = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonFormulation = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonExpertSystem = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonRecipe = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonQC = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
      this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
      this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
      this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
      this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonOrderData = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
      this.panelBottom = new DevExpress.XtraEditors.PanelControl();
      this.simpleButtonVisibility = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonSaveTemplateAs = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonSaveTemplate = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonRecipe = new DevExpress.XtraEditors.SimpleButton();
      this.osProgressInCalculation = new Selratia.Controls.InfiniteProgressbar.OSProgress();
      this.simpleButtonForward = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonBackward = new DevExpress.XtraEditors.SimpleButton();
      this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
      this.panelRight = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlContainer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlContainer.ScrollableArea)).BeginInit();
      this.panelControlContainer.ScrollableArea.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.qualityControlControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.recipeResultControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.recipeWorkflowBarManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelBottom)).BeginInit();
      this.panelBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelRight)).BeginInit();
      this.panelRight.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelControlContainer
      // 
      resources.ApplyResources(this.panelControlContainer, "panelControlContainer");
      this.panelControlContainer.MinimumScrollSize = new System.Drawing.Size(911, 575);
      this.panelControlContainer.Name = "panelControlContainer";
      // 
      // panelControlContainer.ScrollableArea
      // 
      this.panelControlContainer.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlContainer.ScrollableArea.Controls.Add(this.qualityControlControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.colorantSelectionControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.customPropertiesControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.formulationControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.colorantSetSelectionControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.standardSelectionControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.recipeResultControl);
      this.panelControlContainer.ScrollableArea.Controls.Add(this.expertSystemControl);
      resources.ApplyResources(this.panelControlContainer.ScrollableArea, "panelControlContainer.ScrollableArea");
      this.panelControlContainer.ScrollableArea.Name = "ScrollableArea";
      // 
      // qualityControlControl
      // 
      this.qualityControlControl.InternalController = null;
      this.qualityControlControl.InternalNavigator = null;
      this.qualityControlControl.InternalViewName = null;
      resources.ApplyResources(this.qualityControlControl, "qualityControlControl");
      this.qualityControlControl.Name = "qualityControlControl";
      // 
      // colorantSelectionControl
      // 
      resources.ApplyResources(this.colorantSelectionControl, "colorantSelectionControl");
      this.colorantSelectionControl.InternalController = null;
      this.colorantSelectionControl.InternalNavigator = null;
      this.colorantSelectionControl.InternalViewName = null;
      this.colorantSelectionControl.Name = "colorantSelectionControl";
      // 
      // customPropertiesControl
      // 
      resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
      this.customPropertiesControl.InternalController = null;
      this.customPropertiesControl.InternalNavigator = null;
      this.customPropertiesControl.InternalViewName = null;
      this.customPropertiesControl.Name = "customPropertiesControl";
      // 
      // formulationControl
      // 
      resources.ApplyResources(this.formulationControl, "formulationControl");
      this.formulationControl.InternalController = null;
      this.formulationControl.InternalNavigator = null;
      this.formulationControl.InternalViewName = null;
      this.formulationControl.Name = "formulationControl";
      // 
      // colorantSetSelectionControl
      // 
      resources.ApplyResources(this.colorantSetSelectionControl, "colorantSetSelectionControl");
      this.colorantSetSelectionControl.InternalController = null;
      this.colorantSetSelectionControl.InternalNavigator = null;
      this.colorantSetSelectionControl.InternalViewName = null;
      this.colorantSetSelectionControl.Name = "colorantSetSelectionControl";
      // 
      // standardSelectionControl
      // 
      resources.ApplyResources(this.standardSelectionControl, "standardSelectionControl");
      this.standardSelectionControl.InManual = false;
      this.standardSelectionControl.InStandardUpdate = false;
      this.standardSelectionControl.InternalController = null;
      this.standardSelectionControl.InternalNavigator = null;
      this.standardSelectionControl.InternalViewName = null;
      this.standardSelectionControl.Name = "standardSelectionControl";
      // 
      // recipeResultControl
      // 
      resources.ApplyResources(this.recipeResultControl, "recipeResultControl");
      this.recipeResultControl.InternalController = null;
      this.recipeResultControl.InternalNavigator = null;
      this.recipeResultControl.InternalViewName = null;
      this.recipeResultControl.Name = "recipeResultControl";
      // 
      // expertSystemControl
      // 
      this.expertSystemControl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("expertSystemControl.Appearance.BackColor")));
      this.expertSystemControl.Appearance.Options.UseBackColor = true;
      resources.ApplyResources(this.expertSystemControl, "expertSystemControl");
      this.expertSystemControl.InternalController = null;
      this.expertSystemControl.InternalNavigator = null;
      this.expertSystemControl.InternalViewName = null;
      this.expertSystemControl.Name = "expertSystemControl";
      // 
      // recipeWorkflowBarManager
      // 
      this.recipeWorkflowBarManager.AllowCustomization = false;
      this.recipeWorkflowBarManager.AllowMoveBarOnToolbar = false;
      this.recipeWorkflowBarManager.AllowQuickCustomization = false;
      this.recipeWorkflowBarManager.AllowShowToolbarsPopup = false;
      this.recipeWorkflowBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
      this.bar2});
      this.recipeWorkflowBarManager.DockControls.Add(this.barDockControl1);
      this.recipeWorkflowBarManager.DockControls.Add(this.barDockControl2);
      this.recipeWorkflowBarManager.DockControls.Add(this.barDockControl3);
      this.recipeWorkflowBarManager.DockControls.Add(this.barDockControl4);
      this.recipeWorkflowBarManager.Form = this;
      this.recipeWorkflowBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
      this.barSubItem1,
      this.barButtonItem1,
      this.barButtonColorantSet,
      this.barButtonOrderData,
      this.barButtonStandard,
      this.barButtonCustomProps,
      this.barButtonColorants,
      this.barButtonExpertSystem,
      this.barButtonRecipe,
      this.barButtonQC,
      this.barButtonFormulation,
      this.barButtonItem4});
      this.recipeWorkflowBarManager.MaxItemId = 17;
      this.recipeWorkflowBarManager.StatusBar = this.bar2;
      // 
      // bar2
      // 
      this.bar2.BarItemHorzIndent = 2;
      this.bar2.BarItemVertIndent = 4;
      this.bar2.BarName = "RecipeCalculationBar";
      this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
      this.bar2.DockCol = 0;
      this.bar2.DockRow = 0;
      this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
      this.bar2.FloatLocation = new System.Drawing.Point(540, 434);
      this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonColorantSet),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonStandard),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonCustomProps),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonColorants),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonFormulation),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonExpertSystem),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonRecipe),
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonQC)});
      this.bar2.OptionsBar.AllowQuickCustomization = false;
      this.bar2.OptionsBar.DisableClose = true;
      this.bar2.OptionsBar.DisableCustomization = true;
      this.bar2.OptionsBar.DrawDragBorder = false;
      this.bar2.OptionsBar.RotateWhenVertical = false;
      this.bar2.OptionsBar.UseWholeRow = true;
      resources.ApplyResources(this.bar2, "bar2");
      // 
      // barButtonColorantSet
      // 
      resources.ApplyResources(this.barButtonColorantSet, "barButtonColorantSet");
      this.barButtonColorantSet.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonColorantSet.Id = 2;
      this.barButtonColorantSet.Name = "barButtonColorantSet";
      this.barButtonColorantSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonColorantSet_ItemClick);
      // 
      // barButtonStandard
      // 
      resources.ApplyResources(this.barButtonStandard, "barButtonStandard");
      this.barButtonStandard.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonStandard.Id = 4;
      this.barButtonStandard.Name = "barButtonStandard";
      this.barButtonStandard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonStandard_ItemClick);
      // 
      // barButtonCustomProps
      // 
      resources.ApplyResources(this.barButtonCustomProps, "barButtonCustomProps");
      this.barButtonCustomProps.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonCustomProps.Id = 5;
      this.barButtonCustomProps.Name = "barButtonCustomProps";
      this.barButtonCustomProps.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCustomProps_ItemClick);
      // 
      // barButtonColorants
      // 
      resources.ApplyResources(this.barButtonColorants, "barButtonColorants");
      this.barButtonColorants.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonColorants.Id = 6;
      this.barButtonColorants.Name = "barButtonColorants";
      this.barButtonColorants.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonColorants_ItemClick);
      // 
      // barButtonFormulation
      // 
      resources.ApplyResources(this.barButtonFormulation, "barButtonFormulation");
      this.barButtonFormulation.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonFormulation.Id = 9;
      this.barButtonFormulation.Name = "barButtonFormulation";
      this.barButtonFormulation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFormulation_ItemClick);
      // 
      // barButtonExpertSystem
      // 
      resources.ApplyResources(this.barButtonExpertSystem, "barButtonExpertSystem");
      this.barButtonExpertSystem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonExpertSystem.Id = 6;
      this.barButtonExpertSystem.Name = "barButtonExpertSystem";
      this.barButtonExpertSystem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExpertSystem_ItemClick);
      // 
      // barButtonRecipe
      // 
      resources.ApplyResources(this.barButtonRecipe, "barButtonRecipe");
      this.barButtonRecipe.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonRecipe.Id = 8;
      this.barButtonRecipe.Name = "barButtonRecipe";
      this.barButtonRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonRecipe_ItemClick);
      // 
      // barButtonQC
      // 
      resources.ApplyResources(this.barButtonQC, "barButtonQC");
      this.barButtonQC.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      this.barButtonQC.Id = 9;
      this.barButtonQC.Name = "barButtonQC";
      this.barButtonQC.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonQC_ItemClick);
      // 
      // barDockControl1
      // 
      this.barDockControl1.CausesValidation = false;
      resources.ApplyResources(this.barDockControl1, "barDockControl1");
      // 
      // barDockControl2
      // 
      this.barDockControl2.CausesValidation = false;
      resources.ApplyResources(this.barDockControl2, "barDockControl2");
      // 
      // barDockControl3
      // 
      this.barDockControl3.CausesValidation = false;
      resources.ApplyResources(this.barDockControl3, "barDockControl3");
      // 
      // barDockControl4
      // 
      this.barDockControl4.CausesValidation = false;
      resources.ApplyResources(this.barDockControl4, "barDockControl4");
      // 
      // barSubItem1
      // 
      resources.ApplyResources(this.barSubItem1, "barSubItem1");
      this.barSubItem1.Id = 0;
      this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
      this.barSubItem1.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
      this.barSubItem1.Name = "barSubItem1";
      // 
      // barButtonItem1
      // 
      resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
      this.barButtonItem1.Id = 1;
      this.barButtonItem1.Name = "barButtonItem1";
      // 
      // barButtonOrderData
      // 
      this.barButtonOrderData.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      resources.ApplyResources(this.barButtonOrderData, "barButtonOrderData");
      this.barButtonOrderData.Id = 3;
      this.barButtonOrderData.Name = "barButtonOrderData";
      // 
      // barButtonItem4
      // 
      resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
      this.barButtonItem4.Id = 15;
      this.barButtonItem4.Name = "barButtonItem4";
      // 
      // panelBottom
      // 
      this.panelBottom.Controls.Add(this.simpleButtonVisibility);
      this.panelBottom.Controls.Add(this.simpleButtonSaveTemplateAs);
      this.panelBottom.Controls.Add(this.simpleButtonSaveTemplate);
      resources.ApplyResources(this.panelBottom, "panelBottom");
      this.panelBottom.Name = "panelBottom";
      // 
      // simpleButtonVisibility
      // 
      resources.ApplyResources(this.simpleButtonVisibility, "simpleButtonVisibility");
      this.simpleButtonVisibility.Name = "simpleButtonVisibility";
      this.simpleButtonVisibility.VisibleChanged += new System.EventHandler(this.BottomPanelControl_VisibleChanged);
      this.simpleButtonVisibility.Click += new System.EventHandler(this.simpleButtonVisibility_Click);
      // 
      // simpleButtonSaveTemplateAs
      // 
      resources.ApplyResources(this.simpleButtonSaveTemplateAs, "simpleButtonSaveTemplateAs");
      this.simpleButtonSaveTemplateAs.Name = "simpleButtonSaveTemplateAs";
      this.simpleButtonSaveTemplateAs.VisibleChanged += new System.EventHandler(this.BottomPanelControl_VisibleChanged);
      this.simpleButtonSaveTemplateAs.Click += new System.EventHandler(this.simpleButtonSaveTemplateAs_Click);
      // 
      // simpleButtonSaveTemplate
      // 
      resources.ApplyResources(this.simpleButtonSaveTemplate, "simpleButtonSaveTemplate");
      this.simpleButtonSaveTemplate.Name = "simpleButtonSaveTemplate";
      this.simpleButtonSaveTemplate.VisibleChanged += new System.EventHandler(this.BottomPanelControl_VisibleChanged);
      this.simpleButtonSaveTemplate.Click += new System.EventHandler(this.simpleButtonSaveTemplate_Click);
      // 
      // simpleButtonRecipe
      // 
      resources.ApplyResources(this.simpleButtonRecipe, "simpleButtonRecipe");
      this.simpleButtonRecipe.Name = "simpleButtonRecipe";
      this.simpleButtonRecipe.VisibleChanged += new System.EventHandler(this.BottomPanelControl_VisibleChanged);
      this.simpleButtonRecipe.Click += new System.EventHandler(this.simpleButtonRecipe_Click);
      // 
      // osProgressInCalculation
      // 
      resources.ApplyResources(this.osProgressInCalculation, "osProgressInCalculation");
      this.osProgressInCalculation.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("osProgressInCalculation.Appearance.BackColor")));
      this.osProgressInCalculation.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("osProgressInCalculation.Appearance.ForeColor")));
      this.osProgressInCalculation.Appearance.Options.UseBackColor = true;
      this.osProgressInCalculation.Appearance.Options.UseForeColor = true;
      this.osProgressInCalculation.IndicatorColor = System.Drawing.SystemColors.Highlight;
      this.osProgressInCalculation.Name = "osProgressInCalculation";
      this.osProgressInCalculation.Position = 0;
      // 
      // simpleButtonForward
      // 
      resources.ApplyResources(this.simpleButtonForward, "simpleButtonForward");
      this.simpleButtonForward.Name = "simpleButtonForward";
      this.simpleButtonForward.Click += new System.EventHandler(this.simpleButtonForward_Click);
      // 
      // simpleButtonBackward
      // 
      resources.ApplyResources(this.simpleButtonBackward, "simpleButtonBackward");
      this.simpleButtonBackward.Name = "simpleButtonBackward";
      this.simpleButtonBackward.Click += new System.EventHandler(this.simpleButtonBackward_Click);
      // 
      // barButtonItem2
      // 
      this.barButtonItem2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
      this.barButtonItem2.Id = 4;
      this.barButtonItem2.Name = "barButtonItem2";
      // 
      // barButtonItem3
      // 
      this.barButtonItem3.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
      this.barButtonItem3.Id = 4;
      this.barButtonItem3.Name = "barButtonItem3";
      // 
      // panelRight
      // 
      this.panelRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelRight.Controls.Add(this.panelControlContainer);
      this.panelRight.Controls.Add(this.panelBottom);
      resources.ApplyResources(this.panelRight, "panelRight");
      this.panelRight.Name = "panelRight";
      // 
      // RecipeCalculationForm
      // 
      this.AcceptButton = this.simpleButtonRecipe;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.osProgressInCalculation);
      this.Controls.Add(this.panelRight);
      this.Controls.Add(this.simpleButtonRecipe);
      this.Controls.Add(this.simpleButtonForward);
      this.Controls.Add(this.simpleButtonBackward);
      this.Controls.Add(this.barDockControl3);
      this.Controls.Add(this.barDockControl4);
      this.Controls.Add(this.barDockControl2);
      this.Controls.Add(this.barDockControl1);
      this.KeyPreview = true;
      this.MinimizeBox = true;
      this.Name = "RecipeCalculationForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecipeCalculationForm_Closing);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecipeCalculationForm_FormClosing);
      this.Load += new System.EventHandler(this.RecipeCalculationForm_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecipeCalculationForm_KeyDown);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlContainer.ScrollableArea)).EndInit();
      this.panelControlContainer.ScrollableArea.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlContainer)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.qualityControlControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.recipeResultControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.recipeWorkflowBarManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelBottom)).EndInit();
      this.panelBottom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelRight)).EndInit();
      this.panelRight.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
