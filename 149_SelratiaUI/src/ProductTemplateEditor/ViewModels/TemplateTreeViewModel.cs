/*
 * View model for a product template's tree of sequential groups. It lets the user add, remove,
 * reorder and collapse groups, add or remove parallel colormatch templates and result folders in a
 * group, move templates between groups, and edit each group's search custom properties. InitAsync
 * must run first, because it supplies the ProductTemplate and the parent editor view model that
 * other methods read. Most edits call the product template services and then
 * RefreshSequentialGroupsAsync, which rebuilds each group's UI search-property list and raises
 * change notifications for the groups and their per-type counts. The template and folder commands
 * share a one-slot semaphore, exposed as Loading, so only one of those command bodies runs at a
 * time. Removals ask for confirmation in a message box whose callback acts only on Yes.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using FluentValidation;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
  /// <summary>
  /// Holds one ProductTemplate at a time. The instance is usable only after InitAsync has set both
  /// the template and the parent editor, because LoadIngredientCombiListsAsync and the warning
  /// checks dereference the parent without a null check.
  /// </summary>
  public class TemplateTreeViewModel : ColibriViewModel
  {
    #region Private Fields and Properties
    private readonly IColibriLogger log;
    private readonly IIngredientCombiListFactory ingredientCombiListFactory;
    private readonly IProductTemplateService productTemplateService;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly IProductTemplateBizService productTemplateBizService;
    private readonly ILibraryUiService libraryUiService;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Parent editor, set in InitAsync. It supplies UsedColorantSets for loading ingredient lists
    /// and CheckForWarningsAsync, which runs after removals and after templates are added.
    /// </summary>
    private ProductTemplateEditorBaseViewModel productTemplateEditorBaseViewModel;
    /// <summary>
    /// Filled once per instance from SortWeightMode.GetAllModes. Because it is a public field,
    /// reassigning it raises no change notification.
    /// </summary>
    public IList<SortWeightMode> SortWeightModes = SortWeightMode.GetAllModes();
    private const int SemaphoreCount = 1;
    /// <summary>
    /// With initial and maximum count both 1, this acts as a mutual-exclusion lock for the
    /// add/remove template and folder commands, so a second command waits until the first releases
    /// it. Release beyond the maximum would throw SemaphoreFullException, which is why each command
    /// releases only when its own wait succeeded.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(initialCount: SemaphoreCount, maxCount: SemaphoreCount);

    /// <summary>
    /// Assigned only in InitAsync and null before that; the null-conditional getters below turn
    /// that into null or zero.
    /// </summary>
    private ProductTemplate ProductTemplate { get; set; }

    #endregion Private Fields and Properties

    #region Public Properties

    /// <summary>
    /// Exposes the template's own collection, so changes made by the services show up here once
    /// change notification is raised.
    /// </summary>
    public ImprovedObservableCollection<SequentialGroup> SequentialGroups => this.ProductTemplate?.SequentialGroups;

    /// <summary>
    /// True while a command holds the semaphore, since a successful wait drops CurrentCount from 1
    /// to 0. The value is computed on read, so the commands raise OnPropertyChanged for it after
    /// acquiring and again after releasing.
    /// </summary>
    public bool Loading => semaphoreSlim.CurrentCount < 1;

    /// <summary>
    /// Counts the groups of one type in the ordered list, falling back to 0 when there is no
    /// template or no ordered list. It is computed on every read and notified by
    /// RefreshSequentialGroupsAsync.
    /// </summary>
    public int NumberOfSearchGroups => this.ProductTemplate?.GetOrderedSequentialGroups()?.Count(sg => sg.SequentialGroupType == SequentialGroupType.Search) ?? 0;

    public int NumberOfSearchAndCorrectGroups => this.ProductTemplate?.GetOrderedSequentialGroups()?.Count(sg => sg.SequentialGroupType == SequentialGroupType.SearchAndCorrect) ?? 0;
    public int NumberOfCalculationGroups => this.ProductTemplate?.GetOrderedSequentialGroups()?.Count(sg => sg.SequentialGroupType == SequentialGroupType.Calculate) ?? 0;

    public int SortWeightModeManual => -1;
    public int SortWeightModeQualityBased => 0;
    public int SortWeightModeBalanced => 5;
    public int SortWeightModeCostBased => 10;


    private ImprovedObservableCollection<IngredientCombiList> ingredientCombiLists = new ImprovedObservableCollection<IngredientCombiList>();
    public ImprovedObservableCollection<IngredientCombiList> IngredientCombiLists
    {
      get => this.ingredientCombiLists;
      set => this.SetValue(ref this.ingredientCombiLists, value);
    }

    private ImprovedObservableCollection<string> availableCustomProperties;
    public ImprovedObservableCollection<string> AvailableCustomProperties
    {
      get { return this.availableCustomProperties; }
      set { this.SetValue(ref this.availableCustomProperties, value); }
    }

    public IReadOnlyCollection<SequentialGroupType> AllSequentialGroupTypes => SequentialGroupType.GetAllSequentialGroupTypes();

    /// <summary>
    /// Type of the next group that AddSequentialGroupCommand creates; InitAsync resets it to
    /// Calculate.
    /// </summary>
    private SequentialGroupTypeEnum selectedSequentialGroupTypeEnum;
    public SequentialGroupTypeEnum SelectedSequentialGroupTypeEnum
    {
      get => this.selectedSequentialGroupTypeEnum;
      set => this.SetValue(ref this.selectedSequentialGroupTypeEnum, value);
    }

    public SequentialGroupTypeEnum SearchGroupEnum => SequentialGroupTypeEnum.Search;
    public SequentialGroupTypeEnum SearchAndCorrectGroupEnum => SequentialGroupTypeEnum.SearchAndCorrect;
    public SequentialGroupTypeEnum CalculateGroupEnum => SequentialGroupTypeEnum.Calculate;

    /// <summary>
    /// Null when no template is loaded. It is not notified automatically, so code that changes the
    /// scan type must call RefreshBatchRecipeScanType.
    /// </summary>
    public BatchRecipeScanType BatchRecipeScanType => this.ProductTemplate?.ProductTemplateData.BatchRecipeScanType;
    public BatchRecipeScanType StandardsScanType => BatchRecipeScanType.Standards;

    /// <summary>
    /// Toggled by EditSearchCustomPropertiesCommand. Its value before the toggle decides whether UI
    /// edits are written back to the model.
    /// </summary>
    private bool customPropertyEditMode;
    public bool CustomPropertyEditMode
    {
      get => this.customPropertyEditMode;
      private set => this.SetValue(ref this.customPropertyEditMode, value);
    }

    #endregion Public Properties

    #region Commands

    private RamphastosParameterCommand<string> addTemplateCommand;
    /// <summary>
    /// The parameter is the group Oid as a string. While holding the semaphore, the command opens
    /// the multi-select template picker for that group and then reloads ingredient combination
    /// lists. A cancelled token ends in OperationCanceledException, which is logged at debug level
    /// without an error dialog.
    /// </summary>
    public RamphastosParameterCommand<string> AddTemplateCommand => this.addTemplateCommand ??= this.CreateCommand<string>(
      ref this.addTemplateCommand,
      async (group) =>
      {
        var waitSuccess = false;
        try
        {
          // A timeout of -1 means wait without limit. The call either returns true after acquiring
          // or throws when the token is cancelled; in that case waitSuccess stays false and
          // finally skips Release.
          waitSuccess = await this.semaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(false);
          this.OnPropertyChanged(nameof(Loading));
          await this.AddColormatchTemplateToGroupAsync(group).ConfigureAwait(true);
          await this.LoadIngredientCombiListsAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException Opc)
        {
          log.Debug(Opc);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(AddTemplateCommand));
        }
        finally
        {
          if (waitSuccess)
          {
            this.semaphoreSlim.Release();
          }

          this.OnPropertyChanged(nameof(Loading));
        }
      });

    private RamphastosParameterCommand<object> removeTemplateCommand;
    /// <summary>
    /// The parameter object must expose GroupOid and TemplateOid, which are read by name. They are
    /// joined as "group;template" so the confirmation callback carries both in one string, and
    /// RemoveTemplateAsync splits it again.
    /// </summary>
    public RamphastosParameterCommand<object> RemoveTemplateCommand => this.removeTemplateCommand ??= this.CreateCommand<object>(
      ref this.removeTemplateCommand,
      async (c) =>
      {
        var waitSuccess = false;
        try
        {
          waitSuccess = await this.semaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(false);
          this.OnPropertyChanged(nameof(Loading));
          var groupOid = RamphastosCommand.ReadProperty<string>(c, "GroupOid");
          var templateOid = RamphastosCommand.ReadProperty<string>(c, "TemplateOid");
          var groupAndTemplate = $"{groupOid};{templateOid}";
          this.RamphastosMessageBox.Show(
            LiteralsResx.DoYouWantToRemoveThisParallelTemplate,
            LiteralsResx.REMOVE,
            MessageBoxButtons.YesPreselected,
            button => this.RemoveTemplateActionAsync(button, groupAndTemplate));
          await this.LoadIngredientCombiListsAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException Opc)
        {
          log.Debug(Opc);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(RemoveTemplateCommand));
        }
        finally
        {
          if (waitSuccess)
          {
            this.semaphoreSlim.Release();
          }

          this.OnPropertyChanged(nameof(Loading));

          // Runs in finally, so warnings are rechecked even when reading the parameter or showing
          // the box threw.
          await this.productTemplateEditorBaseViewModel.CheckForWarningsAsync().ConfigureAwait(true);
        }
      });

    private RamphastosVoidCommand addSequentialGroupCommand;
    /// <summary>
    /// Not guarded by the semaphore. It adds a group of the currently selected type and then
    /// refreshes.
    /// </summary>
    public RamphastosVoidCommand AddSequentialGroupCommand => this.addSequentialGroupCommand ??= this.CreateCommand(
      ref this.addSequentialGroupCommand,
      async () =>
      {
        try
        {
          await this.AddNewSequentialGroupAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(AddSequentialGroupCommand));
        }
      });

    private RamphastosParameterCommand<string> removeSequentialGroupCommand;
    /// <summary>
    /// Only shows the confirmation. The removal happens in RemoveGroupActionAsync when Yes is
    /// chosen, and that method's own catch handles failures such as an unparseable Oid.
    /// </summary>
    public RamphastosParameterCommand<string> RemoveSequentialGroupCommand => this.removeSequentialGroupCommand ??= this.CreateCommand<string>(
      ref this.removeSequentialGroupCommand,
      (groupOid) =>
      {
        try
        {
          this.RamphastosMessageBox.Show(
            LiteralsResx.DoYouWantToRemoveThisSequentialGroup,
            LiteralsResx.REMOVE,
            MessageBoxButtons.YesPreselected,
            button => this.RemoveGroupActionAsync(button, groupOid));
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(RemoveSequentialGroupCommand));
        }
      });

    private RamphastosParameterCommand<string> toggleSequentialGroupCommand;
    /// <summary>
    /// Flips IsCollapsed on the first group whose Oid matches, refreshes, and stops. An unparseable
    /// Oid or a null group collection only logs a warning, and an Oid matching no group changes
    /// nothing and skips the refresh.
    /// </summary>
    public RamphastosParameterCommand<string> ToggleSequentialGroupCommand => this.toggleSequentialGroupCommand ??= this.CreateCommand<string>(
      ref this.toggleSequentialGroupCommand,
      async (groupOid) =>
      {
        try
        {
          if (!Guid.TryParse(groupOid, out var groupGuid))
          {
            // In an interpolated string the doubled braces produce a literal {0}, which WarnFormat
            // then fills with groupOid.
            log.WarnFormat($"Toggle sequential group command - could not parse OID: '{{0}}'.", groupOid);
            return;
          }

          if (this.SequentialGroups == null)
          {
            log.WarnFormat($"Toggle sequential group command - SequentialGroups is null.");
            return;
          }

          foreach (var group in this.SequentialGroups)
          {
            if (group.Oid != groupGuid)
            {
              continue;
            }
            group.IsCollapsed = !group.IsCollapsed;
            await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
            break;
          }
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(ToggleSequentialGroupCommand));
        }
      });

    /// <summary>
    /// Accepts "fromIndex;toIndex" as parameter
    /// </summary>
    private RamphastosCommand moveSequentialGroupCommand;
    /// <summary>
    /// The parameter format is "fromIndex;toIndex"; for example, "2;0" asks the service to move the
    /// third group to the front. Parsing failures surface through the catch below as an error
    /// dialog.
    /// </summary>
    public RamphastosCommand MoveSequentialGroupCommand => this.moveSequentialGroupCommand ??= this.CreateCommand<string>(
      ref this.moveSequentialGroupCommand,
      async (indices) =>
      {
        try
        {
          await this.MoveSequentialGroupAsync(indices).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(MoveSequentialGroupCommand));
        }
      });

    /// <summary>
    /// Each arrow command moves a group by one position and does nothing at the matching end of the
    /// list.
    /// </summary>
    [RamphastosCommand]
    public Task MoveUpSequentialGroupCommand(Guid sequentialGroupOid) => this.MoveUpSequentialGroupAsync(sequentialGroupOid);

    [RamphastosCommand]
    public Task MoveDownSequentialGroupCommand(Guid sequentialGroupOid) => this.MoveDownSequentialGroupAsync(sequentialGroupOid);

    private RamphastosCommand moveParallelTemplateCmd;

    /// <summary>
    /// Not guarded by the semaphore. It reads collectionItemOid, destCollectionOid and
    /// sourceCollectionOid from the parameter object and passes them on as strings.
    /// </summary>
    public RamphastosCommand MoveParallelTemplateCmd => this.moveParallelTemplateCmd ??= this.CreateCommand<Object>(
      ref this.moveParallelTemplateCmd,
      async (c) =>
      {
        try
        {
          var collectionItemOid = RamphastosCommand.ReadProperty<string>(c, "collectionItemOid");
          var destCollectionOid = RamphastosCommand.ReadProperty<string>(c, "destCollectionOid");
          var sourceCollectionOid = RamphastosCommand.ReadProperty<string>(c, "sourceCollectionOid");
          await this.MoveParallelTemplateAsync(collectionItemOid, destCollectionOid, sourceCollectionOid).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(MoveParallelTemplateCmd));
        }
      });

    private RamphastosCommand addFolderCommand;
    /// <summary>
    /// Opens the modal library restricted to Result folders and, on selection, appends the chosen
    /// folder to the group. A malformed Oid makes new Guid throw FormatException and a missing
    /// group throws ApplicationException; both reach the generic handler.
    /// </summary>
    public RamphastosCommand AddFolderCommand => this.addFolderCommand ??= this.CreateCommand<string>(
      ref addFolderCommand,
      async (groupOid) =>
      {
        var waitSuccess = false;
        try
        {
          waitSuccess = await this.semaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(false);
          this.OnPropertyChanged(nameof(Loading));

          var oid = new Guid(groupOid);
          var group = this.ProductTemplate?.SequentialGroups.SingleOrDefault(gr => gr.Oid == oid);
          if (group == null)
          {
            throw new ApplicationException($"group '{groupOid}' does not exist");
          }

          await this.libraryUiService.SelectFolderFromModalLibraryAsync(this,
            (_, args) => this.OnFolderSelectedToAddNewAsync(_, args, group),
            new[] { FolderType.Result },
            null, cancellationToken: this.RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException Opc)
        {
          log.Debug(Opc);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(AddFolderCommand));
        }
        finally
        {
          if (waitSuccess)
          {
            this.semaphoreSlim.Release();
          }

          this.OnPropertyChanged(nameof(Loading));
        }
      });

    private RamphastosCommand selectFolderCommand;
    /// <summary>
    /// The parameter carries GroupOid and FolderOid. If FolderOid is already in the group's folder
    /// collection, the picked folder replaces it in place; otherwise the pick is appended, so one
    /// command serves both replacing and adding. SingleOrDefault throws if the collection holds
    /// that folder twice.
    /// </summary>
    public RamphastosCommand SelectFolderCommand => this.selectFolderCommand ??= this.CreateCommand<Object>(
      ref this.selectFolderCommand,
      async (c) =>
      {
        var waitSuccess = false;
        try
        {
          waitSuccess = await this.semaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(false);
          this.OnPropertyChanged(nameof(Loading));

          var groupOid = RamphastosCommand.ReadProperty<string>(c, "GroupOid");
          var folderOid = RamphastosCommand.ReadProperty<string>(c, "FolderOid");
          var sgOid = new Guid(groupOid);
          var fOid = new Guid(folderOid);
          var group = this.ProductTemplate?.SequentialGroups.SingleOrDefault(gr => gr.Oid == sgOid);
          if (group == null)
          {
            throw new ApplicationException($"group '{groupOid}' does not exist");
          }

          if (group.FolderCollection.ColibriCollectionItems.SingleOrDefault(folderItem => folderItem.ItemOid == fOid) != null)
          {
            await this.libraryUiService.SelectFolderFromModalLibraryAsync(this,
              (_, args) => this.OnFolderSelectedToReplaceAsync(_, args, group, fOid),
              new[] { FolderType.Result },
              null, cancellationToken: this.RamphastosCancellationToken).ConfigureAwait(false);
          }
          else
          {
            await this.libraryUiService.SelectFolderFromModalLibraryAsync(this,
              (_, args) => this.OnFolderSelectedToAddNewAsync(_, args, group),
              new[] { FolderType.Result },
              null, cancellationToken: this.RamphastosCancellationToken).ConfigureAwait(false);
          }
        }
        catch (OperationCanceledException Opc)
        {
          log.Debug(Opc);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(SelectFolderCommand));
        }
        finally
        {
          if (waitSuccess)
          {
            this.semaphoreSlim.Release();
          }

          this.OnPropertyChanged(nameof(Loading));
        }
      });

    private RamphastosParameterCommand<object> removeFolderCommand;
    /// <summary>
    /// A missing group does nothing at all. An existing group with no folders throws
    /// NullReferenceException on purpose, and the dedicated catch turns it into a warning toast
    /// instead of an error dialog.
    /// </summary>
    public RamphastosParameterCommand<object> RemoveFolderCommand => this.removeFolderCommand ??= this.CreateCommand<object>(
      ref this.removeFolderCommand,
      async (c) =>
      {
        var waitSuccess = false;
        try
        {
          waitSuccess = await this.semaphoreSlim.WaitAsync(-1, this.RamphastosCancellationToken).ConfigureAwait(false);
          this.OnPropertyChanged(nameof(Loading));
          var groupOid = RamphastosCommand.ReadProperty<string>(c, "GroupOid");
          // new Guid(groupOid) runs inside the predicate, so it is evaluated per group, and a
          // malformed Oid throws only when at least one group exists.
          var group = this.ProductTemplate?
            .SequentialGroups
            .FirstOrDefault(sg => sg.Oid == new Guid(groupOid));
          if (group != null)
          {
            // Checked before FolderOid is read, so an empty group gets the warning toast rather
            // than the confirmation.
            if (group.FolderCollection.ColibriCollectionItems.Count == 0)
            {
              throw new NullReferenceException("No folder to remove.");
            }

            var folderOid = RamphastosCommand.ReadProperty<string>(c, "FolderOid");
            var groupAndFolder = $"{groupOid};{folderOid}";
            this.RamphastosMessageBox.Show(
              LiteralsResx.DoYouWantToRemoveThisFolder,
              LiteralsResx.REMOVE,
              MessageBoxButtons.YesPreselected,
              button => this.RemoveFolderActionAsync(button, groupAndFolder));

            await this.LoadIngredientCombiListsAsync().ConfigureAwait(true);
          }
        }
        catch (OperationCanceledException Opc)
        {
          log.Debug(Opc);
        }
        catch (NullReferenceException Nre)
        {
          log.Debug(Nre);
          this.CreateToastr(LiteralsResx.NoFolderToRemove, LiteralsResx.WARNING, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastInfo);
        }
        catch (Exception ex)
        {
          ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(RemoveFolderCommand));
        }
        finally
        {
          if (waitSuccess)
          {
            this.semaphoreSlim.Release();
          }

          this.OnPropertyChanged(nameof(Loading));

          await this.productTemplateEditorBaseViewModel.CheckForWarningsAsync().ConfigureAwait(true);
        }
      });

    [RamphastosCommand]
    public async Task EditSearchCustomPropertiesCommand(string s)
    {
      var mode = this.CustomPropertyEditMode;
      this.CustomPropertyEditMode = !mode;
      if (!Guid.TryParse(s, out var oid))
      {
        log.WarnFormat("EditSearchCustomProperties command - could not parse OID: '{0}'.", s);
        return;
      }

      var sequentialGroup = this.ProductTemplate?.SequentialGroups.FirstOrDefault(sg => sg.Oid == oid);
      if (sequentialGroup == null)
      {
        log.Warn("Could not find group.");
        return;
      }

      if (mode)
      {
        foreach (var property in sequentialGroup.SearchPropertiesForUi)
        {
          var modelSearchProperty = sequentialGroup.SearchProperties.FirstOrDefault(i => i.PropertyTypeId == property.PropertyTypeId);
          if (modelSearchProperty != null)
          {
            modelSearchProperty.PropertyValue = property.EditValue;
            modelSearchProperty.IsChecked = property.IsChecked;
            continue;
          }

          var searchProperty = new SearchProperty(property.IsChecked, property.DisplayLabel, property.PropertyTypeId, property.EditValue, property.DisplayValue);
          sequentialGroup.SearchProperties.Add(searchProperty);
        }

        // Runs only when leaving edit mode; entering edit mode changes no model data.
        this.ProductTemplate?.UpdateModificationDate(this.colibriClaimsPrincipalProvider);
      }

      // The refresh rebuilds SearchPropertiesForUi from the model. On entering edit mode the UI
      // list therefore starts from stored values, and on leaving it reflects what was just written
      // back.
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    #endregion Commands

    #region Constructor | Init


    public TemplateTreeViewModel(IProductTemplateService productTemplateService, IColibriLogger log,
        IIngredientCombiListRepository ingredientCombiListRepository,
        IIngredientCombiListFactory ingredientCombiListFactory,
        IProductTemplateBizService productTemplateBizService,
        ILibraryUiService libraryUiService,
        IPropertyTypeService propertyTypeService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
      this.WatchPropertyChanges = true;
      this.log = log;
      this.ingredientCombiListRepository = ingredientCombiListRepository;
      this.ingredientCombiListFactory = ingredientCombiListFactory;
      this.productTemplateBizService = productTemplateBizService;
      this.libraryUiService = libraryUiService;
      this.propertyTypeService = propertyTypeService;
      this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
      this.productTemplateService = productTemplateService;


      this.IngredientCombiLists = new ImprovedObservableCollection<IngredientCombiList>();
    }

    /// <summary>
    /// Must be called before any command. It sets the template and parent, defaults the new-group
    /// type to Calculate and builds the UI search-property lists. It does not load ingredient
    /// combination lists; LoadIngredientCombiListsAsync does that.
    /// </summary>
    public async Task InitAsync(ProductTemplate productTemplate, ProductTemplateEditorBaseViewModel parent)
    {
      this.ProductTemplate = productTemplate;
      this.productTemplateEditorBaseViewModel = parent;
      this.SelectedSequentialGroupTypeEnum = SequentialGroupTypeEnum.Calculate;
      await this.UpdateSearchCustomPropertiesModelAsync().ConfigureAwait(false);
    }

    #endregion Constructor | Init

    #region Command Methods

    /// <summary>
    /// Adds each selected template Oid to the group, skipping ones already present with an info
    /// toast. If the group had no parallel templates beforehand, its result values are copied from
    /// the template whose name sorts first, and a warning toast says so; for example, after adding
    /// "Blue" and "Amber" to an empty group, "Amber" supplies the values.
    /// </summary>
    public async Task AddColormatchTemplateToGroupAsync(SequentialGroup sequentialGroup, IEnumerable<Guid> colormatchTemplateOids)
    {
      // Captured before any additions, so the first-template rule below depends on the group's
      // state before this batch.
      var numParallelTemplatesForThisGroupBefore = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.Count;
      foreach (var colormatchTemplateOid in colormatchTemplateOids)
      {
        if (!this.CheckCanAddColormatchTemplate(sequentialGroup, colormatchTemplateOid))
        {
          continue;
        }

        await this.AddColormatchTemplateToGroupAsync(sequentialGroup, colormatchTemplateOid).ConfigureAwait(false);

      }

      // when the group was empty (no parallel templates), take name and result values of the first alphanumerically
      if (numParallelTemplatesForThisGroupBefore == 0)
      {

        var folderItems = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems
          .OrderBy(t => t.Name);

        // If the collection is still empty here, First throws InvalidOperationException.
        var firstItem = folderItems.First();
        var oidOfAlphanumericallyFirstParallelTemplate = firstItem.ItemOid;

        await this.productTemplateBizService
          .SetValuesOfResultForSequentialGroupAsync(sequentialGroup, oidOfAlphanumericallyFirstParallelTemplate, this.RamphastosCancellationToken)
          .ConfigureAwait(false);

        this.CreateToastr(string.Format(LiteralsResx.FilterLimitSettingsForSequentialGroup0TakenFromColormatchTemplate1, sequentialGroup.Name, firstItem.Name),
          this.ProductTemplate?.Name, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);
        log.DebugFormat("Set values of Result ({0}) for SequentialGroup '{1}' ({2}).", oidOfAlphanumericallyFirstParallelTemplate, sequentialGroup.Name, sequentialGroup.Oid);
      }
    }

    /// <summary>
    /// Expects "groupOid;templateOid". Null, or a string that does not split into exactly two
    /// parts, is logged and ignored, while a part that is not a Guid throws FormatException to
    /// RemoveTemplateActionAsync. The groups are refreshed whether or not the service reported
    /// success.
    /// </summary>
    private async Task RemoveTemplateAsync(string groupAndTemplate)
    {
      if (groupAndTemplate == null)
      {
        log.Debug("No group/template given.");
        return;
      }

      var splitResult = groupAndTemplate.Split(';');
      if (splitResult.Length != 2)
      {
        // The doubled braces again leave a literal {0} for DebugFormat to fill.
        log.DebugFormat($"Invalid argument to remove template: '{{0}}'.", groupAndTemplate);
        return;
      }

      var groupOid = new Guid(splitResult[0]);
      var templateOid = new Guid(splitResult[1]);

      var success = this.productTemplateService.RemoveColormatchTemplate(this.ProductTemplate, groupOid, templateOid);
      if (success)
      {
        this.CreateToastr(LiteralsResx.SuccessfullyRemovedTheParallelTemplate, LiteralsResx.RemovedParallelTemplate, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastSuccess);
      }

      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Same "groupOid;folderOid" format and flow as RemoveTemplateAsync, but malformed input
    /// returns without logging.
    /// </summary>
    private async Task RemoveFolderAsync(string groupAndFolder)
    {
      if (groupAndFolder == null)
      {
        return;
      }

      var splitResult = groupAndFolder.Split(';');
      if (splitResult.Length != 2)
      {
        return;
      }

      var groupOid = new Guid(splitResult[0]);
      var folderOid = new Guid(splitResult[1]);

      var success = this.productTemplateService.RemoveFolder(this.ProductTemplate, groupOid, folderOid);
      if (success)
      {
        this.CreateToastr(LiteralsResx.SuccessfullyRemovedTheFolder, LiteralsResx.RemovedFolder, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastSuccess);
      }

      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Callback from the confirmation box, in which any button other than Yes cancels. Errors are
    /// logged and shown as a plain error message box.
    /// </summary>
    public async Task RemoveGroupActionAsync(MessageBoxButton button, string groupOid)
    {
      try
      {
        if (button != MessageBoxButton.Yes)
        {
          return;
        }
        await this.RemoveSequentialGroupAsync(groupOid).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.log.Error("Error in RemoveGroupAction", ex);
        this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
      }
    }

    public async Task RemoveTemplateActionAsync(MessageBoxButton button, string groupAndTemplate)
    {
      try
      {
        if (button != MessageBoxButton.Yes)
        {
          return;
        }
        await this.RemoveTemplateAsync(groupAndTemplate).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.log.Error("Error in RemoveGroupAction", ex);
        this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
      }
    }

    /// <summary>
    /// Same Yes-only gate, but failures go through ShowErrorAndLogDetails like the commands.
    /// </summary>
    private async Task RemoveFolderActionAsync(MessageBoxButton button, string groupAndFolder)
    {
      try
      {
        if (button != MessageBoxButton.Yes)
        {
          return;
        }
        await this.RemoveFolderAsync(groupAndFolder).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(RemoveFolderActionAsync));
      }
    }

    /// <summary>
    /// Called after nearly every edit. SequentialGroups and the counts are computed properties, so
    /// only these explicit notifications make bindings re-read them. Exceptions are reported here
    /// and not rethrown, so callers carry on, as with the warning check in
    /// OnColormatchTemplatesSelectedAsync.
    /// </summary>
    public async Task RefreshSequentialGroupsAsync()
    {
      try
      {
        // We force an update of the CustomProperties Model every time because we don't know if the menu model has changed
        await this.UpdateSearchCustomPropertiesModelAsync().ConfigureAwait(false);
        this.OnPropertyChanged(nameof(this.SequentialGroups));
        this.OnPropertyChanged(nameof(this.NumberOfSearchGroups));
        this.OnPropertyChanged(nameof(this.NumberOfSearchAndCorrectGroups));
        this.OnPropertyChanged(nameof(this.NumberOfCalculationGroups));
      }
      catch (Exception ex)
      {
        ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(RefreshSequentialGroupsAsync));
      }
    }


    /// <summary>
    /// BatchRecipeScanType reads through the template, so code that changes it on the template
    /// calls this to notify the view.
    /// </summary>
    public void RefreshBatchRecipeScanType()
    {
      this.OnPropertyChanged(nameof(this.BatchRecipeScanType));
    }

    #endregion Command Methods

    #region Private Methods
    /// <summary>
    /// Converts the selected enum through FromEnumOrDefault before handing it to the service, then
    /// refreshes.
    /// </summary>
    private Task AddNewSequentialGroupAsync()
    {
      this.productTemplateService.AddNewSequentialGroup(this.ProductTemplate, SequentialGroupType.FromEnumOrDefault(this.selectedSequentialGroupTypeEnum));
      return this.RefreshSequentialGroupsAsync();
    }
    /// <summary>
    /// new Guid throws FormatException for a malformed Oid, which RemoveGroupActionAsync catches.
    /// </summary>
    private Task RemoveSequentialGroupAsync(string groupOid)
    {
      var sequentialGroupOid = new Guid(groupOid);
      this.productTemplateService.RemoveSequentialGroup(this.ProductTemplate, sequentialGroupOid);
      return this.RefreshSequentialGroupsAsync();
    }

    /// <summary>
    /// Resolves the group by Oid (SingleOrDefault throws if two groups share it) and opens the
    /// multi-select template picker. The templates are added in OnColormatchTemplatesSelectedAsync
    /// when the picker reports a selection.
    /// </summary>
    private async Task AddColormatchTemplateToGroupAsync(string groupOid)
    {
      var oid = new Guid(groupOid);
      var group = this.ProductTemplate?.SequentialGroups.SingleOrDefault(gr => gr.Oid == oid);
      if (group == null)
      {
        throw new ApplicationException("group '" + groupOid + "' does not exist");
      }

      await this.libraryUiService.SelectMultipleColormatchTemplatesAsync(
        this,
        (_, e) => this.OnColormatchTemplatesSelectedAsync(group, e),
        null, cancellationToken: this.RamphastosCancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Order matters: templates are added first, then the tree is refreshed so counts and UI search
    /// properties match, then the parent rechecks warnings against the updated template. The Oid
    /// sequence is lazy and is enumerated once, by the loop in the adding overload.
    /// </summary>
    private async Task OnColormatchTemplatesSelectedAsync(SequentialGroup group, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
      var selectedColormatchTemplateOids = elementSelectedEventArgsGeneric.Elements.Select(el => el.Oid);
      await this.AddColormatchTemplateToGroupAsync(@group, selectedColormatchTemplateOids).ConfigureAwait(false);
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
      await this.productTemplateEditorBaseViewModel.CheckForWarningsAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Tries to add a ColormatchTemplate to a specific group
    /// </summary>
    private async Task AddColormatchTemplateToGroupAsync(SequentialGroup sequentialGroup, Guid templateOid)
    {
      this.log.DebugFormat("Trying to add ColormatchTemplate ({0}) to SequentialGroup '{1}' ({2}).", templateOid, sequentialGroup.Name, sequentialGroup.Oid);
      await this.productTemplateBizService.AddColormatchTemplateAsync(this.ProductTemplate, templateOid, sequentialGroup, this.RamphastosCancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The duplicate check uses ItemOid and looks only at this group, not at other groups. When it
    /// rejects a template it shows an info toast titled with the group name.
    /// </summary>
    private bool CheckCanAddColormatchTemplate(SequentialGroup sequentialGroup, Guid templateGuid)
    {
      if (sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems
        .FirstOrDefault(t => t.ItemOid == templateGuid) != null)
      {
        this.CreateToastr(LiteralsResx.TheTemplateHasAlreadyBeenAddedToThisGroup, sequentialGroup.Name, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastInfo);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Accepts "fromIndex;toIndex" as parameter
    /// </summary>
    private async Task MoveSequentialGroupAsync(string indices)
    {
      var splitResult = indices.Split(';');
      var fromIndex = Convert.ToInt32(splitResult[0]);
      var toIndex = Convert.ToInt32(splitResult[1]);
      this.productTemplateService.MoveSequentialGroup(this.ProductTemplate, fromIndex, toIndex);
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Example: with groups [A, B, C], moving C up finds curIdx 2 and asks the service to move
    /// index 2 to 1, while moving A up stops at curIdx 0 with only a debug log.
    /// </summary>
    private async Task MoveUpSequentialGroupAsync(Guid sequentialGroupOid)
    {
      var sequentialGroup = this.SequentialGroups?.SingleOrDefault(i => i.Oid == sequentialGroupOid);
      if (sequentialGroup == null)
      {
        log.DebugFormat($"No sequential group found for '{{0}}'", sequentialGroupOid);
        return;
      }

      var curIdx = this.SequentialGroups.IndexOf(sequentialGroup);
      if (curIdx <= 0)
      {
        log.DebugFormat($"Index of sequential group '{{0}}' is already 0, cannot move up.", sequentialGroupOid);
        return;
      }

      var toIdx = curIdx - 1;

      this.productTemplateService.MoveSequentialGroup(this.ProductTemplate, curIdx, toIdx);
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// With three groups the last index is 2, so moving C down stops there, while moving A down
    /// asks the service to move index 0 to 1.
    /// </summary>
    private async Task MoveDownSequentialGroupAsync(Guid sequentialGroupOid)
    {
      var sequentialGroup = this.SequentialGroups?.SingleOrDefault(i => i.Oid == sequentialGroupOid);
      if (sequentialGroup == null)
      {
        log.DebugFormat($"No sequential group found for '{{0}}'", sequentialGroupOid);
        return;
      }

      var curIdx = this.SequentialGroups.IndexOf(sequentialGroup);
      if (curIdx >= this.SequentialGroups.Count - 1)
      {
        log.DebugFormat($"Index of sequential group '{{0}}' is already max, cannot move down.", sequentialGroupOid);
        return;
      }

      var toIdx = curIdx + 1;
      this.productTemplateService.MoveSequentialGroup(this.ProductTemplate, curIdx, toIdx);
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Guid.Parse throws FormatException for any malformed Oid. The service reports the source and
    /// destination groups through out parameters, which are used here only for the debug log.
    /// </summary>
    private async Task MoveParallelTemplateAsync(string collectionItemOid, string destCollectionOid,
        string sourceCollectionOid)
    {
      var citemOid = Guid.Parse(collectionItemOid);
      var sourceOid = Guid.Parse(sourceCollectionOid);
      var destOid = Guid.Parse(destCollectionOid);
      productTemplateService.MoveParallelTemplate(this.ProductTemplate, citemOid, sourceOid, destOid, out var groupsfrom, out var groupTo);
      log.DebugFormat("From group '{0}' to group '{1}'.", groupsfrom, groupTo);
      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Load list of IngredientCombiLists and sets them as ui member
    /// </summary>
    internal async Task LoadIngredientCombiListsAsync()
    {
      var loadedIngredientCombiLists = new List<IngredientCombiList>();
      foreach (var colorantSet in this.productTemplateEditorBaseViewModel.UsedColorantSets)
      {
        var ingredientCombiLists = await this.ingredientCombiListRepository.LoadIngredientCombiExcludeListsOfColorantSetAsync(colorantSet.Oid, this.RamphastosCancellationToken).ConfigureAwait(false);
        loadedIngredientCombiLists.AddRange(ingredientCombiLists);
      }

      // Add newly available
      for (var idx = loadedIngredientCombiLists.Count - 1; idx >= 0; --idx)
      {
        var newlyAvailable = loadedIngredientCombiLists[idx];
        if (this.IngredientCombiLists
          .FirstOrDefault(icl => icl.Oid == newlyAvailable.Oid) != null)
        {
          continue;
        }

        this.log.DebugFormat($"Adding IngredientCombiList '{{0}}' for selection.", newlyAvailable.Oid);
        this.IngredientCombiLists.Add(newlyAvailable);
      }

      // remove not in list
      for (var idx = this.IngredientCombiLists.Count - 1; idx >= 0; --idx)
      {
        var currentlyIn = this.IngredientCombiLists[idx];
        if (currentlyIn.Oid == Guid.Empty)
        {
          continue;
        }
        if (loadedIngredientCombiLists.FirstOrDefault(icl => icl.Oid == currentlyIn.Oid) == null)
        {
          this.IngredientCombiLists.RemoveAt(idx);
        }
      }

      // On the first load the collection starts empty, so the placeholder ends up after the loaded
      // lists.
      this.AddEmptyIngredientCombiListIfNotAddedYet();


      await this.RefreshSequentialGroupsAsync().ConfigureAwait(false);
      this.OnPropertyChanged(nameof(this.IngredientCombiLists));
    }

    /// <summary>
    /// Checks for an existing Guid.Empty entry so that repeated loads keep a single placeholder.
    /// </summary>
    private void AddEmptyIngredientCombiListIfNotAddedYet()
    {
      if (this.IngredientCombiLists.Count(icl => icl.Oid == Guid.Empty) > 0)
      {
        return;
      }

      var empty = this.CreateEmptyIngredientCombiList();
      this.IngredientCombiLists.Add(empty);
    }

    /// <summary>
    /// A list made by the factory and marked by the Name "---" and the Oid Guid.Empty. That Oid is
    /// what the reload loops use to recognise and keep it.
    /// </summary>
    private IngredientCombiList CreateEmptyIngredientCombiList()
    {
      var empty = this.ingredientCombiListFactory.CreateIngredientCombiList();
      empty.Name = "---";
      empty.Oid = Guid.Empty;
      return empty;
    }

    /// <summary>
    /// Appends the chosen folder's Oid and name to the group and notifies SequentialGroups.
    /// Task.Delay(0) returns an already completed task, so the method finishes synchronously.
    /// </summary>
    private async Task OnFolderSelectedToAddNewAsync(object _, FolderSelectedEventArgs folderSelectedEventArgs, SequentialGroup group)
    {
      // Add new to group
      group.AddFolderItem(folderSelectedEventArgs.Folder.Oid, folderSelectedEventArgs.Folder.Name);
      this.OnPropertyChanged(nameof(this.SequentialGroups));
      await Task.Delay(0).ConfigureAwait(false);
    }

    /// <summary>
    /// The position is taken before removal so the new folder lands where the old one was. Example:
    /// for [F0, F1, F2], replacing F1 records index 1, removes F1 and inserts the pick at 1, giving
    /// [F0, new, F2]. A folder that is not in the collection throws NullReferenceException before
    /// anything changes.
    /// </summary>
    private async Task OnFolderSelectedToReplaceAsync(object _, FolderSelectedEventArgs folderSelectedEventArgs, SequentialGroup group, Guid folderOid)
    {
      var folderPosition = group.FolderCollection
        .ColibriCollectionItems.FindIndex(i => i.ItemOid == folderOid);

      // replace - remove old
      var toBeRemoved =
        group.FolderCollection.ColibriCollectionItems.SingleOrDefault(i => i.ItemOid == folderOid) ??
        throw new NullReferenceException(
          $"The folder that should be replaced is not in the folder collection of this group {group.Oid}.");
      group.FolderCollection.ColibriCollectionItems.Remove(toBeRemoved);

      // Replace - add new on same position
      group.AddFolderItem(folderPosition, folderSelectedEventArgs.Folder.Oid, folderSelectedEventArgs.Folder.Name);
      this.OnPropertyChanged(nameof(this.SequentialGroups));
      await Task.Delay(0).ConfigureAwait(false);
    }

    /// <summary>
    /// Rebuilds SearchPropertiesForUi from scratch for every group. It uses only custom property
    /// types that apply to ColibriSearchSubFolder and skips those without a PropertyTypeId. Each
    /// entry takes its stored value and check state from the group's SearchProperties, or empty
    /// text and unchecked if nothing is stored. Does nothing without a template.
    /// </summary>
    private async Task UpdateSearchCustomPropertiesModelAsync()
    {
      if (this.ProductTemplate == null)
      {
        return;
      }

      var propertyTypes = await this.propertyTypeService.GetAllCustomPropertiesAsync(this.RamphastosCancellationToken).ConfigureAwait(false);
      var sequentialGroups = this.ProductTemplate.SequentialGroups;

      foreach (var group in sequentialGroups)
      {
        group.SearchPropertiesForUi = new();
        foreach (var propertyType in propertyTypes.Where(i => i.Entities.Contains(CustomPropertyEntityTypeEnum.ColibriSearchSubFolder)))
        {
          SearchProperty searchProperty;
          if (propertyType.PropertyTypeId != null)
          {
            searchProperty = group.SearchProperties.FirstOrDefault(i => i.PropertyTypeId == propertyType.PropertyTypeId);
            var value = searchProperty?.PropertyValue ?? "";
            var displayValue = searchProperty?.PropertyValue ?? "";
            // For enumeration kinds, value becomes the display label of the matching enumeration,
            // falling back to the raw stored value, while displayValue keeps the raw stored text.
            // SingleOrDefault throws if two enumerations share that value.
            if (propertyType.IsNormalEnumKind())
            {
              value = propertyType.PropertyEnumerations?.SingleOrDefault(p => p.PropertyValue == searchProperty?.PropertyValue)?.DisplayLabel() ?? searchProperty?.PropertyValue;
            }

            group.SearchPropertiesForUi.Add(new SequentialGroup.ProductTemplateSearchProperty(propertyType.PropertyTypeId, propertyType.DisplayLabel(),
              value, displayValue, searchProperty?.IsChecked ?? false));
          }
        }
      }
    }
    #endregion Private Methods
  }
}
