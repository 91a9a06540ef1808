/*
 * Edits the general properties of a product template recipe, mostly by writing each setting
 * straight through to the template it holds. InitAsync must run first: it stores the template,
 * loads the accessible user groups sorted by name with a "---" placeholder on top, and copies the
 * group Oids, Id and modification date into properties whose setters write back into the template.
 * The destination folder path and save path schema have no backing fields, so every change to them
 * is announced through the Notify helpers, which also refresh the combined save path. A folder
 * dialog command, guarded by a one-slot semaphore that drives Loading, lets the user pick a Result
 * folder, and the business service then sets that folder on the template.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Events;
using Selratia.Domain.Constants;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    /// <summary>
    /// Viewmodel for the properties tab, containing general information about the recipe.
    /// </summary>
    public class PropertiesViewModel : ColibriViewModel
    {
        #region Dependency injection
                
        /// <summary>
        /// Injected services: the log takes debug traces and errors, the repository and factory
        /// build the user group list, the path builder supplies schema tags, the library service
        /// opens the folder dialog and the biz service stores the chosen folder.
        /// </summary>
        private readonly IColibriLogger log;
        private readonly IColibriUserGroupFactory selratiaUserGroupFactory;
        private readonly IColibriUserGroupRepository selratiaUserGroupRepository;
        private readonly IRecipePathBuilderPoco recipePathBuilderPoco;
        private readonly IProductTemplateBizService productTemplateBizService;
        private readonly ILibraryUiService libraryUiService;

        public PropertiesViewModel(IColibriLogger log,
                                   IColibriUserGroupFactory selratiaUserGroupFactory,
                                   IColibriUserGroupRepository selratiaUserGroupRepository,
                                   IRecipePathBuilderPoco recipePathBuilderPoco,
                                   IProductTemplateBizService productTemplateBizService,
                                   ILibraryUiService libraryUiService)
        {
            this.log = log;
            this.selratiaUserGroupFactory = selratiaUserGroupFactory;
            this.selratiaUserGroupRepository = selratiaUserGroupRepository;
            this.recipePathBuilderPoco = recipePathBuilderPoco;
            this.productTemplateBizService = productTemplateBizService;
            this.libraryUiService = libraryUiService;

            WatchPropertyChanges = true;
        }

        #endregion

        #region Loading
        /// <summary>
        /// One slot means at most one folder selection runs at a time; a second run of the command
        /// waits until the first releases the slot.
        /// </summary>
        private const int SemaphoreCount = 1;
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(SemaphoreCount, SemaphoreCount);

        public bool Loading
        {
            // Loading is derived from the semaphore, not stored, so it raises no change by itself;
            // the command raises OnPropertyChanged for it after taking and after releasing the
            // slot.
            get { return semaphoreSlim.CurrentCount < 1; }
        }
        #endregion

        #region Initialization
        public async Task InitAsync(ProductTemplate newProductTemplate)
        {
            // The template is assigned first because the Id, Oid and date setters below write back
            // into it.
            ProductTemplate = newProductTemplate;

            // A new collection replaces any earlier one; after the sorted AddRange, AddEmptyGroup
            // inserts the placeholder at index 0, so it stays first whatever the group names are.
            SelratiaUserGroups = new ImprovedObservableCollection<ColibriUserGroup>();
            var selratiaUserGroups =
                await selratiaUserGroupRepository.LoadAllAccessibleSelratiaUserGroupsAsync().ConfigureAwait(false);
            SelratiaUserGroups.AddRange(selratiaUserGroups.OrderBy(i => i.Name).ToList());
            AddEmptyGroup();

            // A null Oid in the template maps to Guid.Empty, which matches the "---" placeholder;
            // the setter then writes Guid.Empty back, so the template data holds a non-null
            // Guid.Empty instead of null.
            ConcFactorGroupOid = ProductTemplate.ProductTemplateData.ConcFactorGroupOid ?? Guid.Empty;
            IngredientPriceGroupOid = ProductTemplate.ProductTemplateData.IngredientPriceGroupOid ?? Guid.Empty;
            Id = ProductTemplate.Id;
            // A template without a modification date gets the current UTC time, and the setter
            // stores that time in the template.
            ModificationDate = ProductTemplate.ModificationDate ?? DateTime.UtcNow;

            // DestinationFolderPath reads straight from the template, so it and
            // CompleteRecipeSavePath must be announced by hand once the new template is in place.
            NotifyDestinationFolderPathChange();
        }
        #endregion

        #region Private model
        private ProductTemplate ProductTemplate { get; set; }
        #endregion

        #region Data properties

        /// <summary>
        /// Empty string when no template is set.
        /// </summary>
        public string SelratiaUser => ProductTemplate?.ColibriUser ?? "";

        private string id;
        public string Id
        {
            get { return id; }
            set
            {
                SetValue(ref id, value);
                // Write-through: the template's Id follows every value set here.
                ProductTemplate.Id = id;
            }
        }

        public DateTime? CreationDate => ProductTemplate?.CreationDate;

        private DateTime modificationDate;
        public DateTime ModificationDate
        {
            get { return modificationDate; }
            // Only InitAsync sets this; each value is mirrored into the template.
            private set
            {
                SetValue(ref modificationDate, value);
                ProductTemplate.ModificationDate = modificationDate;
            }
        }

        /// <summary>
        /// The complete path where the recipe will be saved when pressing the apply button.
        /// </summary>
        public string CompleteRecipeSavePath => $"{DestinationFolderPath}/{RecipeSavePathSchema}";

        /// <summary>
        /// No backing field: reads and writes go to the template data, with an empty string when
        /// template or data is missing. Example: folder "Results/Paints" and schema "X" give a
        /// complete path of "Results/Paints/X"; with both empty it is "/".
        /// </summary>
        public string DestinationFolderPath
        {
            get => ProductTemplate?.ProductTemplateData?.DestinationFolderPath ?? "";
            set
            {
                // The setter raises its own change and that of CompleteRecipeSavePath, since there
                // is no field that SetValue could compare.
                ProductTemplate.ProductTemplateData.DestinationFolderPath = value;
                NotifyDestinationFolderPathChange();
            }
        }

        /// <summary>
        /// Same pattern as DestinationFolderPath; a change also refreshes the complete path.
        /// </summary>
        public string RecipeSavePathSchema
        {
            get => ProductTemplate?.ProductTemplateData?.RecipeSavePathSchema ?? "";
            set
            {
                ProductTemplate.ProductTemplateData.RecipeSavePathSchema = value;
                NotifyRecipeSavePathSchemaChange();
            }
        }

        private Guid concFactorGroupOid;
        /// <summary>
        /// Bound to a group Oid; each set is copied into the template data, and picking "---"
        /// stores Guid.Empty.
        /// </summary>
        public Guid ConcFactorGroupOid
        {
            get { return concFactorGroupOid; }
            set
            {
                SetValue(ref concFactorGroupOid, value);
                ProductTemplate.ProductTemplateData.ConcFactorGroupOid = concFactorGroupOid;
            }
        }

        private Guid ingredientPriceGroupOid;
        public Guid IngredientPriceGroupOid
        {
            get { return ingredientPriceGroupOid; }
            set
            {
                SetValue(ref ingredientPriceGroupOid, value);
                ProductTemplate.ProductTemplateData.IngredientPriceGroupOid = ingredientPriceGroupOid;
            }
        }

        private ImprovedObservableCollection<ColibriUserGroup> selratiaUserGroups;
        public ImprovedObservableCollection<ColibriUserGroup> SelratiaUserGroups
        {
            get => selratiaUserGroups;
            // Private setter: only InitAsync replaces the list.
            private set => SetValue(ref selratiaUserGroups, value);
        }



        /// <summary>
        /// Suggestion list for the schema string. Depends on the current language.
        /// </summary>
        public List<string> SchemaExamples =>
            new List<string> {
                recipePathBuilderPoco.GetStandardTag(),
                recipePathBuilderPoco.GetStandardFolderTag(),
                recipePathBuilderPoco.GetTemplateTag(),
                recipePathBuilderPoco.GetTemplateFolderTag(),
                recipePathBuilderPoco.GetColorantSetTag(),
                recipePathBuilderPoco.GetBinderTag(),
                recipePathBuilderPoco.GetDateTag()
            };
        #endregion

        #region Commands

        private RamphastosVoidCommand chooseRecipeSaveDestinationFolderWithDialogCommand;
        /// <summary>
        /// Created on first access and cached in its field by the ??= assignment.
        /// </summary>
        public RamphastosVoidCommand ChooseRecipeSaveDestinationFolderWithDialogCommand => chooseRecipeSaveDestinationFolderWithDialogCommand ??= CreateCommand(ref chooseRecipeSaveDestinationFolderWithDialogCommand, async () =>
        {
            // Stays false if the wait is cancelled before the slot is taken, so finally never
            // releases a slot it does not hold.
            var waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // Loading now reads true while the dialog is open.
                OnPropertyChanged(nameof(Loading));

                // The dialog offers only Result folders; OnRecipeSaveFolderSelectedAsync is the
                // callback run for the picked folder.
                await libraryUiService.SelectFolderFromModalLibraryAsync(this,
                    OnRecipeSaveFolderSelectedAsync,
                    new[] { FolderType.Result },
                    null,
                    cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException canceled)
            {
                // Cancellation is only logged at debug level; any other exception is shown to the
                // user and logged.
                log.Debug(canceled);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(log,
                    ex,
                    ColibriModule.ColibriModuleEnum.UiJobManager,
                    nameof(ChooseRecipeSaveDestinationFolderWithDialogCommand));
            }
            finally
            {
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                // Raised whether or not the slot was taken, so the view rechecks Loading after
                // every run.
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(ChooseRecipeSaveDestinationFolderWithDialogCommand));


        private async Task OnRecipeSaveFolderSelectedAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
        {
            // A folder of another type throws instead of being stored as the save destination.
            if (folderSelectedEventArgs.Folder.FolderType != FolderType.Result)
            {
                throw new Exception("Folder has to be of type 'Result'");
            }

            await ChooseRecipeSaveDestinationFolderSilentlyAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);
        }

        private async Task ChooseRecipeSaveDestinationFolderSilentlyAsync(Guid folderOid)
        {
            log.Debug("Selected folder for recipe save destination path: " + folderOid);

            // The business service updates the template's destination folder from the Oid;
            // DestinationFolderPath reads it back from the template, hence the notification after.
            await productTemplateBizService.SetRecipeSaveDestinationFolderAsync(ProductTemplate,
                folderOid,
                RamphastosCancellationToken).ConfigureAwait(false);

            NotifyDestinationFolderPathChange();
        }
        #endregion

        #region Actions
        private void AddEmptyGroup()
        {
            // Placeholder meaning no group: its Guid.Empty Oid matches the value InitAsync maps
            // from a null Oid.
            var emptyGroup = selratiaUserGroupFactory.CreateColibriUserGroup();
            emptyGroup.Oid = Guid.Empty;
            emptyGroup.Name = "---";
            SelratiaUserGroups.Insert(0, emptyGroup);
        }

        /// <summary>
        /// The Notify helpers chain so that a change to either part of the path also refreshes
        /// CompleteRecipeSavePath.
        /// </summary>
        private void NotifyDestinationFolderPathChange()
        {
            OnPropertyChanged(nameof(DestinationFolderPath));
            NotifyCompleteRecipeSavePathChange();
        }

        private void NotifyRecipeSavePathSchemaChange()
        {
            OnPropertyChanged(nameof(RecipeSavePathSchema));
            NotifyCompleteRecipeSavePathChange();
        }

        private void NotifyCompleteRecipeSavePathChange() =>
            OnPropertyChanged(nameof(CompleteRecipeSavePath));
        #endregion
    }
}
