/*
 * Base view model for editing recipe ingredients; it holds a colorant set, a target recipe and a
 * physical recipe and builds the list of available ingredients from them. Derived classes call
 * Initialize first, because LoadAvailableIngredientsAsync reads ColorantSetForRecipe and
 * JobMeasurementRecipePhysical.FormulationParameters. Loading looks up the current user's cost
 * group and tint strength group and loads the user-group prices for each.
 * JobRecipeIngredientFactory then combines those prices with the colorant set into AllIngredients.
 * Failures are logged and shown to the user rather than thrown. Loading and Calculating report
 * whether the matching one-slot semaphore is held.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.CorrectRecipe.App;

namespace Selratia.Ui.Widgets.CorrectRecipe.ViewModels
{
    public abstract class AbstractJobMeasurementRecipeIngredientViewModel : ColibriViewModel, IDisposable
    {
        #region fields

        protected readonly IColibriLoggerSingleton Logger;
        protected readonly IJobFormulationService JobFormulationService;
        protected readonly IJobRecipeIngredientFactory JobRecipeIngredientFactory;
        protected readonly IJobMeasurementRecipeFactory JobMeasurementRecipeFactory;
        private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Each semaphore has a single slot, so at most one holder at a time, and the busy flags
        /// compare against these counts.
        /// </summary>
        private const int CalculationSemaphoreCount = 1;
        private const int LoadingSemaphoreCount = 1;
        private readonly SemaphoreSlim calculationSemaphoreSlim = new (CalculationSemaphoreCount, CalculationSemaphoreCount);
        private readonly SemaphoreSlim loadingSemaphoreSlim = new (LoadingSemaphoreCount, LoadingSemaphoreCount);
        /// <summary>
        /// Starts as an empty list, so readers see no ingredients rather than null before the first
        /// successful load.
        /// </summary>
        protected IReadOnlyCollection<JobRecipeIngredient> AllIngredients = new List<JobRecipeIngredient>();
        private JobMeasurementRecipe jobMeasurementRecipePhysical;
        private ColorantSet colorantSetForRecipe;
        private JobMeasurementRecipe targetRecipe;
        
        #endregion

        #region ctor

        protected AbstractJobMeasurementRecipeIngredientViewModel(IWhiteLabelService whiteLabelService, IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository, IColibriLoggerSingleton logger, IJobRecipeIngredientFactory jobRecipeIngredientFactory, IJobMeasurementRecipeFactory jobMeasurementRecipeFactory, IJobFormulationService jobFormulationService, IObjectFactory objectFactory)
        {
            WatchPropertyChanges = false;
            this.whiteLabelService = whiteLabelService;
            this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
            Logger = logger;
            JobRecipeIngredientFactory = jobRecipeIngredientFactory;
            JobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
            JobFormulationService = jobFormulationService;
            this.objectFactory = objectFactory;
        }
        
        [DoNotSerializeToUi]
        protected JobMeasurementRecipe JobMeasurementRecipePhysical
        {
            get => jobMeasurementRecipePhysical;
            private set => jobMeasurementRecipePhysical = value;
        }

        [DoNotSerializeToUi]
        protected ColorantSet ColorantSetForRecipe
        {
            get => colorantSetForRecipe;
            private set => colorantSetForRecipe = value;
        }
        
        [DoNotSerializeToUi]
        protected JobMeasurementRecipe TargetRecipe
        {
            get => targetRecipe;
            // Unlike the other two setters, which assign the field directly, this one goes through
            // SetValue.
            private set => SetValue(ref targetRecipe, value);
        }

        /// <summary>
        /// With one slot, CurrentCount is 0 while a holder is inside, which makes this true; at 1
        /// it is false. Calculating works the same way on its own semaphore.
        /// </summary>
        public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;
        public bool Calculating => calculationSemaphoreSlim.CurrentCount < CalculationSemaphoreCount;

        #endregion

        #region protected interface

        protected void Initialize(ColorantSet newColorantSetForRecipe, JobMeasurementRecipe newTargetRecipe, JobMeasurementRecipe newRecipePhysical)
        {
            Check.ArgumentNullCheck(newColorantSetForRecipe, nameof(newColorantSetForRecipe), nameof(Initialize));
            // Only the colorant set and the target recipe are passed to the null check; the
            // physical recipe is stored as given.
            Check.ArgumentNullCheck(newTargetRecipe, nameof(newTargetRecipe), nameof(Initialize));
            ColorantSetForRecipe = newColorantSetForRecipe;
            TargetRecipe = newTargetRecipe;
            JobMeasurementRecipePhysical = newRecipePhysical;
        }

        /// <summary>
        /// Empty by default so derived view models can override it with their own cleanup.
        /// </summary>
        public virtual void Dispose()
        {
        }

        protected async Task LoadAvailableIngredientsAsync(CancellationToken ct = default)
        {
            try
            {
                // With no colorant set, a warning toast is shown and the physical recipe's
                // ColorantSetOid is logged. The null-conditional means a missing physical recipe
                // logs an empty value. The method then returns and leaves AllIngredients as it
                // was.
                if (ColorantSetForRecipe == null)
                {
                    CreateWarningToastrInternal(LiteralsResx.ColorantSetNotFound);
                    Logger.ErrorFormat("Could not load ColorantSet {0}", JobMeasurementRecipePhysical?.ColorantSetOid);
                    return;
                }

                // A user state is created on every load, so the group settings are read fresh each
                // time.
                var userState = objectFactory.Create<IUserState>();
                GroupSettings groupSettings = userState.GroupSettings;
                var costGroup = groupSettings.CostGroupOid;
                var strengthUserGroup = groupSettings.TintStrengthGroupOid;

                // The same repository method is called twice, once per group. The costs and
                // strengths results are passed to the factory in that order. Because of
                // ConfigureAwait(false), the code after these awaits may run off the calling
                // context.
                var costs = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(costGroup, ct).ConfigureAwait(false);
                var strengths = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(strengthUserGroup, ct).ConfigureAwait(false);
                // The collection is replaced as a whole rather than changed in place, so anyone
                // holding the previous reference keeps the old list.
                AllIngredients =
                    new ImprovedObservableCollection<JobRecipeIngredient>(JobRecipeIngredientFactory.Create(
                        JobMeasurementRecipePhysical.FormulationParameters, ColorantSetForRecipe, costs, strengths));
            }
            catch (Exception e)
            {
                // This catch also receives the exception raised when ct is cancelled. Every
                // failure is both written to the log and passed to ShowErrorAndLogDetails under
                // the ColorQuality module.
                Logger.Error("Could not load ingredients.", e);
                ShowErrorAndLogDetails(Logger, e, ColibriModuleEnum.ColorQuality, nameof(LoadAvailableIngredientsAsync));
            }
        }

        private void CreateWarningToastrInternal(string message)
        {
            // The toast is titled with the white-label name of the ColorQuality module and shown
            // as a plain-text warning.
            CreateToastr(message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Text);
        }
        
        #endregion
    }
}
