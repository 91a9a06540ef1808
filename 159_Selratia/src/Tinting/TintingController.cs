/*
 * Drives the tinting screen: it loads a recipe result or saved production data, picks the sample,
 * colorant set, can and dispenser machine, and works out the amounts to dispense, print or save. A
 * single shared instance comes from Instance() and holds all current state in fields and
 * properties whose setters fire change events for the main form and often recalculate. Most loads
 * run as a chain: SetResult → CreateOrLoadProductionDataFromResult → LoadAllTheRest → LoadSample,
 * LoadPrefilledSample, LoadColorantSet, CalculateMinAndMaxAmount, CalculateFormulationAmounts.
 * Saving runs on a background saver, and the withinSaveEverything flag makes dispense, print and
 * reload calls wait for it or ignore results saved meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars;
using Selratia.Localization.Abstractions;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Data;
using Selratia.Data.ColorantSet;
using Selratia.Data.Properties;
using Selratia.Data.Sample;
using Selratia.Data.Tinting;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.Biz.Tinting;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Client;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Dispenser;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Permissions;
using Selratia.Services;
using Selratia.Services.Colorants;
using Selratia.Services.PriceCalculator;
using Selratia.Services.UnitUtils;
using Selratia.Specify.Infrastructure;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using ObjectViewer3D.UI;
using Literals = Selratia.Localization.Abstractions.Literals;

namespace Selratia.Tinting
{
  /// <summary>
  /// Holds all tinting state for one open main form; there is one shared instance, and it is
  /// replaced when the dispenser configuration changes after the instance was built.
  /// </summary>
  public class TintingController
  {
    public event EventHandler ResultChanged;
    public event EventHandler TintingChanged;
    public event EventHandler PdLifeCycleChanged;
    public event EventHandler ProductionDataChanged;
    public event EventHandler CanDataChanged;
    public event EventHandler CanDataTableChanged;
    public event EventHandler PrefilledSampleChanged;
    public event EventHandler MinMaxAmountChanged;
    public event EventHandler CostChanged;

    protected virtual void OnCostChanged()
    {
      CostChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler SampleChanged;
    public event EventHandler RemainingRecipeChanged;
    public event EventHandler ProducedSampleChanged;
    public event EventHandler ColorantSetChanged;
    public event EventHandler DispenserMachineListChanged;
    public event EventHandler CustomPropertiesChanged;
    public event EventHandler DispenserMachineChanged;
    public event EventHandler SolidRecipeChanged; // Produced grid need to update inclusive mutex changes

    protected virtual void OnSolidRecipeChanged()
    {
      SolidRecipeChanged?.Invoke(this, EventArgs.Empty);
    }
    public event EventHandler NotProducedRecipeSelected; // Left grids need to also change
    public event EventHandler ProducedRecipeSelected; // Left grids need to also change
    public event EventHandler CanErrorTextChanged;

    /// <summary>
    /// Filled by callers of the calculation and cleared in InitAndGetTintingMainForm when a reused
    /// form is reset.
    /// </summary>
    public CalculationResult CalculationResult;
    public List<string> CalculationErrorMessage;

    private TintingBo tintingBo;
    private readonly Cans cans = new Cans();

    /// <summary>
    /// The can chosen last and the colorant set that can was tied to; the CanData setter records
    /// both, and TryUseLastCan reuses the can only when its colorant set still fits.
    /// </summary>
    private Guid lastCanOid = Guid.Empty;
    private Guid lastCanCsOid = Guid.Empty;

    /// <summary>
    /// Chosen sample kind for the next LoadSample only; LoadSample resets it to Unspecified after
    /// use, so a search result's preference applies to one load.
    /// </summary>
    private SAMPLE_TYPE preferredSampleType;

    public enum IngredientState
    {
      Valid,
      Negative,
      NoDispense,
      TooSmall
    }

    internal enum PdLifecycleStates
    {
      New,
      Unchanged,
      Changed
    }
    /// <summary>
    /// New means the production data was built from the result and has never been saved, which
    /// makes SaveProductionData ask for or generate a name and folder.
    /// </summary>
    private PdLifecycleStates pdLifecycleState = PdLifecycleStates.New;

    private ProductionData productionData;

    /// <summary>
    /// Amount already in the can before dispensing, in the can's dosage unit; it is reset to zero
    /// whenever the can changes.
    /// </summary>
    private double prefilledAmount;
    /// <summary>
    /// Upper limit for a can amount; the large start value means no limit until
    /// CalculateMinAndMaxAmount runs with a can and a machine.
    /// </summary>
    public double MaxPossibleAmount { get; private set; } = 1e9;
    /// <summary>
    /// Smallest amount used as a lower limit and as a tolerance in comparisons, so later divisions
    /// by the minimum amount never see zero.
    /// </summary>
    private const double OmitDivZeroValue = 0.001;
    private String prefilledIngredientErrorText = "";

    private SampleBO sampleBo;
    private SampleDS remainingRecipe;
    private bool userSelectedBatchCorrectionMode;
    private ResultDS correctedRecipeDs;
    private int sequenceNrOfCorrectedRecipe;
    private SampleBO prefilledSampleBo;
    private ColorantSetBO colorantSetBo;
    private IList<DispenserMachine> dispenserMachineList;
    private DispenserMachine dispenserMachine;
    private PropertiesBO customPdProperties;
    private PropertiesBO customRecipeProperties;
    private INK_DISPLAY_TYPE inkType = INK_DISPLAY_TYPE.NONE;
    private CanData canData;

    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
    protected static readonly IUnitHelper UnitHelper = new UnitHelper();
    private static readonly object LockObject = new object();

    /// <summary>
    /// True while a background save runs; it is read from the saver's completion callback and from
    /// other events, hence volatile.
    /// </summary>
    private volatile bool withinSaveEverything;

    private string canErrorText;

    /// <summary>
    /// Time of the last construction; Instance() compares it with the dispenser configuration
    /// change time to decide whether to rebuild.
    /// </summary>
    private static DateTime lastInstantiation;

    private TintingDS allCansDs;
    private static TintingController instance;

    /// <summary>
    /// Avoid recursion with an error LoadPrefilledRecipeFromCan->GetTheoreticalAmount->CalculateFormulationAmounts
    /// </summary>
    private bool stopRecursionFlag;

    /// <summary>
    /// Backing field of MinPossibleAmount, starting at the same tolerance value so the minimum is
    /// never zero before the first calculation.
    /// </summary>
    private double ic = OmitDivZeroValue;

    /// <summary>
    /// Sum of formulation concentrations of the sample at the moment it was set;
    /// GetTheoreticalAmount returns it in batch correction mode.
    /// </summary>
    private double originalSumOfFormulationConcentration;
    private bool isInk;

    /// <summary>
    /// Private so instances only come from Instance(); records construction time for the
    /// configuration-change check.
    /// </summary>
    private TintingController()
    {
      tintingBo = new TintingBo();
      dispenserMachineList = new List<DispenserMachine>();
      lastInstantiation = DateTime.Now;
    }

    /// <summary>
    /// Double-checked creation: first a rebuild if the dispenser configuration changed after this
    /// instance was made, then a lock-free return of a live instance, and only under the lock a new
    /// one with the static save and config handlers attached.
    /// </summary>
    public static TintingController Instance()
    {
      if (instance != null)
      {
        // Ticks are compared so any configuration change later than construction, even by one
        // tick, forces ClearInstance and a fresh controller.
        if (DispenserUI.LastConfigChangeDateTime.Ticks > lastInstantiation.Ticks)
        {
          Log?.Info($"Instance -> ClearInstance; changed the configuration ==> Create a new TintingController");
          ClearInstance();
        }
      }

      if (instance != null)
      {
        return instance;
      }

      lock (LockObject)
      {
        if (instance != null)
        {
          return instance;
        }

        // The memory barrier ensures other threads that read the instance field without the lock
        // see a fully built controller.
        var newInstance = new TintingController();
        Thread.MemoryBarrier(); // all writes done in constructor
        instance = newInstance;

        // Static handlers: OnResultSaved reloads the shared instance's result after saves
        // elsewhere, and OnConfigChanged discards the instance.
        ResultDO.ResultSavedEventHandler += OnResultSaved;
        DispenserUI.ConfigChangedHandler += OnConfigChanged;
      }

      return instance;
    }

    private static void OnConfigChanged(object sender, EventArgs eventArgs)
    {
      Log?.Info($"OnConfigChanged: config changed -> need to clear instance");
      ClearInstance();
    }

    /// <summary>
    /// Warns the user if the form is still visible, closes it and drops the instance; the next
    /// Instance() call then builds a new controller.
    /// </summary>
    public static void ClearInstance()
    {
      if (instance?.TintingMainForm != null)
      {
        if (instance.TintingMainForm.Visible)
        {
          MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("CLOSING_TINTING_FORM"));
        }

        Log?.Info($"ClearInstance -> tintingMainForm.Close()");
        instance.TintingMainForm.Close();
      }

      ResultDO.ResultSavedEventHandler -= OnResultSaved;
      instance = null;
    }

    /// <summary>
    /// Reuses the existing form when it is still alive; in that case the prefilled sample, colorant
    /// set and calculation results are cleared and UpdateValues recalculates from the current can
    /// and machine.
    /// </summary>
    private TintingMainForm InitAndGetTintingMainForm()
    {
      try
      {
        if (TintingMainForm == null || TintingMainForm.IsDisposed)
        {
          TintingMainForm = new TintingMainForm(this);
        }
        else
        {
          // A reused form keeps its screen position instead of being placed again by the
          // framework.
          TintingMainForm.StartPosition = FormStartPosition.Manual;

          PrefilledSampleBo = null;
          ColorantSetBo = null;
          CalculationResult = null;
          CalculationErrorMessage = null;
          TintingMainForm.ClearCalculationParameterCache();

          UpdateValues();
        }

        return TintingMainForm;
      }
      catch (Exception e)
      {
        Log?.Error("InitAndGetTintingMainForm", e);
        throw;
      }
    }

    /// <summary>
    /// Order matters: the form must exist before loading because setters raise events it listens
    /// to, and cans must be loaded before the result so TryUseLastCan can find the previous can in
    /// the can set.
    /// </summary>
    public void OpenMainForm(Guid resultOid)
    {
      Log?.Info("OpenMainForm resultOID: " + resultOid);

      TintingMainForm = InitAndGetTintingMainForm();
      DispenserUI.InitAndReturnInstance();

      LoadCanData();

      if (!InitFromResultOid(resultOid))
      {
        return;
      }

      TryUseLastCan();

      TintingMainForm.OnPdLifeCycleChanged(null, null);
      TintingMainForm.Show();
      TintingMainForm.BringToFront();
    }

    public void OpenMainFormWithProdData(Guid prodDataOid)
    {
      Log?.Info("OpenMainFormWithProdData prodDataOID: " + prodDataOid);

      TintingMainForm = InitAndGetTintingMainForm();
      DispenserUI.InitAndReturnInstance();

      LoadCanData();

      InitFromProductionDataOid(prodDataOid);

      TintingMainForm.OnPdLifeCycleChanged(null, null);
      TintingMainForm.Show();
      TintingMainForm.BringToFront();
    }

    /// <summary>
    /// Dispatches on the type of the passed data object: a whole result set, a production data
    /// object, a single result row, or a production data row; any other type throws.
    /// </summary>
    public void OpenMainForm(TaskArgumentsHolder args)
    {
      var taskArgumentContainer = args.TaskArguments as TaskArgumentContainer;
      if (taskArgumentContainer == null)
      {
        throw new Exception($"TaskArguments is not of type TaskArgumentContainer!");
      }

      Log?.Info("OpenMainForm TaskArgumentsHolder: " + taskArgumentContainer.DataObject);

      TintingMainForm = InitAndGetTintingMainForm();
      if (ShowInTaskbar)
      {
        TintingMainForm.ShowInTaskbar = true;
      }
      DispenserUI.InitAndReturnInstance();

      LoadCanData();

      var resultDs = taskArgumentContainer.DataObject as ResultDS;
      if (resultDs != null) // New tinting from search results
      {
        // A search can ask for the real or predicted sample; without that marker LoadSample falls
        // back to the predicted one.
        if (resultDs.ExtendedProperties.ContainsKey("SearchResultSampleType"))
        {
          preferredSampleType = (SAMPLE_TYPE)resultDs.ExtendedProperties["SearchResultSampleType"];
        }
        else
        {
          preferredSampleType = SAMPLE_TYPE.Unspecified;
        }

        if (!InitFromResultOid(resultDs.Result[0].Result_OID))
        {
          return;
        }

        TryUseLastCan();
      }
      else
      {
        var pDataBo = taskArgumentContainer.DataObject as ProductionData;
        if (pDataBo != null) // happens when main form is opened via button/ribbon
        {
          InitFromProductionDataOid(pDataBo.DataRow.ProductionData_OID);
        }
        else
        {
          var resultRow = taskArgumentContainer.DataObject as ResultDS.ResultRow;
          if (resultRow != null) // New tinting from search results
          {
            if (!InitFromResultOid(resultRow.Result_OID))
            {
              return;
            }

            TryUseLastCan();
          }
          else
          {
            var productionRow = taskArgumentContainer.DataObject as TintingDS.ProductionDataRow;
            if (productionRow != null)
            {
              InitFromProductionDataOid(productionRow.ProductionData_OID);
            }
            else
            {
              throw new ApplicationException("Unknown datatype: " + taskArgumentContainer.DataObject);
            }
          }
        }
      }

      TintingMainForm.OnPdLifeCycleChanged(null, null);
      TintingMainForm.Show();
      TintingMainForm.BringToFront();
    }

    /// <summary>
    /// Shows the selection dialog modally; if the user picks production data or a result, the
    /// choice replaces the task's data object and the main form opens with it, otherwise nothing
    /// opens.
    /// </summary>
    public void OpenProductionSelectionForm(TaskArgumentsHolder args)
    {
      Log?.Info("OpenProductionSelectionForm: " + args.TaskArguments);

      var selectionForm = new ProductionDataSelectionForm();
      if (ShowInTaskbar)
      {
        selectionForm.ShowInTaskbar = true;
      }
      selectionForm.ShowDialog();

      if (selectionForm.ProductionDataOID != Guid.Empty || selectionForm.ResultOID != Guid.Empty)
      {
        var taskArgumentContainer = args.TaskArguments as TaskArgumentContainer;
        if (taskArgumentContainer == null)
        {
          throw new Exception($"TaskArguments is not of type TaskArgumentContainer!");
        }

        if (selectionForm.ProductionDataOID != Guid.Empty)
        {
          taskArgumentContainer.DataObject = selectionForm.ProductionDataRow;
        }
        else
        {
          taskArgumentContainer.DataObject = selectionForm.ResultRow;
        }

        OpenMainForm(args);
      }

      selectionForm.Dispose();
    }

    /// <summary>
    /// Loads a result by OID and hands it to SetResult; development recipes are refused with a
    /// message unless the user has the development tinting permission, and the false return stops
    /// the callers from continuing.
    /// </summary>
    private bool LoadResultOid(Guid resultOid, bool forceNewProdData)
    {
      Log?.Info("LoadResultOid: " + resultOid + " " + forceNewProdData);
      var ds = new ResultDS();
      using (var recipeDo = new ResultDO())
      {
        recipeDo.GetResult(ds, resultOid);
      }

      // An empty result set is not rejected here; SetResult then receives an empty data set.
      var bReject = (ds.Result.Count > 0)
              && (ds.Result[0].RecipeType == (int)RECIPE_TYPE.DEVELOPMENT)
              && (!ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.TintingDevelopmentAllowed));

      if (bReject)
      {
        MessageBoxHelper.Instance.InformationWithCaption(Literals.Instance.GetLiteral("DispenseNotAllowedMessage"), Literals.Instance.GetLiteral("DispenseNotAllowed"));
        return false;
      }

      SetResult(ds, forceNewProdData);
      return true;
    }

    private bool InitFromResultOid(Guid resultOid)
    {
      return LoadResultOid(resultOid, true);
    }

    /// <summary>
    /// Loads stored production data, lets the ProductionData setter pull in its result, then
    /// recomputes everything and reattaches the can the data was saved with.
    /// </summary>
    private void InitFromProductionDataOid(Guid productionDataOid)
    {
      Log?.Info("InitFromProductionDataOID: " + productionDataOid);
      var ds = new TintingDS();

      using (var tintingDo = new TintingDO())
      {
        tintingDo.GetProductionData(ds, productionDataOid);
      }

      // This local business object shadows the controller's tintingBo field, so the loaded
      // production data lives in its own set and not in the controller's TintingBo.
      var tintingBo = new TintingBo(ds);
      ProductionData = (ProductionData)tintingBo.ProductionDataSet.ListOfInstances[0];

      // The can OID is taken before LoadAllTheRest, because the setters triggered there may change
      // CanData and with it the production row's can fields.
      var canOid = Guid.Empty;
      if (ProductionData?.DataRow != null && !ProductionData.DataRow.IsCanData_OIDNull())
      {
        canOid = ProductionData.DataRow.CanData_OID;
      }

      LoadAllTheRest();

      // The saved can is only reloaded when it differs from the current one, which avoids
      // resetting the prefilled amount again through the CanData setter.
      if (canOid != Guid.Empty)
      {
        if (CanData?.DataRow == null || CanData.DataRow.CanData_OID != canOid)
        {
          CanData = (CanData)TintingBo.CanDataSet.Instance(canOid);
        }
      }
    }

    /// <summary>
    /// Decides whether the current result gets fresh production data or reuses the stored one, then
    /// loads the rest and, for fresh data with a can, sets up one can filled to the can's total
    /// amount.
    /// </summary>
    private void CreateOrLoadProductionDataFromResult(bool forceNewProdData)
    {
      var resultType = Result.Result[0].ResultType;

      CorrectedRecipeDs = null;
      // A result type of 999 marks a recipe never produced, so no stored production data is looked
      // up.
      const int recipeTypeNotProduced = 999; // DataRow.ResultType999 = not produced
      if (resultType == recipeTypeNotProduced)
      {
        productionData = null; // sets it later
      }
      else
      {
        var productionDataDs = new TintingDS();
        using (var tintingDo = new TintingDO())
        {
          tintingDo.GetProductionDataByResult(productionDataDs, Result.Result[0].Result_OID);
        }

        // Results with sequence 2 or higher have a correction history; storing it in
        // CorrectedRecipeDs also resets the selected correction sequence to the latest one.
        if (Result.Result[0].Sequence >= 2) //corrected or development
        {
          var correctedResultDs = new ResultDS();
          using (var resultDo = new ResultDO())
          {
            resultDo.GetResult(correctedResultDs, Result.Result[0].Result_OID);
          }
          CorrectedRecipeDs = correctedResultDs;
        }

        // here Produced & bForceNewProduction==true mean learn from recipe&production data
        // bForceNewProduction==false means learn from last change of this tinting form
        if (!forceNewProdData && productionDataDs.ProductionData.Count > 0)
        {
          ProducedRecipeSelected?.Invoke(this, null);
          tintingBo.ProductionDataSet.Clear();
          var pData = tintingBo.AddProductionData(productionDataDs.ProductionData[0]);

          if (!pData.DataRow.IsCanData_OIDNull())
          {
            CanData = (CanData)tintingBo.CanDataSet.Instance(pData.DataRow.CanData_OID);
          }
          ProductionData = pData;

          PdLifecycleState = PdLifecycleStates.Changed; // to force save on SaveEverything()
        }
        else
        {
          productionData = null;
        }
      }

      // Fresh production data built from the result row starts in state New, which later makes
      // saving ask for a name and folder.
      bool recipeNotLoaded = false;
      if (productionData == null)
      {
        tintingBo.ProductionDataSet.Clear();
        ProductionData = tintingBo.AddProductionData(Result.Result[0]);
        recipeNotLoaded = true;
        PdLifecycleState = PdLifecycleStates.New;
      }

      LoadAllTheRest();

      // Example: can total 5, MaxPossibleAmount 4 after LoadAllTheRest → can amount and total
      // amount both become 4 for one can.
      if (recipeNotLoaded && CanData?.DataRow != null) // most likely learn from results
      {
        ProductionData.DataRow.NumberOfCans = 1;

        var canAmount = CanData.DataRow.TotalAmount;
        if (MaxPossibleAmount < canAmount) // for print&save when the dispense doesn't matter
        {
          canAmount = MaxPossibleAmount;
        }

        ProductionData.DataRow.CanAmount = canAmount;
        ProductionData.DataRow.TotalAmount = canAmount;
        MinMaxAmountChanged?.Invoke(this, null);
        NotProducedRecipeSelected?.Invoke(this, null);
      }
      else
      {
        ProducedRecipeSelected?.Invoke(this, null);
      }

      FireProductionDataChanged();
    }

    /// <summary>
    /// Delegates the amount calculation; the calculator writes ink flag, ink type, prefilled sample
    /// and prefilled error text back through the ref fields, then the recipe cost is stored on the
    /// production row.
    /// </summary>
    public void CalculateFormulationAmounts(bool doBulkModeCalculation)
    {
      var calculator = new DispenserFormulationCalculator();
      calculator.CalculateFormulationAmounts(doBulkModeCalculation, CanData, SampleBo, Result, ColorantSetBo, 
                                             ProductionData, DispenserMachine, GetCanFormulationType(), PrefilledAmount, InBatchCorrectionMode,
                                             ref isInk, ref prefilledSampleBo, ref inkType, ref prefilledIngredientErrorText);

      SolidRecipeChanged?.Invoke(this, null);

      if (productionData?.DataRow == null)
      {
        return;
      }

      productionData.DataRow.Cost = CalculateRecipeCost();
      CostChanged?.Invoke(this, null);
    }

    /// <summary>
    /// Returns 0 without a result or colorant set; otherwise loads the parameter blobs and prices
    /// the current sample.
    /// </summary>
    private double CalculateRecipeCost()
    {
      double price = 0;
      if (Result != null && Result.Result.Count > 0 && colorantSetBo != null)
      {
        var resultRow = Result.Result[0];

        InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
        var formulationParameters = new FormulationParametersBO(resultRow.FormulationParameters);

        InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
        var calculationParameters = new CalculationParametersBO(resultRow.CalculationParameters);

        // This converts the current sample in place to volumetric content before pricing, so the
        // sample object is changed by a cost calculation.
        Formulation.FromSolidsToVolumetricContent(sampleBo);

        price = Formulation.CalculateCost(colorantSetBo, formulationParameters, sampleBo, false, calculationParameters.CalculationParameters[0].Volumetric);
      }
      return price;
    }

    /// <summary>
    /// The order is needed: the sample must exist before the prefilled sample is built from it, and
    /// the colorant set before the amounts are calculated with ingredient densities and prices.
    /// </summary>
    private void LoadAllTheRest()
    {
      LoadSample();
      LoadPrefilledSample(true);     

      var colorantSetName = LoadColorantSet();
      productionData.DataRow.ColorantSetName = colorantSetName;

      LoadCustomProperties(productionData.DataRow.ProductionData_OID);
      CalculateMinAndMaxAmount();                          
      CalculateFormulationAmounts(BulkProduction);      
    }

    /// <summary>
    /// Only reloads when the production data points to a different result than the one loaded;
    /// forceNewProdData false lets stored production data be reused.
    /// </summary>
    private void LoadResultForProductionData()
    {
      var resultOid = productionData.DataRow.Result_OID;
      if (Result == null || Result.Result.Count == 0 || Result.Result[0].Result_OID != resultOid)
      {
        LoadResultOid(resultOid, false);
      }
    }

    /// <summary>
    /// Loads the colorant set for the current result with the user's folder and ingredient
    /// visibility groups, fills missing prices and concentration factors, and returns the set name
    /// or an empty string if nothing could be loaded.
    /// </summary>
    private string LoadColorantSet()
    {
      var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      var principal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>()
                              .ClaimsPrincipal;
      if (principal == null)
      {
        throw new Exception("Thread principal is not a ColibriPrincipal!");
      }

      var groupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
      var ingredientVisibilityGroup = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

      DispenserUI.InitAndReturnInstance(); // to read the configuration of UserGroupForPriceCalcOid if necessary

      // A configured price-calculation group overrides the user's default folder group for the
      // colorant set lookup.
      if (DispenserUI.UserGroupForPriceCalcOid != Guid.Empty)
      {
        groupOid = DispenserUI.UserGroupForPriceCalcOid;
      }

      if ((Result == null) || (Result.Result.Count == 0))
      {
        Log?.Warn($"LoadColorantSet -> Result not yet initialized");
        return "";
      }

      var resultRow = Result.Result[0];

      var newColorantSetBo = ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, 
                                                           Guid.Empty, groupOid, ingredientVisibilityGroup);
      if (newColorantSetBo == null)
      {
        Log?.Warn($"LoadColorantSet -> newColorantSetBO not found: {resultRow.ColorantSet}");
        return "";
      }

      newColorantSetBo.CalculateColorPreview();
      if (sampleBo != null)
      {
        sampleBo.CopySomeFieldsToSolidRecipe(newColorantSetBo);
      }

      // Missing ingredient prices fall back to the global price or 0, and missing concentration
      // factors to 1, so later cost and amount calculations have numbers.
      foreach (var ingredientRow in newColorantSetBo.Ingredient)
      {
        if (ingredientRow.IsPriceNull())
        {
          ingredientRow.Price = ingredientRow.IsGlobalPriceNull() ? 0 : ingredientRow.GlobalPrice;
        }

        if (ingredientRow.IsConcentrationFactorNull())
        {
          ingredientRow.ConcentrationFactor = 1;
        }
      }

      ColorantSetBo = newColorantSetBo;

      return newColorantSetBo.ColorantSet[0].Name;
    }

    /// <summary>
    /// Rebuilds the machine list for the current colorant set from the dispenser configuration,
    /// sorted by machine name; without a colorant set or with an empty OID the list stays as it
    /// was.
    /// </summary>
    private void LoadDispenserMachineList()
    {
      if ( colorantSetBo == null )
        return;
      var colorantSetOid = ColorantSetBo.ColorantSet_OID;
      var tmpDispenserMachineList = new List<DispenserMachine>();
      if (colorantSetOid == Guid.Empty)
        return;

      var dispUi = DispenserUI.InitAndReturnInstance();
      if ( MainController == null )
        MainController = ColibriMainForm.GetMainController();
      dispUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;
      // Machine info is read into one shared data set, which is cleared after each machine is
      // built so the next machine starts from an empty set.
      ICollection<Guid> machOids = DispenserUI.MachineList(colorantSetOid, MachineListFilter.All);
      var machInfoDs = new DispenserDS();
      if (machOids != null && machOids.Count > 0)
      {
        foreach (var macOid in machOids)
        {
          DispenserUI.MachineInfo(macOid, machInfoDs);
          var machine = new DispenserMachine(machInfoDs);
          machInfoDs.Clear();
          tmpDispenserMachineList.Add(machine);
        }

        tmpDispenserMachineList.Sort(new DispenserMachineNameComparer());
      }
      DispenserMachineList = tmpDispenserMachineList;
    }

    /// <summary>
    /// Picks the sample of the current result: real first when real was asked for, otherwise
    /// predicted first, each falling back to the other; then loads it and adds working columns used
    /// by the grids and calculations.
    /// </summary>
    private void LoadSample()
    {
      var oid = Guid.Empty;
      if (preferredSampleType == SAMPLE_TYPE.Unspecified)
      {
        preferredSampleType = SAMPLE_TYPE.Predicted;
      }

      var resultRow = Result.Result[0];
      if (preferredSampleType == SAMPLE_TYPE.Real)
      {
        if (!resultRow.IsPhysical_Sample_OIDNull())
        {
          oid = resultRow.Physical_Sample_OID;
        }
        else if (!resultRow.IsPredicted_Sample_OIDNull())
        {
          oid = resultRow.Predicted_Sample_OID;
        }
      }
      else
      {
        if (!resultRow.IsPredicted_Sample_OIDNull())
        {
          oid = resultRow.Predicted_Sample_OID;
        }
        else if (!resultRow.IsPhysical_Sample_OIDNull())
        {
          oid = resultRow.Physical_Sample_OID;
        }
      }

      // The preference is used once; later loads return to the predicted sample unless a caller
      // sets it again.
      preferredSampleType = SAMPLE_TYPE.Unspecified;

      var ds = new SampleDS();
      using (var sampleDo = new SampleDO())
      {
        sampleDo.GetSample(ds, oid);
      }
      var tmpSampleBo = new SampleBO(ds);
      tmpSampleBo.CalculateLabAndColorPreview(true);

      // Extra columns for per-ingredient state, dispense flag and prefilled, dispense and total
      // percentages; they exist only in this in-memory copy.
      tmpSampleBo.SolidRecipe.Columns.Add("ErrorCode", typeof(int));
      tmpSampleBo.SolidRecipe.Columns.Add("DispenseYesNo", typeof(bool));
      tmpSampleBo.SolidRecipe.Columns.Add("PrefilledAmount", typeof(double));
      tmpSampleBo.SolidRecipe.Columns.Add("PrefilledPercentage", typeof(double));
      tmpSampleBo.SolidRecipe.Columns.Add("DispensePercentage", typeof(double));
      tmpSampleBo.SolidRecipe.Columns.Add("TotalPercentage", typeof(double));

      // Enforce calling SampleBO = tmpSampleBO, to get all changes to be done
      sampleBo = null;
      // Because sampleBo was cleared above, the setter never sees the same object and always
      // records the concentration sum and fires SampleChanged.
      SampleBo = tmpSampleBo;

    }

    /// <summary>
    /// Reloads all cans, removes those the user may not see, and replaces the controller's can set
    /// only when its content differs from what is loaded already.
    /// </summary>
    private void LoadCanData()
    {
      Log?.Info("LoadCanData");

      CanData = null;
      allCansDs = new TintingDS();
      using (var tintingDo = new TintingDO())
      {
        tintingDo.GetAllCanData(allCansDs);
      }

      // only use cans from the folder where the user has read access
      var canDataDs = new TintingDS();
      canDataDs.Merge(allCansDs);

      // Cans linked to folders are kept only if at least one of their folders is accessible; cans
      // without any folder link stay visible.
      var allCanDataOnHarddiskSet = new HashSet<Guid>();
      var canDataInUsersFoldersSet = new HashSet<Guid>();
      var userCanFolders = DispenserUI.CanFoldersTheUserCanAccess();
      foreach (var folderCanDataRow in canDataDs.Folder_CanData)
      {
        allCanDataOnHarddiskSet.Add(folderCanDataRow.CanData_OID);
        if (userCanFolders.Contains(folderCanDataRow.Folder_OID))
        {
          canDataInUsersFoldersSet.Add(folderCanDataRow.CanData_OID);
        }
      }

      // Walks backwards so deleting rows keeps the indices of the rows not yet visited valid.
      for (var canDataRowIndex = canDataDs.CanData.Count - 1; canDataRowIndex >= 0; canDataRowIndex--)
      {
        var canDataRow = canDataDs.CanData[canDataRowIndex];

        if (allCanDataOnHarddiskSet.Contains(canDataRow.CanData_OID)
          && !canDataInUsersFoldersSet.Contains(canDataRow.CanData_OID))
        {
          Log?.Debug($"LoadCanData (can data not in folder for user!) canDataRow.Delete() {canDataRow.CanData_OID}");
          canDataRow.Delete();
        }
      }

      // Accepting changes removes the deleted rows for good, so the comparison below and the merge
      // see only visible cans.
      canDataDs.CanData.AcceptChanges();

      // make sure no stuff show up in can data grid, just because the same pointer is there.
      if (tintingBo.CanDataSet.DataTable.Count > 0
          && tintingBo.CanDataSet.DataTable.Count == canDataDs.CanData.Count)
      {
        // Compares row by row and column by column in table order; identical content returns early
        // so the can grid is not refreshed and the current CanData object stays valid.
        bool hasDifference = false;
        for (var i = 0; i < canDataDs.CanData.Count && !hasDifference; i++)
        {
          var row = canDataDs.CanData[i];
          var canDataRow = tintingBo.CanDataSet.DataTable[i];

          for (var j = 0; j < row.ItemArray.Length && !hasDifference; j++)
          {
            hasDifference = !row.ItemArray[j].Equals(canDataRow.ItemArray[j]);
          }
        }

        if (!hasDifference)
        {
          return;
        }
      }

      // Clearing before merging drops cans that disappeared; ReInitCanData rebuilds the can
      // objects, so earlier CanData references no longer belong to the set.
      tintingBo.DataSet.CanData.Clear();
      tintingBo.DataSet.CanData.Merge(canDataDs.CanData);
      tintingBo.ReInitCanData();
      CanDataTableChanged?.Invoke(this, null);
    }

    /// <summary>
    /// Skipped while dispensing or correcting so the prefilled values used by that process stay
    /// fixed; otherwise the prefilled sample comes from the correction history or the can, and
    /// amounts are recalculated.
    /// </summary>
    private void LoadPrefilledSample(bool updateFromCan)
    {
      if (DispensingContext.IsActive || TintingCorrectionContext.IsActive)
      {
        return; // Keep previous prefilled value
      }

      Log?.Info("LoadPrefilledSample");

      if (UserSelectedBatchCorrectionMode && CurrentRecipeCorrected)
      {
        LoadPrefilledSampleFromRecipeHistory();
      }
      else
      {
        LoadPrefilledSampleFromCan(updateFromCan);
      }

      CalculateMinAndMaxAmount();
      CalculateFormulationAmounts(BulkProduction);
      PrefilledSampleChanged?.Invoke(this, null);
    }

    /// <summary>
    /// Builds the prefilled sample: none without a can, none with a detached can row,
    /// machine-derived contents when the can has no result, otherwise the sample of that result's
    /// latest sequence; on failure it retries once with no can and still rethrows.
    /// </summary>
    private void LoadPrefilledSampleFromCan(bool updateFromCan)
    {
      Log?.Info("LoadPrefilledSampleFromCan");

      try
      {
        PrefilledSampleBo = null;
        if (CanData?.DataRow == null)
        {
          PrefilledSampleBo = null;
        }
        else if (CanData.DataRow.RowState == DataRowState.Detached)
        {
          Log?.Error("LoadPrefilledSampleFromCan canData DataRowState.Detached");
          CanData = null;
          PrefilledSampleBo = null;
        }
        else if (CanData.DataRow.IsResult_OIDNull())
        {
          PrefilledSampleBo = GeneratePrefilledRecipeByDispenserSettings();
        }
        else
        {
          // For a can with a result this machine-derived sample is replaced below by the sample of
          // the can's last recipe, written straight to the field.
          PrefilledSampleBo = GeneratePrefilledRecipeByDispenserSettings();

          var oid = CanData.DataRow.Result_OID; // This Guid contains the sample of the last recipe the user used

          var recipeDs = new ResultDS();
          using (var recipeDo = new ResultDO())
          {
            recipeDo.GetResult(recipeDs, oid);
          }

          var sampleOid = Guid.Empty;
          if (recipeDs.Result.Count > 0)
          {
            // Example: rows with sequences 1, 3, 2 → the row with sequence 3 is used, taking its
            // predicted sample before its physical one.
            var maxSequence = -1;

            foreach (var resultRow in recipeDs.Result)
            {
              if (resultRow.Sequence > maxSequence)
              {
                maxSequence = resultRow.Sequence;

                if (!resultRow.IsPredicted_Sample_OIDNull())
                {
                  sampleOid = resultRow.Predicted_Sample_OID;
                }
                else if (!resultRow.IsPhysical_Sample_OIDNull())
                {
                  sampleOid = resultRow.Physical_Sample_OID;
                }
              }
            }
          }
          else // if no recipe can be found, simply fall back to order 0 
          {
            sampleOid = CanData.DataRow.Result_OID;
          }

          // load sample which is used in the last recipe
          var sampleDs = new SampleDS();
          using (var sampleDo = new SampleDO())
          {
            sampleDo.GetSample(sampleDs, sampleOid);
          }
          prefilledSampleBo = new SampleBO(sampleDs);
          prefilledSampleBo.CopySomeFieldsToSolidRecipe(ColorantSetBo);
        }

        // Callers pass false from UpdateValues so an amount the user typed is not overwritten by
        // the can's stored prefilled amount.
        if (updateFromCan)
        {
          //Set the prefilledAmount directly, so it is being beware of the unit factor
          //Otherwise PrefilledAmount might be calculated based on the wrong scale
          if (CanData?.DataRow != null)
          {
            this.PrefilledAmount = CanData.DataRow.PrefilledAmount;
          }
        }
      }
      catch (Exception e)
      {
        Log?.Error("LoadPrefilledSampleFromCan", e);
        Log?.Error("LoadPrefilledSampleFromCan error -> workaround try with no can -> no prefilled");
        CanData = null;

        // The retry runs with CanData cleared; the flag stops a second failure from retrying
        // again.
        if (!stopRecursionFlag)
        {
          stopRecursionFlag = true;
          LoadPrefilledSampleFromCan(updateFromCan);
          stopRecursionFlag = false;
        }
        else
        {
          Log?.Warn("had recursive exceptions in LoadPrefilledSampleFromCan -> reset of canData didn't help!");
        }

        // The exception is rethrown even after a retry, so callers still see the failure while the
        // controller is left without a can.
        throw;
      }
    }

    /// <summary>
    /// Returns the sample of the given correction sequence, preferring the physical sample over the
    /// predicted one; if several rows share the sequence, the last one wins, and if none match an
    /// empty OID is loaded.
    /// </summary>
    private SampleBO LoadSampleBoForSequence(ResultDS recipeDs, int seq)
    {
      Log?.Info("LoadSampleBOForSequence " + seq);

      if ((recipeDs == null) || (recipeDs.Result.Count == 0))
      {
        return null;
      }

      // load sample which is used in the last recipe
      var sampleOid = Guid.Empty;
      foreach (var resultRow in recipeDs.Result)
      {
        if (seq == resultRow.Sequence)
        {
          if (!resultRow.IsPhysical_Sample_OIDNull())
          {
            sampleOid = resultRow.Physical_Sample_OID;
          }
          else if (!resultRow.IsPredicted_Sample_OIDNull())
          {
            sampleOid = resultRow.Predicted_Sample_OID;
          }
        }
      }

      var sampleDs = new SampleDS();
      using (var sampleDo = new SampleDO())
      {
        sampleDo.GetSample(sampleDs, sampleOid);
      }
      var tempSampleBo = new SampleBO(sampleDs);
      tempSampleBo.CopySomeFieldsToSolidRecipe(ColorantSetBo);

      return tempSampleBo;
    }

    /// <summary>
    /// In batch correction the can already holds the corrected recipe of the chosen sequence, so
    /// that sample becomes the prefilled one and its batch amount the prefilled amount.
    /// </summary>
    private void LoadPrefilledSampleFromRecipeHistory()
    {
      Log?.Info("LoadPrefilledSampleFromRecipeHistory");

      PrefilledSampleBo = LoadSampleBoForSequence(CorrectedRecipeDs, SequenceNrOfCorrectedRecipe);
      var sampleBatchAmount = PrefilledSampleBo.Sample[0].BatchAmount;

      // Only the pound-to-ounce unit rescales the batch amount, by the factor from kilograms to
      // that unit; other units keep factor 1.
      var canDosageUnit = GetCanUnit();
      var unitConversionFactor = 1.0d;
      if (canDosageUnit == DOSAGE_UNIT.LB_TO_OZ) //irregular, conversion factor is masked, BatchAmount to PourAmount is scaled
      {
        unitConversionFactor = UnitHelper.UnitConversionFactor(DOSAGE_UNIT.KG, canDosageUnit);
      }
      var unitCorrectedPrefilledAmount = sampleBatchAmount * unitConversionFactor;

      PrefilledAmount = unitCorrectedPrefilledAmount;
    }

    /// <summary>
    /// Builds a prefilled sample from the current sample's first sample row and those ingredients
    /// the machine cannot dispense, since those must already be in the can; an empty sample is
    /// returned if the machine or sample is missing.
    /// </summary>
    private SampleBO GeneratePrefilledRecipeByDispenserSettings()
    {
      Log?.Info("GeneratePrefilledRecipeByDispenserSettings");
      var tmpBO = new SampleBO();
      if (dispenserMachine == null || sampleBo == null || sampleBo.Sample.Rows.Count == 0)
      {
        Log?.Info($"GeneratePrefilledRecipeByDispenserSettings() needed objects not initialized");
        return tmpBO;
      }
      
      tmpBO.Sample.ImportRow(sampleBo.Sample[0]); // why? is first sample row of the whole set

      foreach (var solidRecipeRow in sampleBo.SolidRecipe)
      {
        if (INGREDIENT_DISPENSE_TYPE.CANNOT_DISPENSE == dispenserMachine.IngredientDispenseType(solidRecipeRow.Ingredient_OID))
        {
          tmpBO.SolidRecipe.ImportRow(solidRecipeRow);
        }
      }
      // If the machine can dispense everything, the first ingredient is still copied so the
      // prefilled sample has at least one solid row.
      if (tmpBO.SolidRecipe.Count == 0)
      {
        // to avoid an PU error ("solid recipe has no entries")
        // show 1st available value as prefilled amount
        tmpBO.SolidRecipe.ImportRow(sampleBo.SolidRecipe[0]);
      }

      return tmpBO;
    }

    /// <summary>
    /// Selects the highest sequence whose row has a physical or predicted sample, or -1 when there
    /// is no such row, and applies it through the property setter.
    /// </summary>
    public int SetSequenceNrOfCorrectedRecipeToDefault()
    {
      Log?.Info("SetSequenceNrOfCorrectedRecipeToDefault");

      var seq = -1;
      // set the current sequenceNrOfCorrectedRecipe to last
      if ((CorrectedRecipeDs != null) && (CorrectedRecipeDs.Result.Count > 0))
      {
        foreach (var resultRow in CorrectedRecipeDs.Result)
        {
          if (resultRow.Sequence > seq)
          {
            if (!resultRow.IsPhysical_Sample_OIDNull())
            {
              seq = resultRow.Sequence;
            }
            else if (!resultRow.IsPredicted_Sample_OIDNull())
            {
              seq = resultRow.Sequence;
            }
          }
        }
      }

      SequenceNrOfCorrectedRecipe = seq;
      return seq;
    }

    /// <summary>
    /// Changing the sequence reloads the prefilled sample for that step of the correction history
    /// and recalculates limits and amounts; the produced sample event fires even when the value is
    /// unchanged.
    /// </summary>
    public int SequenceNrOfCorrectedRecipe
    {
      get => sequenceNrOfCorrectedRecipe;
      set
      {
        Log?.Info("set_SequenceNrOfCorrectedRecipe " + value);
        if (sequenceNrOfCorrectedRecipe != value)
        {
          sequenceNrOfCorrectedRecipe = value;

          if (CorrectedRecipeDs != null)
          {
            PrefilledSampleBo = LoadSampleBoForSequence(CorrectedRecipeDs, sequenceNrOfCorrectedRecipe);
            CalculateMinAndMaxAmount();
            CalculateFormulationAmounts(BulkProduction);
            PrefilledSampleChanged?.Invoke(this, null);
            SampleChanged?.Invoke(this, null);
          }
        }
        ProducedSampleChanged?.Invoke(this, null);
      }
    }

    public SampleBO PrefilledSampleBo
    {
      get => prefilledSampleBo;
      set
      {
        Log?.Info("set_PrefilledSampleBO " + value);
        prefilledSampleBo = value;
      }
    }

    /// <summary>
    /// True whenever a correction history was loaded for the current result, that is for results
    /// with sequence 2 or higher.
    /// </summary>
    public bool CurrentRecipeCorrected => correctedRecipeDs != null;

    /// <summary>
    /// Setting a different history resets the selected sequence to its latest step, which reloads
    /// the prefilled sample.
    /// </summary>
    public ResultDS CorrectedRecipeDs
    {
      get => correctedRecipeDs;
      set
      {
        Log?.Info("set_CorrectedRecipeDS " + value);

        if (correctedRecipeDs != value)
        {
          correctedRecipeDs = value;

          SetSequenceNrOfCorrectedRecipeToDefault();
        }
      }
    }

    /// <summary>
    /// Loads custom properties of the production data and the result, then copies each recipe
    /// property value into the production data property whose type ID is "PD_" plus the recipe type
    /// ID, only where the production data has no such property yet.
    /// </summary>
    private void LoadCustomProperties(Guid productionDataOid)
    {
      var currentCustomPdProperties = PropertiesBO.LoadPropertiesFromDatabase("ProductionData", productionDataOid);
      currentCustomPdProperties.CreateMissingProperties(productionDataOid);

      var currentCustomRecipeProperties = PropertiesBO.LoadPropertiesFromDatabase("Result", Result.Result[0].Result_OID);
      currentCustomRecipeProperties.CreateMissingProperties(Result.Result[0].Result_OID);

      // Example: a recipe property of type X is copied to type PD_X when that type exists and is
      // not yet set on the production data.
      foreach (var prop in currentCustomRecipeProperties.PropertySet)
      {
        var pType = "PD_" + prop.DataRow.PropertyType_ID;
        var propType = currentCustomPdProperties.PropertyTypeSet.Instance(pType);
        if (propType != null && currentCustomPdProperties.PropertySet.InstanceWithPropertyTypeID(pType) == null)
        {
          var propertyBO = new Property(propType, currentCustomPdProperties.PropertySet);
          propertyBO.Value = prop.Value;
        }
      }
      currentCustomPdProperties.CreateMissingProperties(productionDataOid); // allow plugins to repair missing properties of productionData

      CustomPdProperties = currentCustomPdProperties;
      CustomRecipeProperties = currentCustomRecipeProperties;
    }

    /// <summary>
    /// Writes formulation parameters matching the can's formulation type and the total can amount
    /// into the result, collects the form's input, then saves by the configured mode: nothing, an
    /// automatic name and folder, a dialog, or the current name and folder.
    /// </summary>
    public void SaveProductionData(bool askForFolder)
    {
      Log?.Info("SaveProductionData");
      var resultRow = Result.Result[0];

      var inplaceBlobber = InplaceBlobber.Instance;
      inplaceBlobber.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
      inplaceBlobber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);

      var formulationParametersBo = new FormulationParametersBO(resultRow.FormulationParameters);
      var formulationParametersDsRow = formulationParametersBo.FormulationParameter[0];

      // Both batch settings are reset to 0 before saving, so the saved parameters describe a plain
      // formulation.
      formulationParametersDsRow.BatchCalculationMode = 0;
      formulationParametersDsRow.BatchAdditionType = 0;

      // For shots the machine's shot volume and fraction are stored too; this needs a dispenser
      // machine when the can uses shots.
      switch (CanData.DataRow.FormulationType)
      {
        case (int)FORMULATION_TYPE.Volume:
          formulationParametersDsRow.FormulationType = (int)FORMULATION_TYPE.Volume;
          break;
        case (int)FORMULATION_TYPE.Weight:
          formulationParametersDsRow.FormulationType = (int)FORMULATION_TYPE.Weight;
          break;
        case (int)FORMULATION_TYPE.Shots:
          formulationParametersDsRow.FormulationType = (int)FORMULATION_TYPE.Shots;
          formulationParametersDsRow.ShotVolume = dispenserMachine.Volume;
          formulationParametersDsRow.ShotFraction = dispenserMachine.Fraction;
          formulationParametersDsRow.ShotRounding = 0.0;
          break;
      }

      // SampleDS.Sample[0].BatchAmount = TotalAmount
      formulationParametersDsRow.IsBinderAndWhiteCombined = false;
      formulationParametersDsRow.IsPHR = false;
      // Example: sample formulation amount 4.5 plus prefilled 0.5 → weight, volume, master batch
      // and can amount all become 5.
      double sampleBatchAmount = ((SampleDS.SampleRow)SampleBo.Sample[0]).GetTotalAmount(AmountTypeEnum.Formulation);
      double batchPourAmount = prefilledAmount;
      var totalAmount = sampleBatchAmount + batchPourAmount;
      
      formulationParametersDsRow.SetWeight(totalAmount);
      formulationParametersDsRow.SetVolume(totalAmount);
      formulationParametersDsRow.SetMasterBatchProduction(totalAmount);

      ProductionData.DataRow.CanAmount = totalAmount;

      // The compressed parameters and modification date are written only if the result already has
      // pending changes.
      if (Result.HasChanges())
      {
        resultRow = Result.Result[0];
        resultRow.ModificationDate = DateTime.UtcNow;

        resultRow.FormulationParameters = formulationParametersBo.GetCompressedData();
      }

      WaitForBackgroundSaverFinished();
      if (!TintingMainForm.CollectData())
      {
        return;
      }

      // The form's data is collected before this check, so even with saving turned off the
      // production data holds the user's input.
      var recipeSaveMode = DispenserUI.RecipeSaveMode;
      if (recipeSaveMode == TINTING_RECIPE_SAVE_MODE.NO_SAVE)
      {
        return;
      }

      // A name and folder are needed when the data has no OID or folder yet, is still New, or the
      // caller asks for the folder; otherwise it is saved in place.
      if ((ProductionData.DataRow.ProductionData_OID == Guid.Empty
           || ProductionData.DataRow.Folder_OID == Guid.Empty)
          || (askForFolder) || pdLifecycleState == PdLifecycleStates.New)
      {
        if (recipeSaveMode == TINTING_RECIPE_SAVE_MODE.AUTO && !askForFolder)
        {
          AutoSave();
        }
        else
        {
          ManualSave();
        }
      }
      else
      {
        SaveEverything();
      }
    }

    /// <summary>
    /// Expands the auto-save template with user, group, date, recipe and colorant set names and the
    /// result's folder path, creates the folders before the last slash, and saves under the name
    /// after it.
    /// </summary>
    private void AutoSave()
    {
      var resultPath = new StringBuilder(DispenserUI.AutoSaveTemplate);
      RecipePathBuilder.ReplaceUser(resultPath);
      RecipePathBuilder.ReplaceGroup(resultPath);
      RecipePathBuilder.ReplaceDate(resultPath);
      resultPath.Replace("<Recipe>", RecipePathBuilder.EscapeChars(ProductionData.DataRow.ResultName));
      resultPath.Replace("<Colorantset>", RecipePathBuilder.EscapeChars(ColorantSetBo.ColorantSet[0].Name));

      var rootFolder = CreateResultFolderTree();

      var repPath = Result.Result[0].Folder_OID;
      var repPathString = GetFolderPath(rootFolder, repPath);
      // Each pass replaces the first folder placeholder, so repeated placeholders are all filled
      // with the same result folder path.
      while (resultPath.ToString().IndexOf("<RecipeFolder", StringComparison.Ordinal) != -1)
      {
        resultPath = RecipePathBuilder.ReplacePath(resultPath, resultPath.ToString().IndexOf("<RecipeFolder", StringComparison.Ordinal), repPathString);
      }

      // Example: template "A/B/<Recipe>" with recipe R1 → folder path A/B is created and the name
      // is R1; without any slash the result's own folder and the recipe name are used.
      var lastSlashIndex = resultPath.ToString().LastIndexOf('/');
      var path = repPath;
      var name = ProductionData.DataRow.ResultName;
      if (lastSlashIndex != -1)
      {
        var pathString = resultPath.ToString().Substring(0, lastSlashIndex);
        path = rootFolder.CreateFolderPath(pathString).FolderRow.Folder_OID;
        // A template ending in a slash gives an empty name part, so the recipe name is used
        // instead.
        name = ((lastSlashIndex == (resultPath.Length - 1)) ? ProductionData.DataRow.ResultName : resultPath.ToString().Substring(lastSlashIndex + 1));
      }

      SaveEverything(name, path);
    }

    /// <summary>
    /// The dialog validates the folder and name before its save button handler starts the
    /// background save with them.
    /// </summary>
    private void ManualSave()
    {
      var newSelectionForm = new SaveProductionForm() {CustomProperties = customPdProperties, RecipeName = ProductionData.DataRow.ResultName};
      newSelectionForm.SaveButtonClicked += SaveProductionForm_SaveButtonClicked;
      newSelectionForm.ValidateSelection += SaveProductionForm_ValidateSelection;
      newSelectionForm.ShowDialog(TintingMainForm);
      newSelectionForm.Dispose();
    }

    /// <summary>
    /// Cancels the dialog's save when the root folder is chosen, the name is empty, or the folder
    /// already holds a recipe with the same name ignoring case.
    /// </summary>
    private static void SaveProductionForm_ValidateSelection(object sender, CancelEventArgs cancelEventArgs)
    {
      var saveForm = (SaveProductionForm)sender;

      var folderId = saveForm.FolderID;
      if (folderId == Guid.Empty)
      {
        MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("NOT_ROOT_FOLDER"));
        cancelEventArgs.Cancel = true;
        return;
      }

      var recipeName = saveForm.RecipeName.ToUpper();
      if (recipeName.Length == 0)
      {
        MessageBoxHelper.Instance.Warning(LiteralsResx.NO_RECIPE_NAME);
        cancelEventArgs.Cancel = true;
        return;
      }

      var resultDs = new ResultDS();
      using (var recipeDo = new ResultDO())
      {
        recipeDo.GetResult(folderId, resultDs);
      }

      foreach (var result in resultDs.Result)
      {
        if (result.Name.ToUpper() != recipeName)
        {
          continue;
        }

        MessageBoxHelper.Instance.Warning(LiteralsResx.MUST_USE_UNIQUE_RECIPE_NAME);
        cancelEventArgs.Cancel = true;
        return;
      }
    }

    private void SaveProductionForm_SaveButtonClicked(object sender, EventArgs e)
    {
      var saveForm = (SaveProductionForm)sender;

      var recipeName = saveForm.RecipeName;
      var folderId = saveForm.FolderID;

      SaveEverything(recipeName, folderId);
    }

    /// <summary>
    /// Saves under the production data's current name into the folder of the loaded result.
    /// </summary>
    private void SaveEverything()
    {
      SaveEverything(ProductionData.DataRow.ResultName,
                     Result.Result[0].Folder_OID);
    }

    /// <summary>
    /// Disables the form and sets the save flag before the background saver starts; the flag stays
    /// set until the completion handler clears it.
    /// </summary>
    private void SaveEverything(string newRecipeName, Guid newRecipeFolderOid)
    {
      TintingMainForm.ShowBusy = true;
      TintingMainForm.Enabled = false;
      withinSaveEverything = true;

      var bgSaver = new BackgroundSaver
                    {
                      NewRecipeName = newRecipeName,
                      NewRecipeFolderOid = newRecipeFolderOid,
                      TintingController = this
                    };

      bgSaver.ProgressChanged += bgSaver_ProgressChanged;
      bgSaver.WorkerReportsProgress = true;

      bgSaver.AsyncDoIt(bgSaver_RunWorkerCompleted);
    }

    private void bgSaver_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      TintingMainForm.BusyLabel = e.ProgressPercentage;
    }

    /// <summary>
    /// After the save, result rows whose calculation parameters are missing get their blob reloaded
    /// before UpdateValues recalculates.
    /// </summary>
    private void bgSaver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      TintingMainForm.ShowBusy = false;
      TintingMainForm.Enabled = true;
      withinSaveEverything = false;

      if ((Result != null) && (Result.Result.Count > 0))
      {
        foreach (var resultRow in Result.Result)
        {
          if (resultRow.IsCalculationParametersNull())
          {
            InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
          }
        }
      }

      UpdateValues();
    }

    internal Folder CreateResultFolderTree()
    {
      var folders = new FolderBO();
      using (var folderDo = new FolderDO())
      {
        folderDo.GetFolders(folders, FolderType.Result);
      }
      return Folder.CreateFolderTree(folders, FolderType.Result);
    }

    /// <summary>
    /// Returns the path of the folder with the given OID under the root folder tree.
    /// </summary>
    internal static string GetFolderPath(Folder rootFolder, Guid resultFolderOid)
    {
      var repFolder = rootFolder.SearchChild(resultFolderOid);
      return repFolder.Path;
    }

    /// <summary>
    /// An ingredient is dispensed when its dispense flag is unset or true and its amount differs
    /// from zero by more than 1e-7.
    /// </summary>
    private static bool DispenseThisIngredient(SampleDS.SolidRecipeRow solidRecipeRow)
    {
      return (solidRecipeRow.IsNull("DispenseYesNo") || (bool)solidRecipeRow["DispenseYesNo"])
             && (Math.Abs(solidRecipeRow.FormulationConcentration - 0)) > 0.0000001;
    }

    /// <summary>
    /// Manual dispense uses what a partial dispense left over; without a remainder it passes a copy
    /// of the current sample with no solid rows.
    /// </summary>
    public void ManualDispense()
    {
      Log?.Info("ManualDispense");

      if (!TintingMainForm.CollectData())
      {
        return;
      }

      var dispenserUi = DispenserUI.InitAndReturnInstance();
      dispenserUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;

      var productionDataRow = ProductionData.DataRow;
      var canDataRow = TintingBo.CanDataSet.Instance(productionDataRow.CanData_OID).DataRow;

      DispenserWorkingSample workingSample;
      if (RemainingRecipe != null && RemainingRecipe.SolidRecipe.Count > 0)
      {
        workingSample = new DispenserWorkingSample(new SampleBO(RemainingRecipe), DispenserWorkingSample.DefaultUnitAdjustmentFactor);
      }
      else
      {
        workingSample = GetCloneOfCurrentSampleForDispenser(dispenserUi);
        workingSample.SampleBo.SolidRecipe.Clear();
      }

      // Use sample with only manual rows left for dispense
      dispenserUi.ManualDispense(canDataRow, Result, workingSample, productionDataRow, customRecipeProperties.DataSet,
                                 customPdProperties.DataSet);
    }

    /// <summary>
    /// Order: wait for saving, collect form data, check completeness, check can, machine and
    /// correction errors with a user override, save, then dispense a machine-ready copy of the
    /// sample; the form is told when dispensing ends.
    /// </summary>
    public void Dispense()
    {
      Log?.Info("Dispense() start -> getting & checking data");
      WaitForBackgroundSaverFinished();
      if (!TintingMainForm.CollectData())
      {
        Log?.Warn("no dispensing because tintingMainForm.CollectData() returned false!");
        TintingMainForm.OnDispenseDone();
        return;
      }
      // Incomplete production data returns without calling OnDispenseDone on the form.
      if (!ProductionData.IsComplete())
      {
        return;
      }
      string errText;
      // Problems do not block dispensing; the user may confirm and dispense anyway, and that
      // choice is logged.
      if (!CheckEverythingFine(out errText))
      {
        Log?.Info($"Dispense() checking data -> {errText}\nasking user what to do...");
        if (MessageBoxHelper.Instance.YesNoQuestion("DISPENSE_NOT_POSSIBLE", errText) != DialogResult.Yes)
        {
          Log?.Info("Dispense() user canceled the dispensing");
          TintingMainForm.OnDispenseDone();
          return;
        }

        Log?.Warn($"Dispense() user accepted dispensing -> ignoring the warning >{errText}<");
      }

      SaveProductionData(false);
      Log?.Info("Dispense() after SaveProductionData()");
      var productionDataRow = ProductionData.DataRow;
      var canDataRow = TintingBo.CanDataSet.Instance(productionDataRow.CanData_OID).DataRow;
      // The current prefilled amount is stored on the can row so the dispenser sees what is
      // already in the can.
      canDataRow.PrefilledAmount = PrefilledAmount;

      var dispenserUi = DispenserUI.InitAndReturnInstance();
      var dispWorkingSample = GetCloneOfCurrentSampleForDispenser(dispenserUi);
      Log?.Info("Dispense() DispenserUI.InitAndReturnInstance()");
      dispenserUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;

      // The handlers are removed again in OnDispenseDone, or here at once when DispenseCans fails,
      // so they do not pile up across dispenses.
      dispenserUi.OnDispenseDone += OnDispenseDone;
      dispenserUi.OnDispenseProgress += OnDispenseProgress;
      var bOk = dispenserUi.DispenseCans(canDataRow, Result, dispWorkingSample, productionDataRow, customRecipeProperties.DataSet,
                                 customPdProperties.DataSet);
      if (!bOk)
      {
        Log?.Warn("Dispense() DispenseCans() -> OK == false!");
        dispenserUi.OnDispenseDone -= OnDispenseDone;
        dispenserUi.OnDispenseProgress -= OnDispenseProgress;
        TintingMainForm.OnDispenseDone();
      }
      else
      {
        if (DispenserUI.RecipeSaveMode != TINTING_RECIPE_SAVE_MODE.NO_SAVE)
        {
          dispenserUi.UpdateSavedRecipeWithProducedQuantities(Result, SampleBo);
        }

        Log?.Info("Dispense() finished with OK");
      }
    }

    private void OnDispenseProgress(object sender, OnDispenseProgressEventArgs e)
    {
      TintingMainForm.UpdateCanCounter();
    }

    /// <summary>
    /// Stores what was left undispensed on the production row in compressed form, or clears it when
    /// everything was dispensed, then saves the production data.
    /// </summary>
    private void OnDispenseDone(object sender, OnDispenseDoneEventArgs e)
    {
      var dispenserUi = DispenserUI.InitAndReturnInstance();
      dispenserUi.OnDispenseDone -= OnDispenseDone;
      dispenserUi.OnDispenseProgress -= OnDispenseProgress;

      RemainingRecipe = e.RemainingRecipe;

      if (RemainingRecipe != null && RemainingRecipe.SolidRecipe.Count > 0)
      {
        var compressedRecipe = SampleBO.GetCompressedData(RemainingRecipe);
        productionData.DataRow.PartialDispensedInfo = compressedRecipe;
      }
      else
      {
        productionData.DataRow.SetPartialDispensedInfoNull();
      }

      SaveAfterDispense();

      TintingMainForm.OnDispenseDone();
    }

    /// <summary>
    /// Saves the production data set without deleting rows.
    /// </summary>
    private void SaveAfterDispense()
    {
      ((ProductionDataSet)ProductionData.ParentSet).SaveWoDelete();
    }

    /// <summary>
    /// Falls back to a shot size of 1 without a machine, so the shot conversion then leaves amounts
    /// unchanged.
    /// </summary>
    private double GetDispenserShotSize()
    {
      return dispenserMachine?.ShotSize ?? 1;
    }

    /// <summary>
    /// Creates a SampleBO that is specific for the respective machine and 
    /// multiplies the quantities of the individual components with the respective factor
    /// for the conversion.
    /// </summary>
    /// <param name="dispenserUi"></param>
    /// <returns></returns>
    private DispenserWorkingSample GetCloneOfCurrentSampleForDispenser(DispenserUI dispenserUi)
    {
      // Works on a copy, so the converted amounts and removed ingredients do not touch the sample
      // shown in the form.
      var newSampleBo = new SampleBO(SampleBo);

      // Amounts are converted when the can and machine disagree on formulation type or on dosage
      // unit.
      var machineWantsPerAmount = GetCanFormulationType() != GetDispenserFormulationType();

      if (machineWantsPerAmount)
      {
        Log?.Info("need to adjust the amount for proper dispenserFT: " + GetDispenserFormulationType() + " canFT: " + GetCanFormulationType());
      }

      var originalUnit = GetCanUnit();
      var dispenserUnit = GetDispenserUnit(dispenserUi, GetDispenserFormulationType());

      var conversionFactor = 1.0;
      // A unit difference alone already requires conversion, even when both sides use the same
      // formulation type.
      if (originalUnit != dispenserUnit)
      {
        machineWantsPerAmount = true;
        conversionFactor = UnitHelper.UnitConversionFactor(originalUnit, dispenserUnit);
      }

      var refShotSize = GetDispenserShotSize();

      // Walks backwards so deleting rows keeps the indices of the rows not yet visited valid.
      for (var i = newSampleBo.SolidRecipe.Count - 1; i >= 0; i--)
      {
        var solid = newSampleBo.SolidRecipe[i];

        if (solid.RowState == DataRowState.Deleted)
        {
          continue;
        }

        if (DispenseThisIngredient(solid))
        {
          if (machineWantsPerAmount)
          {
            var factorPart = conversionFactor;

            // Volume to weight or shots divides by density, weight to volume multiplies by it.
            // Example: can in volume, machine in shots, density 1.2, shot size 0.5, same unit →
            // factor 1 / 1.2 / 0.5 ≈ 1.667.
            if (GetCanFormulationType() == FORMULATION_TYPE.Volume)
            {
              if (GetDispenserFormulationType() == FORMULATION_TYPE.Weight
                  || GetDispenserFormulationType() == FORMULATION_TYPE.Shots)
              {
                factorPart /= GetDensity(solid.Ingredient_OID);
              }
            }
            else if (GetCanFormulationType() == FORMULATION_TYPE.Weight 
                     && GetDispenserFormulationType() == FORMULATION_TYPE.Volume)
            {
              factorPart *= GetDensity(solid.Ingredient_OID);
            }

            if (GetDispenserFormulationType() == FORMULATION_TYPE.Shots)
            {
              factorPart /= refShotSize;
            }

            Log?.Info($"Transforming amount for dispenser: Old value: {solid.FormulationConcentration} ingredient: {solid.IngredientName} density: {GetDensity(solid.Ingredient_OID)}");
            solid.FormulationConcentration *= factorPart;
            Log?.Info($"                                => New value: {solid.FormulationConcentration} factor: {factorPart}");
          }
        }
        else // Not dispensing yes/no = true
        {
          Log?.Info($"GetWorkingSample -> remove non dispense ingredient(SolidRecipe) {solid.SolidRecipe_OID}.{solid.Sequence} from workingSample {solid.Sample_OID}; theoretical amount:{solid.FormulationConcentration}");
          solid.Delete();
        }
      }

      // Accepting changes makes the deletions final, so the dispenser copy holds only rows to
      // dispense.
      newSampleBo.AcceptChanges();

      return new DispenserWorkingSample(newSampleBo, conversionFactor);
    }

    /// <summary>
    /// Density of an ingredient from the colorant set, or 1.0 when it is unknown, which leaves
    /// conversions unchanged.
    /// </summary>
    private double GetDensity(Guid ingredientOid)
    {
      double density = 1.0;

      var tmpIrigedientRow = colorantSetBo?.Ingredient.FindByIngredient_OID(ingredientOid);
      if (tmpIrigedientRow != null && !tmpIrigedientRow.IsDensityNull())
      {
        density = tmpIrigedientRow.Density;
      }
      return density;
    }

    /// <summary>
    /// Polls the save flag every 100 ms while pumping window messages, so the background saver's
    /// completion can run; after 30000 ms, about 300 polls, it returns even if saving has not
    /// finished.
    /// </summary>
    private void WaitForBackgroundSaverFinished()
    {
      const int MAX_WAITTIME = 30000;
      var start = 0;

      while ((start < MAX_WAITTIME) && withinSaveEverything)
      {
        start += 100;
        Application.DoEvents();
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// A chosen result is loaded fresh and the last can reused; chosen production data is loaded
    /// with its own can.
    /// </summary>
    public void SelectRecipe()
    {
      Log?.Info("SelectRecipe");
      WaitForBackgroundSaverFinished();
      var selectionForm = new ProductionDataSelectionForm();
      selectionForm.ShowDialog(TintingMainForm);

      if (selectionForm.ResultOID != Guid.Empty)
      {
        if (!InitFromResultOid(selectionForm.ResultOID))
        {
          return;
        }

        TryUseLastCan();
      }
      else if (selectionForm.ProductionDataOID != Guid.Empty)
      {
        InitFromProductionDataOid(selectionForm.ProductionDataOID);
      }

      selectionForm.Dispose();
    }

    public void PrintLabel()
    {
      PrintLabel(null);
    }

    /// <summary>
    /// Collects the form's data and prints only for complete production data, after saving it and
    /// building the machine-ready sample copy.
    /// </summary>
    public void PrintLabel(ReportSettingsImpl reportSettingsImpl)
    {
      Log?.Info("PrintLabel");
      WaitForBackgroundSaverFinished();

      Log?.Info("PrintLabel after WaitForBackgroundSaverFinished");
      TintingMainForm.CollectData();

      Log?.Info("PrintLabel after CollectData");
      if (ProductionData.IsComplete())
      {
        Log?.Info("PrintLabel SaveProductionData");
        SaveProductionData(false);

        Log?.Info("PrintLabel DispenserUI");
        var dispenserUi = DispenserUI.InitAndReturnInstance();
        var dispSample = GetCloneOfCurrentSampleForDispenser(dispenserUi);
        dispenserUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;

        var productionDataRow = ProductionData.DataRow;

        Log?.Info("PrintLabel CanDataRow");
        var canDataRow = TintingBo.CanDataSet.Instance(productionDataRow.CanData_OID).DataRow;

        Log?.Info("PrintLabel dispenserUI.PrintLabel");
        dispenserUi.PrintLabel(canDataRow, Result, dispSample, productionDataRow, customRecipeProperties.DataSet,
                               customPdProperties.DataSet, reportSettingsImpl);
      }

      Log?.Info("PrintLabel End");
    }

    /// <summary>
    /// Same steps as printing a label, but returns at once when the production data is incomplete.
    /// </summary>
    public void PrintRecipe()
    {
      Log?.Info("PrintRecipe");
      WaitForBackgroundSaverFinished();
      TintingMainForm.CollectData();

      if (!ProductionData.IsComplete())
      {
        return;
      }

      SaveProductionData(false);

      var dispenserUi = DispenserUI.InitAndReturnInstance();
      var dispSample = GetCloneOfCurrentSampleForDispenser(dispenserUi);
      dispenserUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;

      var productionDataRow = ProductionData.DataRow;
      var canDataRow = TintingBo.CanDataSet.Instance(productionDataRow.CanData_OID).DataRow;

      dispenserUi.PrintRecipe(canDataRow, Result, dispSample, productionDataRow, customRecipeProperties.DataSet,
                              customPdProperties.DataSet);
    }
    
    /// <summary>
    /// Opens maintenance for the current machine; without a machine nothing happens.
    /// </summary>
    public void DispenserMaintenance()
    {
      Log?.Info("DispenserMaintenance");
      WaitForBackgroundSaverFinished();

      if (dispenserMachine == null)
      {
        return;
      }

      var dispenserUi = DispenserUI.InitAndReturnInstance();
      dispenserUi.SelratiaMainWindow = (RootForm)MainController.ParentForm;
      dispenserUi.Maintenance(dispenserMachine.MachineOID);
    }

    public MainController MainController { get; set; }

    /// <summary>
    /// Wraps a plain result set in a business object when needed, then loads the parameter blobs of
    /// the first result row.
    /// </summary>
    public void SetResult(ResultDS resultDs, bool forceNewProdData)
    {
      Log?.Info($"SetResult DS forceNewProdData:{forceNewProdData}");
      var resultBo = resultDs as ResultBO;

      if (resultBo != null)
      {
        SetResult(resultBo, forceNewProdData);
      }
      else
      {
        SetResult(new ResultBO(resultDs), forceNewProdData);
      }

      var inplaceBlobber = InplaceBlobber.Instance;
      inplaceBlobber.LoadBlob(Result.Result[0], BlobType.ResultFormulationParameters);
      inplaceBlobber.LoadBlob(Result.Result[0], BlobType.ResultCalculationParameters);
    }

    /// <summary>
    /// Does nothing for the same object; otherwise keeps only the highest sequence when several
    /// rows exist, strips line breaks from the name, rebuilds production data and fires
    /// ResultChanged.
    /// </summary>
    private void SetResult(ResultBO value, bool forceNewProdData)
    {
      Log?.Info($"SetResult BO forceNewProdData:{forceNewProdData}");
      if (Result == value)
      {
        // nothing changed -> don't do anything
        return;
      }

      // Example: rows with sequences 1, 2 and 3 → a new result holding only the row of sequence 3
      // becomes Result.
      if (value.Result.Count > 1)
      {
        var indexOfHighestSequence = value.GetIndexOfHighestSequence();

        var smallerDs = value.SelectResult_ByIndex(indexOfHighestSequence);
        Result = new ResultBO(smallerDs);
      }
      else
      {
        Result = value;
      }

      if ((Result.Result.Count > 0) && !Result.Result[0].IsNameNull())
      {
        Result.Result[0].Name = Result.Result[0].Name.Replace("\n", string.Empty).Replace("\r", string.Empty);
      }

      CreateOrLoadProductionDataFromResult(forceNewProdData);

      ResultChanged?.Invoke(this, new EventArgs());
    }

    public ResultBO Result { get; private set; }

    public TintingBo TintingBo
    {
      get => tintingBo;
      set
      {
        Log?.Info("set_TintingBO");
        if (tintingBo == value)
        {
          return;
        }

        tintingBo = value;
        TintingChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// With all three values present the total must fit the cans: more than one can fewer would
    /// hold, at most all would hold. Example: 3 cans of 5 → valid for 10 &lt; total ≤ 15.
    /// </summary>
    public bool DesiredAmountInValidRange()
    {
      Log?.Info("DesiredAmountInValidRange");
      var ret = true;

      if ((productionData?.DataRow != null) && !productionData.DataRow.IsTotalAmountNull()
          && !productionData.DataRow.IsCanAmountNull()
          && !productionData.DataRow.IsNumberOfCansNull())
      {
        var desiredAmout = productionData.DataRow.TotalAmount;
        var canAmount = productionData.DataRow.CanAmount;
        var nrOfCans = productionData.DataRow.NumberOfCans;
        ret = (((nrOfCans - 1) * canAmount) < desiredAmout) && (desiredAmout <= (nrOfCans * canAmount));
      }

      return ret;
    }

    /// <summary>
    /// Setting new production data strips line breaks from its name, loads the matching result,
    /// fits it to the current can, and restores any remainder of an interrupted dispense; null only
    /// clears the field.
    /// </summary>
    public ProductionData ProductionData
    {
      get => productionData;
      set
      {
        Log?.Info("set_ProductionData");
        if (productionData == value)
        {
          return;
        }

        productionData = value;
        if (productionData == null)
        {
          return;
        }

        if ((productionData.DataRow != null) && !productionData.DataRow.IsResultNameNull())
        {
          productionData.DataRow.ResultName = productionData.DataRow.ResultName.Replace("\n", string.Empty).Replace("\r", string.Empty);
        }

        // This can start a full result load, which may itself replace the production data with the
        // stored one for that result.
        LoadResultForProductionData();

        if (CanData?.DataRow != null)
        {
          AdjustProdDataToCanData();
        }

        FireProductionDataChanged();

        // The stored remainder of a partial dispense becomes RemainingRecipe so ManualDispense can
        // continue it.
        if ((productionData.DataRow != null) && !productionData.DataRow.IsPartialDispensedInfoNull() &&
          0 < productionData.DataRow.PartialDispensedInfo.Length)
        {
          var remainingRecipe = new SampleBO(productionData.DataRow.PartialDispensedInfo);
          RemainingRecipe = remainingRecipe;
        }
        else
        {
          RemainingRecipe = null;
        }
      }
    }

    internal void FireProductionDataChanged()
    {
      ProductionDataChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Fires the lifecycle event only on a real change.
    /// </summary>
    internal PdLifecycleStates PdLifecycleState
    {
      get => pdLifecycleState;
      set
      {
        if (pdLifecycleState == value)
        {
          return;
        }

        pdLifecycleState = value;
        PdLifeCycleChanged?.Invoke(this, new EventArgs());
      }
    }

    internal TintingMainForm TintingMainForm { get; set; }

    /// <summary>
    /// The concentration sum is recorded before the change, from the new sample, for batch
    /// correction's theoretical amount.
    /// </summary>
    public SampleBO SampleBo
    {
      get => sampleBo;
      set
      {
        Log?.Info("set_SampleBO");
        if (sampleBo == value)
        {
          return;
        }

        originalSumOfFormulationConcentration = value.GetSumOfFormulationConcentration(null);

        sampleBo = value;
        SampleChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Fires its event on every set, even with the same value.
    /// </summary>
    public SampleDS RemainingRecipe
    {
      get => remainingRecipe;
      set
      {
        Log?.Info("set_RemainingRecipe");
        remainingRecipe = value;
        RemainingRecipeChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// The dispenser machine list is reloaded only when at least one handler is attached to
    /// ColorantSetChanged, because the setter returns before that otherwise.
    /// </summary>
    public ColorantSetBO ColorantSetBo
    {
      get => colorantSetBo;
      set
      {
        Log?.Info("set_ColorantSetBO");
        if (colorantSetBo == value)
        {
          return;
        }

        colorantSetBo = value;

        if (ColorantSetChanged == null)
        {
          return;
        }

        ColorantSetChanged(this, new EventArgs());

        LoadDispenserMachineList();
      }
    }

    public IList<DispenserMachine> DispenserMachineList
    {
      get => dispenserMachineList;
      set
      {
        if (Equals(dispenserMachineList, value))
        {
          return;
        }

        dispenserMachineList = value;
        DispenserMachineListChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// A new machine changes which ingredients are prefilled and the dosage units, so limits and
    /// amounts are recalculated before the event.
    /// </summary>
    public DispenserMachine DispenserMachine
    {
      get => dispenserMachine;
      set
      {
        Log?.Info("set_DispenserMachine");
        if (Equals(dispenserMachine, value))
        {
          return;
        }

        dispenserMachine = value;

        CalculateMinAndMaxAmount();
        CalculateFormulationAmounts(BulkProduction);

        DispenserMachineChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Without a machine the multiplier is 1 and the formulation type Volume.
    /// </summary>
    public double DispenserMachineMultiplier => dispenserMachine?.Multiplier ?? 1;

    public FORMULATION_TYPE DispenserMachineFormulationType => dispenserMachine?.FormulationType ?? FORMULATION_TYPE.Volume;

    public PropertiesBO CustomPdProperties
    {
      get => customPdProperties;
      set
      {
        if (customPdProperties == value)
        {
          return;
        }

        customPdProperties = value;
        CustomPropertiesChanged?.Invoke(this, new EventArgs());
      }
    }

    public PropertiesBO CustomRecipeProperties
    {
      get => customRecipeProperties;
      set
      {
        if (customRecipeProperties == value)
        {
          return;
        }

        customRecipeProperties = value;
        CustomPropertiesChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Bulk production is a flag of the current can; without a can it is false.
    /// </summary>
    public bool BulkProduction => (CanData?.DataRow != null) && CanData.DataRow.BulkProduction;

    /// <summary>
    /// Copies the can's name and OID into the production row and, outside batch correction, resets
    /// it to one can whose amount follows the can's minimum and prefilled amounts or its total.
    /// </summary>
    private void AdjustProdDataToCanData()
    {
      try
      {
        if ((CanData?.DataRow == null) || (ProductionData?.DataRow == null))
        {
          return;
        }

        if (CanData.DataRow.RowState == DataRowState.Detached)
        {
          Log?.Error($"AdjustProdDataToCanData DataRowState.Detached");
          return;
        }

        var pdRow = productionData.DataRow;
        if (pdRow == null)
        {
          return;
        }

        pdRow.CanName = CanData.DataRow.Name;
        pdRow.CanData_OID = CanData.DataRow.CanData_OID;

        if (!InBatchCorrectionMode)
        {
          // if single can mode then update prod data to single can mode
          if ((CanData.DataRow.MinimumAmount > 0) || (CanData.DataRow.PrefilledAmount > 0))
          {
            // Example: minimum 0.2 and prefilled 0.8 → can amount 0.8 in one can.
            pdRow.CanAmount = Math.Max(CanData.DataRow.MinimumAmount, CanData.DataRow.PrefilledAmount);
            pdRow.NumberOfCans = 1;
          }
          else if (CanData.DataRow.MinimumAmount > 0)
          {
            pdRow.CanAmount = CanData.DataRow.MinimumAmount;
            pdRow.NumberOfCans = 1;
          }
          else
          {
            // During dispensing the can amount is kept, only the can count is reset to one.
            if (!DispensingContext.IsActive)
            {
              pdRow.CanAmount = CanData.DataRow.TotalAmount;
            }
            pdRow.NumberOfCans = 1;
          }
        }
      }
      catch (Exception e)
      {
        Log?.Error("AdjustProdDataToCanData", e);
        throw;
      }
    }

    /// <summary>
    /// Keeps the current can if it is the last used one; otherwise tries the controller's
    /// remembered can, then the one stored in the dispenser configuration, and clears the can when
    /// neither fits.
    /// </summary>
    private void TryUseLastCan()
    {
      if ((CanData?.DataRow != null) && (CanData.DataRow.CanData_OID == lastCanOid))
      {
        return;
      }

      if (!SetLastSelectedCan(lastCanOid))
      {
        lastCanOid = DispenserConfigSite.LastSelectedCan;

        if (!SetLastSelectedCan(lastCanOid))
        {
          Log?.Info("last used can DOESN'T work with new recipe -> clean out canData");
          CanData = null;
        }
      }
    }

    /// <summary>
    /// Loads the remembered can when there is no colorant set yet, when it matches the colorant set
    /// the can was tied to, or when that can had none; an empty OID returns false.
    /// </summary>
    private bool SetLastSelectedCan(Guid canOid)
    {
      if (canOid != Guid.Empty)
      {
        if ((ColorantSetBo == null) || (ColorantSetBo.ColorantSet_OID == lastCanCsOid) || (Guid.Empty == lastCanCsOid)) // canOid changed when Guid.Empty is not checked.
        {
          Log?.Info($"last used can works with new recipe -> load & use can with OID: {lastCanOid}");
          CanData = (CanData)(TintingBo.CanDataSet.Instance(lastCanOid));
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Any change resets the prefilled amount and error text, records a chosen can as the last one,
    /// merges local can defaults, fits the production data to the can and recalculates everything.
    /// </summary>
    public CanData CanData
    {
      get => canData;
      set
      {
        Log?.Info("set_CanData " + value);
        if (CanData == value)
        {
          return;
        }

        canData = value;
        PrefilledAmount = 0.0;
        PrefilledIngredientErrorText = "";

        if (value == null)
        {
          PrefilledAmount = 0.0;
          if (productionData != null)
          {
            AdjustProdDataToCanData();
          }
        }
        else if (value is CanData tmpCanData)
        {
          // The last can and its colorant set are kept in the controller and in the dispenser
          // configuration so the next recipe can reuse the can.
          lastCanOid = tmpCanData.DataRow.CanData_OID;
          DispenserConfigSite.LastSelectedCan = lastCanOid;
          lastCanCsOid = tmpCanData.DataRow.IsColorantSet_OIDNull() ? Guid.Empty : tmpCanData.DataRow.ColorantSet_OID;

          cans.MergeLocalCanDefaultsIntoCan(CanData.DataRow);

          // Accepting changes marks the merged defaults as unchanged; CalculateMinAndMaxAmount
          // logs a warning for can rows in any other state.
          tmpCanData.DataRow.AcceptChanges();
          PrefilledAmount = tmpCanData.DataRow.PrefilledAmount;

          if (productionData != null)
          {
            AdjustProdDataToCanData();
          }
        }
        UpdateValues();
        CanDataChanged?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Skipped while dispensing or correcting, so the values used by that process stay fixed;
    /// otherwise rebuilds the prefilled sample without taking the can's prefilled amount, loads a
    /// missing colorant set and recalculates.
    /// </summary>
    internal void UpdateValues()
    {
      if (DispensingContext.IsActive || TintingCorrectionContext.IsActive)
      {
        return; // Keep previous theoretical & minAmount values
      }

      LoadPrefilledSample(false);

      if (colorantSetBo == null)
      {
        LoadColorantSet();
      }

      CalculateMinAndMaxAmount();
      CalculateFormulationAmounts(BulkProduction);

      TintingMainForm.ClearCalculationParameterCache();
    }

    /// <summary>
    /// Lower limit for the can amount, set only by CalculateMinAndMaxAmount.
    /// </summary>
    public double MinPossibleAmount
    {
      get => ic;
      private set => ic = value;
    }

    /// <summary>
    /// Sets the can amount limits and error text from the can and the prefilled sample, then clamps
    /// the production's can amount into them; without a can or machine nothing changes.
    /// </summary>
    internal void CalculateMinAndMaxAmount()
    {
      if (CanData == null)
      {
        return;
      }

      if (dispenserMachine == null)
      {
        return;
      }
      if (CanData.DataRow.RowState != DataRowState.Unchanged)
      {
        Log?.Warn("canData.DataRow.RowState: " + CanData.DataRow.RowState);
      }
      string newCanErrorText = null;
      var canTotalAmount = CanData.DataRow.TotalAmount;
      var canMinimumAmount = CanData.DataRow.MinimumAmount;

      // In bulk production, and when there is no prefilled sample, the limits are simply the can's
      // minimum (at least the tolerance) and its total amount.
      if (BulkProduction)
      {
        MinPossibleAmount = Math.Max(canMinimumAmount, OmitDivZeroValue);
        MaxPossibleAmount = canTotalAmount;
      }
      else if (prefilledSampleBo == null)
      {
        MinPossibleAmount = Math.Max(canMinimumAmount, OmitDivZeroValue);
        MaxPossibleAmount = canTotalAmount;
      }
      else if (GetFixedPrefilledIngredientOid() == Guid.Empty)
      {
        // Example: theoretical 3.2, can total 4, minimum 0.5 → limits 3.2 to 4; a theoretical 4.1
        // exceeds 4 plus the tolerance and sets the minimum-too-large error.
        var theoreticalAmount = GetTheoreticalAmount();
        if (theoreticalAmount > canTotalAmount + OmitDivZeroValue)
        {
          newCanErrorText = LiteralsResx.MINIMUM_IS_TOO_LARGE;
          Log?.Info($"newCanErrorText: {newCanErrorText} TheoreticalAmount:{theoreticalAmount} canData.TotalAmount {canTotalAmount}");
        }
        theoreticalAmount = Math.Max(theoreticalAmount, canMinimumAmount);

        if (CurrentRecipeCorrected) // correct but do not take over last can data
        {
          if (((theoreticalAmount - canMinimumAmount) < -OmitDivZeroValue))
          {
            newCanErrorText = LiteralsResx.AMOUNT_IS_TOO_SMALL;
            Log?.Info($"newCanErrorText: {newCanErrorText} TheoreticalAmount:{theoreticalAmount} canData.MinimumAmount {canMinimumAmount}");
          }
          if (((canTotalAmount - theoreticalAmount) < -OmitDivZeroValue))
          {
            newCanErrorText = LiteralsResx.AMOUNT_IS_TOO_LARGE;
            Log?.Info($"newCanErrorText: {newCanErrorText} TheoreticalAmount:{theoreticalAmount} canData.TotalAmount {canTotalAmount}");
          }
          // A corrected recipe fixes the amount: minimum and maximum both equal the theoretical
          // amount.
          MinPossibleAmount = Math.Max(theoreticalAmount, OmitDivZeroValue);
          MaxPossibleAmount = theoreticalAmount;
        }
        else
        {
          MinPossibleAmount = Math.Max(theoreticalAmount, OmitDivZeroValue);
          MaxPossibleAmount = canTotalAmount;
        }
      }
      else // fixed ingredient
      {
        // With an ingredient that cannot be dispensed the can content fixes the amount, so minimum
        // and maximum both equal the theoretical amount and it is checked against the can's
        // limits.
        var theoreticalAmount = GetTheoreticalAmount();
        if (((theoreticalAmount - canMinimumAmount) < -OmitDivZeroValue))
        {
          newCanErrorText = LiteralsResx.AMOUNT_IS_TOO_SMALL;
          Log?.Info($"newCanErrorText: {newCanErrorText} TheoreticalAmount:{theoreticalAmount} canData.MinimumAmount {canMinimumAmount}");
        }
        if (((canTotalAmount - theoreticalAmount) < -OmitDivZeroValue))
        {
          newCanErrorText = LiteralsResx.AMOUNT_IS_TOO_LARGE;
          Log?.Info($"newCanErrorText: {newCanErrorText} TheoreticalAmount:{theoreticalAmount} canData.TotalAmount {canTotalAmount}");
        }
        MinPossibleAmount = Math.Max(theoreticalAmount, OmitDivZeroValue);
        MaxPossibleAmount = theoreticalAmount;
      }

      MinMaxAmountChanged?.Invoke(this, null);

      // The can amount is clamped only when it lies outside the new limits.
      if ((productionData != null) && !productionData.DataRow.IsCanAmountNull())
      {
        if ((productionData.DataRow.CanAmount > MaxPossibleAmount) || (productionData.DataRow.CanAmount < MinPossibleAmount))
        {
          AdjustCanAmountToMinMax();
        }
      }

      CanErrorText = newCanErrorText;
    }

    /// <summary>
    /// Clamps to the nearer limit only when the limits are consistent; if the minimum exceeds the
    /// maximum the amount is left as it is. Example: limits 0.5 to 4 and amount 5 → 4.
    /// </summary>
    private void AdjustCanAmountToMinMax()
    {
      var bChanged = false;
      if (productionData != null)
      {
        if ((productionData.DataRow.CanAmount > MaxPossibleAmount) || (productionData.DataRow.CanAmount < MinPossibleAmount))
        {
          if (MinPossibleAmount <= MaxPossibleAmount)
          {
            if (productionData.DataRow.CanAmount > MaxPossibleAmount)
            {
              productionData.DataRow.CanAmount = MaxPossibleAmount;
              bChanged = true;
            }
            else if (productionData.DataRow.CanAmount < MinPossibleAmount)
            {
              productionData.DataRow.CanAmount = MinPossibleAmount;
              bChanged = true;
            }
          }
        }
      }

      if (bChanged)
      {
        ProductionDataChanged?.Invoke(this, null);
      }
    }

    /// <summary>
    /// Returns the ingredient of the prefilled sample that the machine cannot dispense with the
    /// highest concentration; on ties the first one wins, and Guid.Empty means none.
    /// </summary>
    private Guid GetFixedPrefilledIngredientOid()
    {
      var fixedOid = Guid.Empty;
      double tmpFixedAmount = -1;

      if ((prefilledSampleBo == null) || (dispenserMachine == null))
      {
        return fixedOid;
      }
      foreach (var prefilledRow in prefilledSampleBo.SolidRecipe)
      {
        if ((dispenserMachine.IngredientDispenseType(prefilledRow.Ingredient_OID) == INGREDIENT_DISPENSE_TYPE.CANNOT_DISPENSE) &&
            (prefilledRow.Concentration > tmpFixedAmount))
        {
          fixedOid = prefilledRow.Ingredient_OID;
          tmpFixedAmount = prefilledRow.Concentration;
        }
      }

      return fixedOid;
    }

    /// <summary>
    /// Returns the prefilled ingredient with the highest concentration, or Guid.Empty when there is
    /// no prefilled sample.
    /// </summary>
    private Guid GetMaxConcentrationIngredientOid()
    {
      var maxOid = Guid.Empty;
      double tmpMax = -1;

      if (prefilledSampleBo?.SolidRecipe == null)
      {
        return Guid.Empty;
      }

      foreach (var prefilledRow in prefilledSampleBo.SolidRecipe)
      {
        if (prefilledRow.Concentration > tmpMax)
        {
          maxOid = prefilledRow.Ingredient_OID;
          tmpMax = prefilledRow.Concentration;
        }
      }

      return maxOid;
    }

    /// <summary>
    /// Works out the total amount the can must hold: in batch correction the original sample sum,
    /// otherwise the sample scaled so one key prefilled ingredient matches the amount already in
    /// the can.
    /// </summary>
    public double GetTheoreticalAmount()
    {
      Log?.Info("GetTheoreticalAmount");
      // Stored shot amounts are converted into the can's dosage unit; other formulation types
      // return the original sum unchanged.
      if (InBatchCorrectionMode && CurrentRecipeCorrected)
      {
        if (Result.Result[0].IsFormulationParametersNull() || string.IsNullOrEmpty(Result.Result[0].FormulationParameters))
        {
          return originalSumOfFormulationConcentration;
        }

        var formulationParametersBo = new FormulationParametersBO(Result.Result[0].FormulationParameters);

        if (formulationParametersBo.FormulationParameter[0].FormulationType != (int)FORMULATION_TYPE.Shots)
        {
          return originalSumOfFormulationConcentration;
        }

        return ShotToCanDosageUnit(originalSumOfFormulationConcentration);
      }

      // First the prefilled sample's amounts are calculated for the current prefilled amount,
      // giving the reference ingredient's amount in the can.
      Formulation.CalculateFormulationAmounts(prefilledSampleBo, PrefilledAmount,
                                                  true, (FORMULATION_TYPE)CanData.DataRow.FormulationType,
                                                  dispenserMachine, ColorantSetBo, Result);

      // The key ingredient is the fixed non-dispensable one if present, else the one with the
      // highest concentration.
      var minimumIngredientOid = GetFixedPrefilledIngredientOid();
      if (minimumIngredientOid == Guid.Empty)
      {
        minimumIngredientOid = GetMaxConcentrationIngredientOid();
      }

      if (minimumIngredientOid == Guid.Empty)
      {
        return 0;
      }

      var minSolidRecipeRow = prefilledSampleBo.FindSolidRecipeRowByIngredientOid(minimumIngredientOid);
      var minConcentration = minSolidRecipeRow == null ? 0.0 : minSolidRecipeRow.FormulationConcentration;
      var sampleAmount = minConcentration;

      // recalculate formulationconcentrationfactors for tintingBo.SampleBO
      Formulation.CalculateFormulationAmounts(sampleBo, sampleAmount, true, (FORMULATION_TYPE)CanData.DataRow.FormulationType,
                                              dispenserMachine, ColorantSetBo, Result);

      // Example: the key ingredient has 0.5 in the sample and 2 in the can → factor 4, so rows
      // 0.5, 1 and 0.25 become 2, 4 and 1.
      CalculatePhr(sampleBo, minimumIngredientOid, minConcentration);

      if (sampleBo == null)
      {
        return 0;
      }

      // Calculate theoretical amount manually, since I have recalculated ONLY the concentration factors and not the collorant amounts...
      var solidRows = sampleBo.Sample[0].GetSolidRecipeRows();
      // The result is the plain sum of the scaled rows; in the example above 2 + 4 + 1 = 7.
      var result = 0.0;
      foreach (var solidRow in solidRows)
      {
        result += solidRow.FormulationConcentration;
      }
      return result;
    }

    /// <summary>
    /// Weight is the default without a can, unlike DispenserMachineFormulationType which defaults
    /// to Volume.
    /// </summary>
    public FORMULATION_TYPE GetCanFormulationType()
    {
      if (CanData?.DataRow == null)
      {
        return FORMULATION_TYPE.Weight;
      }
      return (FORMULATION_TYPE)CanData.DataRow.FormulationType;
    }

    public FORMULATION_TYPE GetDispenserFormulationType()
    {
      return dispenserMachine?.FormulationType ?? FORMULATION_TYPE.Weight;
    }

    /// <summary>
    /// Without a can this returns the enum's default value.
    /// </summary>
    public DOSAGE_UNIT GetCanUnit()
    {
      return (CanData?.DataRow?.DosageUnitEnum).GetValueOrDefault();
    }

    /// <summary>
    /// Without a machine the dispenser unit is taken as grams.
    /// </summary>
    public DOSAGE_UNIT GetDispenserUnit(DispenserUI dispenserUi, FORMULATION_TYPE ft)
    {
      return dispenserMachine == null ? DOSAGE_UNIT.GRAMM : dispenserUi.UnitOfDispenserForFT(ft);
    }

    /// <summary>
    /// Lists product codes with amounts for pricing, from the prefilled or current sample; it
    /// returns null when there is no result or the last result row has no formulation type.
    /// </summary>
    public IList<IngredientCodeAmountTuple> GetCurrentRecipeForPriceCalculation(TintingTypeEnum tintingType)
    {
      if (Result == null || Result.Result.Count <= 0)
        return null;

      // The last row is used, which after SetResult is the row of highest sequence.
      ResultDS.ResultRow lastResult = Result.Result.Last();

      FORMULATION_TYPE? formulationType = null;
      if (!lastResult.IsFormulationParametersNull())
      {
        var formulationParametersBo = new FormulationParametersBO(lastResult.FormulationParameters);
        formulationType = formulationParametersBo.FormulationParameter[0]?.GetFormulationTypeOrDefault();
      }

      if (formulationType == null)
      {
        return null;
      }

      var priceCalcType = PriceCalculationBizService.GetQuantityUnitFromFormulationType(formulationType.Value);

      var ret = new List<IngredientCodeAmountTuple>();

      foreach (var row in tintingType == TintingTypeEnum.Prefilled ? PrefilledSampleBo.SolidRecipe : sampleBo.SolidRecipe)
      {
        if (row == null || row.RowState == DataRowState.Deleted)
          continue;

        decimal amount;
        // Types from Prefilled up to but not including Total, by the enum's numeric order, use the
        // formulation amount; Total uses the second amount column; any other type throws.
        if (tintingType >= TintingTypeEnum.Prefilled && tintingType < TintingTypeEnum.Total)
        {
          amount = row.IsFormulationConcentrationNull() ? 0 : (decimal)row.FormulationConcentration;
        }
        else if (tintingType == TintingTypeEnum.Total)
        {
          amount = row.IsFormulationConcentration_1Null() ? 0 : (decimal)row.FormulationConcentration_1;
        }
        else
        {
          throw new ArgumentOutOfRangeException(nameof(tintingType), tintingType, null);
        }

        // Rows without a product code are left out of the price list.
        if (!row.IsProductCodeNull())
        {
          var ingredient = new IngredientCodeAmountTuple(PriceCalculationFormulationType.FromEnumOrDefault(priceCalcType),
                                                         row.ProductCode, amount, (decimal)row.IngredientDensity);

          ret.Add(ingredient);
        }
      }

      return ret;
    }

    /// <summary>
    /// Scales every solid row so the rows of the given ingredient sum to the given amount; nothing
    /// changes for a null sample, no rows, or when that ingredient sums to zero or less.
    /// </summary>
    private static void CalculatePhr(SampleDS sampleDs, Guid prefilledOid, double amount)
    {
      if (sampleDs == null)
      {
        Log?.Warn("TintingController:CalculatePHR() sampleDS is null!");
        return;
      }

      var solidRows = sampleDs.Sample[0].GetSolidRecipeRows();
      if (solidRows.Length == 0)
      {
        return;
      }

      double prefilledSum = 0;
      foreach (var solidRow in solidRows)
      {
        if (solidRow.RowState == DataRowState.Deleted)
          continue;

        var ingredOid = solidRow.Ingredient_OID;
        if (prefilledOid == ingredOid)
        {
          prefilledSum += solidRow.FormulationConcentration;
        }
      }

      if (prefilledSum <= 0)
      {
        return;
      }

      var factor = amount / prefilledSum;
      foreach (var solidRow in solidRows)
      {
        if (solidRow.RowState == DataRowState.Deleted)
          continue;

        solidRow.FormulationConcentration *= factor;
        // Do not tamper with volume since formulationconcentration was defined as per volume or mass (concentration of product)
      }
    }

    /// <summary>
    /// Saves the current state and waits again for the background save it starts before handing the
    /// result to the correction screen.
    /// </summary>
    public void CorrectCurrentRecipe()
    {
      Log?.Info("CorrectCurrentRecipe");
      WaitForBackgroundSaverFinished();
      TintingMainForm.CollectData();
      SaveProductionData(false);
      WaitForBackgroundSaverFinished();
      MainController.ToCorrectRecipeWithLoading(Result, null);
    }

    /// <summary>
    /// Reloads the result after it was saved elsewhere, but only for the same result OID and not
    /// while this controller's own save runs.
    /// </summary>
    private void OnResultSaved(DataSetEventArgs dataSetEventArgs)
    {
      if (!withinSaveEverything && (Result != null) && (Result.Result.Count > 0))
      {
        var resultDs = dataSetEventArgs?.DataSet as ResultDS;
        if ((resultDs != null) && (resultDs.Result.Count > 0) && (Result.Result[0].Result_OID == resultDs.Result[0].Result_OID))
        {
          SetResult(new ResultBO(resultDs), false);
        }
      }
    }

    /// <summary>
    /// Static handler for result saves: remembers the production row's can amount, can count and
    /// can OID, lets the instance reload the result, then writes the amount and count back so the
    /// user keeps what was entered.
    /// </summary>
    private static void OnResultSaved(object sender, DataSetEventArgs dataSetEventArgs)
    {
      var controller = Instance();

      if (controller?.ProductionData == null ||
        controller.ProductionData.DataRow == null)
      {
        return;
      }

      var pdRow = controller.ProductionData.DataRow;
      double nCanAmount = 0;
      var nNumberOfCans = 1;
      Guid nCanOid = Guid.Empty;
      // we have to remember these parameters, since OnResultSaved resets them to their original values
      // which is correct, but may not impress the user since he wants to see what he currently has
      if (pdRow != null)
      {
        if (!pdRow.IsCanAmountNull())
        {
          nCanAmount = pdRow.CanAmount;
        }

        if (!pdRow.IsNumberOfCansNull())
        {
          nNumberOfCans = pdRow.NumberOfCans;
        }

        if (!pdRow.IsCanData_OIDNull())
        {
          nCanOid = pdRow.CanData_OID;
        }

        Log?.Info($"OnResultSaved: remembered prodData: canAmount: {nCanAmount} nrOfCans: {nNumberOfCans} canOid: {nCanOid}");
      }

      // Overwrite changes, which happen when a recipe is saved, because maybe a library has made changes to the recipe
      // which is quite the normal way of operation, this doesn't mean that there is any problem in production data or can data.
      Instance().OnResultSaved(dataSetEventArgs);

      // restore the amounts that the user has actually ordered
      if (pdRow == null)
      {
        return;
      }
      Log?.Info($"OnResultSaved: restoring prodData: canAmount: {nCanAmount} nrOfCans: {nNumberOfCans}");
      // The values go back onto the row captured before the reload; a changed can OID is only
      // logged.
      pdRow.CanAmount = nCanAmount;
      pdRow.NumberOfCans = nNumberOfCans;

      if ((!pdRow.IsCanData_OIDNull()) && (nCanOid != pdRow.CanData_OID))
      {
        Log?.Warn($"OnResultSaved: Other Can! {pdRow.CanData_OID}");
      }
    }

    /// <summary>
    /// The prefilled ingredient error, when present, comes first on its own line, followed by the
    /// can error text.
    /// </summary>
    public string CanErrorText
    {
      get => !string.IsNullOrEmpty(PrefilledIngredientErrorText) ? PrefilledIngredientErrorText + "\n" + canErrorText : canErrorText;
      set
      {
        if (canErrorText == value)
          return;

        canErrorText = value;
        CanErrorTextChanged?.Invoke(this, null);
      }
    }

    public string PrefilledIngredientErrorText
    {
      get => prefilledIngredientErrorText;
      set
      {
        if (prefilledIngredientErrorText == value)
          return;

        prefilledIngredientErrorText = value;
        CanErrorTextChanged?.Invoke(this, null);
      }
    }

    public double PrefilledAmount
    {
      get => prefilledAmount;
      set => prefilledAmount = value;
    }

    /// <summary>
    /// Without production data the total reads as 1.0 and writes are only logged.
    /// </summary>
    public double TotalDesiredAmount
    {
      get
      {
        if (ProductionData?.DataRow != null)
        {
          return ProductionData.DataRow.TotalAmount;
        }

        Log?.Info("get TotalDesiredAmount but ProdData is null!");
        return 1.0;
      }
      set
      {
        if (ProductionData?.DataRow != null)
        {
          ProductionData.DataRow.TotalAmount = value;
        }
        else
        {
          Log?.Info("set TotalDesiredAmount but ProdData is null! " + value);
        }
      }
    }

    /// <summary>
    /// Batch correction needs both the user's choice and a correction history for the current
    /// result.
    /// </summary>
    public bool InBatchCorrectionMode => UserSelectedBatchCorrectionMode && CurrentRecipeCorrected;

    /// <summary>
    /// The part of the can this tinting produces: in batch correction mode only the dispensed
    /// addition to a can already filled by an earlier recipe; otherwise the whole can, prefilled
    /// plus dispensed.
    /// </summary>
    public TintingTypeEnum TintingSide => InBatchCorrectionMode ? TintingTypeEnum.Dispense : TintingTypeEnum.Total;

    /// <summary>
    /// Every set reloads the prefilled sample with the can's prefilled amount, even when the value
    /// is unchanged.
    /// </summary>
    public bool UserSelectedBatchCorrectionMode
    {
      get => userSelectedBatchCorrectionMode;
      set
      {
        Log?.Info("set_UserSelectedBatchCorrectionMode " + value);
        userSelectedBatchCorrectionMode = value;

        LoadPrefilledSample(true);
      }
    }

    public bool IsInk => isInk;

    public INK_DISPLAY_TYPE InkType => inkType;

    /// <summary>
    /// Counts as matching when there is no can, the can has no colorant set, there is no result, or
    /// the OIDs are equal.
    /// </summary>
    public bool MatchingColorantSets()
    {
      return (CanData?.DataRow == null)
             || ((CanData.DataRow.IsColorantSet_OIDNull())
                 || (CanData.DataRow.ColorantSet_OID == Guid.Empty)
                 || (Result == null)
                 || (Result.Result.Count == 0)
                 || (CanData.DataRow.ColorantSet_OID == Result.Result[0].ColorantSet));
    }

    /// <summary>
    /// Fails only when the can has a binder and the sample contains a binder with a different OID.
    /// </summary>
    public bool MatchingBinders()
    {
      var binderRow = GetBinderOidAndName();

      if ((CanData?.DataRow != null)
          && (!CanData.DataRow.IsBinder_OIDNull()))
      {
        var binderOid = CanData.DataRow.Binder_OID;
        if (binderRow != null)
        {
          if (binderOid != binderRow.Item1)
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Builds one error text from colorant set or binder mismatch, a missing machine or formulation
    /// type mismatch, and the form's own errors; the result is true only when none applies.
    /// </summary>
    public bool CheckEverythingFine(out string errText)
    {
      Log?.Info("CheckEverythingFine");
      errText = "";
      var ret = MatchingColorantSets();

      if (ret)
      {
        if (!MatchingBinders())
        {
          ret = false;
          var errTextSnippet = LiteralsResx.BINDER_MISMATCH;
          errText += errTextSnippet;
        }
      }
      else
      {
        var errTextSnippet = LiteralsResx.COLORANTSET_MISMATCH;
        errText += errTextSnippet;
      }

      if (DispenserMachine == null)
      {
        ret = false;
        var errTextSnippet = LiteralsResx.NO_DISPENSERMACHINE;
        errText += errTextSnippet;
      }
      else if ((CanData?.DataRow != null) && (CanData.DataRow.FormulationType != (int)DispenserMachine.FormulationType))
      {
        var formulationTypes = new FormulationType(FORMULATION_TYPE.Volume);
        ret = false;
        var machineFt = formulationTypes.GetFormulationType(DispenserMachine.FormulationType);
        var canFt = formulationTypes.GetFormulationType((FORMULATION_TYPE)CanData.DataRow.FormulationType);
        var errTextSnippet = Literals.Instance.GetLiteral("FORMULATION_TYPE_MISMATCH", machineFt, canFt);
        errText += errTextSnippet;
      }

      // Any text from the form makes the check fail and is appended to the error text.
      var cannotCorrectBatchErrText = TintingMainForm.GetErrorTexts();
      var cannnotCorrectBatch = string.IsNullOrEmpty(cannotCorrectBatchErrText);
      if (!cannnotCorrectBatch)
      {
        errText += cannotCorrectBatchErrText;
      }

      ret &= cannnotCorrectBatch;

      return ret;
    }

    /// <summary>
    /// Returns OID and name of the first non-deleted binder in the current sample, or null when
    /// there is none.
    /// </summary>
    public Tuple<Guid?, string> GetBinderOidAndName()
    {
      if (sampleBo == null)
      {
        return null;
      }
      foreach (var solidRecipeRow in sampleBo.SolidRecipe)
      {
        if ((solidRecipeRow != null)
            && (solidRecipeRow.RowState != DataRowState.Deleted)
            && (solidRecipeRow.Ingredient_Type == (int)IngredientType.Binder))
        {
          return new Tuple<Guid?, string>(solidRecipeRow.Ingredient_OID, solidRecipeRow.IngredientName);
        }
      }

      return null;
    }

    public bool ShowInTaskbar { get; set; }


    /// <summary>
    /// Fallback litres per shot, kept until a default dispenser reports its shot size.
    /// </summary>
    private static double litersPerShot = 0.0007700520833333;
    /// <summary>
    /// Each read asks the default dispenser again and keeps the reported value for later reads when
    /// none is reported.
    /// </summary>
    private static double LitersPerShot
    {
      get
      {
        var shotSize = DispenserConfigSite.FetchShotSizeFromDefaultDispenser();
        if (shotSize != null)
          litersPerShot = shotSize.Value;        
        return litersPerShot;
      }
    }

    public double ShotToCanDosageUnit(decimal originalValue) =>
      ShotToCanDosageUnit((double)originalValue);

    /// <summary>
    /// Only cans whose dosage unit is shots convert: value times litres per shot times the factor
    /// from litres to the can's unit; other cans return the value unchanged.
    /// </summary>
    public double ShotToCanDosageUnit(double originalValue)
    {
      var canDosage = CanData?.DataRow?.DosageUnitEnumWithShots;
      var dosageUnit = GetCanUnit();
      if (canDosage is DOSAGE_UNIT_WITH_SHOTS.SHOT)
      {
        var dosageAdjustmentFactor = UnitHelper.UnitConversionFactor(DOSAGE_UNIT.LITER, dosageUnit);
        return LitersPerShot * originalValue  * dosageAdjustmentFactor;
      }
      return originalValue;
    }

    /// <summary>
    /// Reverse of ShotToCanDosageUnit; the squared check skips the division when litres per shot is
    /// near zero, and the value is then returned unconverted.
    /// </summary>
    public decimal CanDosageUnitToShot(double originalValue)
    {
      var canDosage = CanData?.DataRow?.DosageUnitEnumWithShots;
      var dosageUnit = GetCanUnit();
      if (canDosage is DOSAGE_UNIT_WITH_SHOTS.SHOT && LitersPerShot*LitersPerShot > 0.0000000001)
      {
        var dosageAdjustmentFactor = UnitHelper.UnitConversionFactor(dosageUnit, DOSAGE_UNIT.LITER);
        return (decimal)(originalValue * dosageAdjustmentFactor / LitersPerShot);
      }

      return (decimal)originalValue;
    }
  }
}
