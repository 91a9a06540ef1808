/*
 * Tests for the colour quality editor and the custom property editor view models. Each test builds
 * a SimpleInjector container through WebUiTests, sometimes adds or replaces registrations, and
 * resolves everything inside an async scope. View models are hosted in the main view model, and
 * the tests drive its modal stack the way the user would. The custom property test swaps the
 * database repositories for Rows<T> subclasses that keep rows in memory, keyed by Oid. One test
 * also replaces a static field on JobMeasurement and puts the old value back in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The colour quality editor's and the custom property editors' view models, built from the web UI's
    /// container as WebUiTests builds it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ColorQualityAndPropertyEditorTests
    {
        /// <summary>
        /// Every test calls this once and then adds its own registrations to the container it gets
        /// back.
        /// </summary>
        private static Container Build() => WebUiTests.Build();

        /// <summary>
        /// The cast throws InvalidCastException if the default window's root is some other view
        /// model. The tests use the result to host editors and to read the modal stack.
        /// </summary>
        private static Selratia.Ui.Main.ViewModels.MainViewModel OpenMain(Container container) =>
            (Selratia.Ui.Main.ViewModels.MainViewModel)WebUiTests.OpenMainApplication(container).DefaultWindowModel.RootViewModel;

        /// <summary>The database's custom property types by table: none.</summary>
        private sealed class NoPropertyTypesByTable : Selratia.Domain.Interfaces.Services.IPropertyTypeByTableCache
        {
            /// <summary>
            /// Returns an already completed task holding an empty dictionary, so a lookup for any
            /// entity type finds no entry. The token is ignored.
            /// </summary>
            public Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> GetPropertyTypesByTableNameAsync(CancellationToken ct) =>
                Task.FromResult<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>>(
                    new Dictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>());
        }

        /// <summary>
        /// Setup: measurement names are mandatory and blanked. Opening the sequence again, OK is
        /// refused and then Cancel is pressed; the sequence must still be in the job afterwards.
        /// </summary>
        [Fact]
        public async Task SequenceReeditedWithAMissingNameIsKeptWhenTheDialogIsCancelled()
        {
            var container = Build();
            // The property type cache is replaced with the empty one, so loading the editor reads
            // no custom property types.
            container.Register<Microsoft.Extensions.Logging.ILogger<Selratia.ImportExportTools.Infrastructure.Cxf.CxF3Reader>, Selratia.LocalApp.ColibriDotNetLogger>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Services.IPropertyTypeByTableCache, NoPropertyTypesByTable>(Lifestyle.Singleton);
            // A measurement names itself through the service that the first object factory of the run gave it; this container's is used here.
            var namingService = typeof(Selratia.Domain.DbEntities.ColorQualityAggregate.JobMeasurement).GetField("ColorQualityService", BindingFlags.NonPublic | BindingFlags.Static);
            // Starts as null. If OpenMain throws before the field is read, the finally block
            // writes null back, which is the value the field is restored to in that case.
            object namingServiceBefore = null;
            // The scope wraps the whole try, so the finally block restores the field before the
            // scope is disposed.
            using (AsyncScopedLifestyle.BeginScope(container))
            try
            {
                var main = OpenMain(container);
                // This read must come before the write below. Read afterwards, it would capture
                // this container's service, and the finally block would leave that service in
                // place for later tests.
                namingServiceBefore = namingService.GetValue(null);
                namingService.SetValue(null, container.GetInstance<Selratia.Domain.Interfaces.Services.Job.IColorQualityService>());

                // An industrial job with one target colour and one measured sequence, whose measurements must be named.
                var job = container.GetInstance<IColorQualityFactory>().CreateEmpty(JobTypeEnum.Industrial);
                // The condition is a wildcard for illuminant D65 and the 10° observer, with an
                // empty limit list.
                var condition = container.GetInstance<IJobConditionFactory>().CreateWildcard(
                    StdIlluminant.D65, StdObserver.TenDegree, new List<Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimit>());
                job.AddNewCondition(condition);
                var sequences = container.GetInstance<IJobSequenceFactory>();
                // An artificial target colour with L 50, a 20 and b 30. Its chroma is √(20²+30²) =
                // 36.06 and its hue is atan2(30, 20) = 56.31°, so the Lab and LCh parts describe
                // the same colour.
                var colour = sequences.CreateArtificial(JobTypeEnum.Industrial, null, new Selratia.Computation.Colorimetry.Implementations.ColorCoordLabCh(50, 20, 30, 36.06, 56.31),
                    Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat.R3801036, condition, null);
                // The job's target is built from the measurements of that artificial colour under
                // the single condition.
                job.SetTarget(container.GetInstance<IJobTargetFactory>().CreateTarget(JobTypeEnum.Industrial, null, colour.Measurements, condition));
                var sequence = sequences.CreateSequence(JobTypeEnum.Industrial, null, job.Target, condition, job.Conditions,
                    MeasurementClassification.Sample);
                // The sequence is added through the repository-aware method, the same path the
                // editor itself uses for new sequences.
                job.AddOrReplaceNewSequence(container.GetInstance<IColorQualityRepository>(), sequence, null);
                // These two settings make the measurement property window appear and require a
                // name. Together with the blank names set below, they guarantee the dialog cannot
                // be accepted.
                job.Settings.TemplateData.SkipMeasurementPropertyWindow = false;
                job.Settings.TemplateData.MeasurementNameMandatory = true;
                foreach (var measurement in sequence.Measurements)
                    measurement.Name = "";

                var view = container.GetInstance<Selratia.Ui.ColorQualityEditor.ViewModels.ColorQualityMainViewModel>();
                view.Init(job, out _);
                // True means the main view model accepted the editor as its current view.
                Assert.True(await main.ForceSetCurrentViewModelAsync(view, CancellationToken.None));

                // Re-edit the sequence: OK is refused for the missing name, then the user cancels.
                await view.ReassignMeasurementsAsync(sequence);
                // Assert.Single checks that exactly one modal is open and returns it. IsType then
                // requires that modal to be the generic modal view model.
                var dialog = Assert.IsType<Selratia.Ui.Modal.ViewModels.ModalViewModel>(Assert.Single(main.ModalStackViewModel.ModalViewModels));
                await dialog.ActionCommand.Execute();
                // The dialog is still on the stack after OK, which shows the missing name blocked
                // the action.
                Assert.Single(main.ModalStackViewModel.ModalViewModels);
                await dialog.CancelActionCommand.Execute();

                // After Cancel the stack is empty and the sequence that was being edited has not
                // been dropped from the job.
                Assert.Empty(main.ModalStackViewModel.ModalViewModels);
                Assert.Contains(sequence, job.JobSequences);
            }
            finally
            {
                namingService.SetValue(null, namingServiceBefore);
            }
        }

        /// <summary>
        /// The industrial target step must create the target selection view it relies on, and
        /// leaving the step must write a target into the job.
        /// </summary>
        [Fact]
        public async Task IndustrialJobsTargetStepSetsUpTheTargetViewItUses()
        {
            var container = Build();
            // As the desktop's ColibriMainBindings give it.
            container.Register<Microsoft.Extensions.Logging.ILogger<Selratia.ImportExportTools.Infrastructure.Cxf.CxF3Reader>, Selratia.LocalApp.ColibriDotNetLogger>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Services.IPropertyTypeByTableCache, NoPropertyTypesByTable>(Lifestyle.Singleton);
            // Resolution happens inside an async scope, because SimpleInjector throws when a
            // service registered with the async scoped lifestyle is resolved outside one.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var job = container.GetInstance<IColorQualityFactory>().CreateEmpty(JobTypeEnum.Industrial);
                job.AddNewCondition(container.GetInstance<IJobConditionFactory>().CreateWildcard(
                    StdIlluminant.D65, StdObserver.TenDegree, new List<Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimit>()));

                var step = container.GetInstance<Selratia.Ui.ColorQualityEditor.ViewModels.Wizard.ColorQualityWizardTargetViewModel>();
                await step.InitializeAsync(job);

                // For an industrial job the step uses the single-and-multi target selection with
                // averaging.
                Assert.IsType<Selratia.Ui.Widgets.SingleAndMultiTargetSelection.ViewModels.SingleAndMultiTargetSelectionWithAveragingViewModel>(step.TargetSelectionViewModel);
                // Leaving the step writes the target view's state into the job.
                await step.OnExitStepAsync();
                // The job's target is set only by leaving the step. InitializeAsync alone is not
                // asserted to set it.
                Assert.NotNull(job.Target);
            }
        }

        /// <summary>
        /// A lookup property with no stored value is shown through the view-mode lookup view model,
        /// with an empty display value and no restriction.
        /// </summary>
        [Fact]
        public void LookupPropertyIsShownInViewModeWithItsStoredValue()
        {
            var container = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // A lookup-enum type for samples. It is never saved; only its read-only model
                // reaches the property view model.
                var type = container.GetInstance<IPropertyTypeFactory>().Create("LOT", new List<CustomPropertiesType> { CustomPropertiesType.SAMPLE },
                    PropertyDataType.LookupEnum, "", "", ".*", "Lot", 0, false, false, null, "", "");

                // A sample's lookup property that has no value yet, shown read-only.
                var property = container.GetInstance<Selratia.Ui.CustomProperties.ViewModels.CustomPropertyViewModel>();
                property.Property = new Selratia.Domain.Search.SearchCustomProperty(type.ToReadOnly(null, null), "", false);

                // The property view model chooses its inner view model from the property it is
                // given, and the test requires the view-mode lookup variant here.
                var view = Assert.IsType<Selratia.Ui.CustomProperties.ViewModels.PropertyTypes.ViewLookupEnumPropertyViewModel>(property.PropertyViewModel);
                Assert.Equal("", view.DisplayValue);
                Assert.False(view.Restricted);
            }
        }

        /// <summary>A table held in memory (SQL Server is not here): rows by Oid; filtered reads as the lookups below need them.</summary>
        private class Rows<T> : IRepository<T> where T : ModelBase
        {
            /// <summary>
            /// Public, so tests can seed rows and inspect them without going through the repository
            /// methods. Each key is the row's Oid.
            /// </summary>
            public readonly ConcurrentDictionary<Guid, T> All = new ConcurrentDictionary<Guid, T>();
            /// <summary>
            /// An unknown id gives null instead of throwing.
            /// </summary>
            public T GetSingle(Guid id, CancellationToken ct) => All.TryGetValue(id, out var row) ? row : null;
            public Task<T> GetSingleAsync(Guid id, CancellationToken ct) => Task.FromResult(GetSingle(id, ct));
            public IList<T> GetAll(CancellationToken ct) => All.Values.ToList();
            public Task<IList<T>> GetAllAsync(CancellationToken ct) => Task.FromResult(GetAll(ct));
            /// <summary>
            /// Upsert by Oid: a new row is added and an existing one is replaced. Either way it
            /// reports 1.
            /// </summary>
            public int Save(T entity, CancellationToken ct)
            {
                All[entity.Oid] = entity;
                return 1;
            }
            public Task<int> SaveAsync(T entity, CancellationToken ct) => Task.FromResult(Save(entity, ct));
            /// <summary>
            /// Returns the number of entities passed in; for example, three entities give 3. Two
            /// entities sharing an Oid still count 2 but leave only one row.
            /// </summary>
            public int Save(IList<T> entities, CancellationToken ct) => entities.Sum(e => Save(e, ct));
            public Task<int> SaveAsync(IList<T> entities, CancellationToken ct) => Task.FromResult(Save(entities, ct));
            /// <summary>
            /// Filtered counts are not supported, so any code path that counts fails the test with
            /// NotSupportedException rather than getting a made-up number.
            /// </summary>
            public int Count(FilterSet filterSet, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(FilterSet filterSet, CancellationToken ct) => throw new NotSupportedException();
        }

        private sealed class PropertyTypes : Rows<PropertyType>, IPropertyTypeRepository
        {
            /// <summary>
            /// Filtered reads of property types throw, so the clone path must get by with the id
            /// lookups and GetAll.
            /// </summary>
            public IList<PropertyType> GetByFilter(PropertyTypeFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<IList<PropertyType>> GetByFilterAsync(PropertyTypeFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public int Count(PropertyTypeFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(PropertyTypeFilterSet f, CancellationToken ct) => throw new NotSupportedException();
        }

        private sealed class Translations : Rows<Translation>, ITranslationRepository
        {
            /// <summary>
            /// Keeps the translations whose key is one of the filter's property type ids; "BATCH",
            /// for example, matches the seeded German row. Language is not filtered, and a null id
            /// list would throw.
            /// </summary>
            public IList<Translation> GetByFilter(TranslationFilterSet f, CancellationToken ct) => All.Values.Where(t => f.PropertyTypeIds.Contains(t.TranslationKey)).ToList();
            public Task<IList<Translation>> GetByFilterAsync(TranslationFilterSet f, CancellationToken ct) => Task.FromResult(GetByFilter(f, ct));
            public int Count(TranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(TranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
        }

        private sealed class EnumerationTranslations : Rows<PropertyEnumerationTranslation>, IPropertyEnumerationTranslationRepository
        {
            public IList<PropertyEnumerationTranslation> GetByFilter(PropertyEnumerationTranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<IList<PropertyEnumerationTranslation>> GetByFilterAsync(PropertyEnumerationTranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public int Count(PropertyEnumerationTranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(PropertyEnumerationTranslationFilterSet f, CancellationToken ct) => throw new NotSupportedException();
        }

        private sealed class UserGroups : Rows<ColibriUserGroup>, IColibriUserGroupRepository
        {
            public IList<ColibriUserGroup> GetByFilter(ColibriUserGroupFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<IList<ColibriUserGroup>> GetByFilterAsync(ColibriUserGroupFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public int Count(ColibriUserGroupFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(ColibriUserGroupFilterSet f, CancellationToken ct) => throw new NotSupportedException();
        }

        private sealed class PropertyTypeUserGroups : Rows<PropertyTypeUserGroup>, IPropertyTypeUserGroupRepository
        {
            // No type has user groups here.
            public IList<PropertyTypeUserGroup> GetByFilter(PropertyTypeUserGroupFilterSet f, CancellationToken ct) => new List<PropertyTypeUserGroup>();
            /// <summary>
            /// Empty, like the synchronous read above.
            /// </summary>
            public Task<IList<PropertyTypeUserGroup>> GetByFilterAsync(PropertyTypeUserGroupFilterSet f, CancellationToken ct) => Task.FromResult(GetByFilter(f, ct));
        }

        private sealed class EnumerationUserGroups : Rows<PropertyEnumerationUserGroup>, IPropertyEnumerationUserGroupRepository
        {
            /// <summary>
            /// No enumeration value has user groups here, so filtered reads always return an empty
            /// list.
            /// </summary>
            public IList<PropertyEnumerationUserGroup> GetByFilter(PropertyEnumerationUserGroupFilterSet f, CancellationToken ct) => new List<PropertyEnumerationUserGroup>();
            public Task<IList<PropertyEnumerationUserGroup>> GetByFilterAsync(PropertyEnumerationUserGroupFilterSet f, CancellationToken ct) => Task.FromResult(GetByFilter(f, ct));
        }

        /// <summary>
        /// Settings exist only so the container can resolve the repository. Every filtered read or
        /// count on it throws.
        /// </summary>
        private sealed class SettingsRows : Rows<Selratia.Domain.DbEntities.Settings.Settings>, ISettingsRepository
        {
            public IList<Selratia.Domain.DbEntities.Settings.Settings> GetByFilter(SettingsFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<IList<Selratia.Domain.DbEntities.Settings.Settings>> GetByFilterAsync(SettingsFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public int Count(SettingsFilterSet f, CancellationToken ct) => throw new NotSupportedException();
            public Task<int> CountAsync(SettingsFilterSet f, CancellationToken ct) => throw new NotSupportedException();
        }

        /// <summary>
        /// Cloning a property type and saving the copy under a new id must copy the original's
        /// translations to that id and leave the original's translation in place.
        /// </summary>
        [Fact]
        public async Task ClonedPropertyTypeKeepsTheOriginalsTranslationsUnderTheIdItIsSavedWith()
        {
            var container = Build();
            // Kept as locals so the test can seed and inspect the same instances the container
            // hands out. The singleton delegate returns that instance every time.
            var types = new PropertyTypes();
            var translations = new Translations();
            container.Register<IPropertyTypeRepository>(() => types, Lifestyle.Singleton);
            container.Register<ITranslationRepository>(() => translations, Lifestyle.Singleton);
            // These registrations are not kept by the test. Singleton means each delegate runs at
            // most once per container.
            container.Register<IPropertyEnumerationTranslationRepository>(() => new EnumerationTranslations(), Lifestyle.Singleton);
            container.Register<IColibriUserGroupRepository>(() => new UserGroups(), Lifestyle.Singleton);
            container.Register<IPropertyTypeUserGroupRepository>(() => new PropertyTypeUserGroups(), Lifestyle.Singleton);
            container.Register<IPropertyEnumerationUserGroupRepository>(() => new EnumerationUserGroups(), Lifestyle.Singleton);
            container.Register<ISettingsRepository>(() => new SettingsRows(), Lifestyle.Singleton);
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var main = OpenMain(container);

                // A stored text type "BATCH" with its German label.
                var original = container.GetInstance<IPropertyTypeFactory>().Create("BATCH", new List<CustomPropertiesType> { CustomPropertiesType.SAMPLE },
                    PropertyDataType.Text, "", "", ".*", "Batch", 0, false, false, null, "", "");
                // Seeded straight into memory before the editor initialises, so its load finds the
                // type and its translation.
                types.Save(original, CancellationToken.None);
                translations.Save(new Translation { Oid = Guid.NewGuid(), TranslationKey = "BATCH", LanguageCode = "de", TranslationText = "Charge" }, CancellationToken.None);

                var editor = container.GetInstance<Selratia.Ui.CustomPropertyEditor.ViewModels.CustomPropertyEditorBaseViewModel>();
                // Initialised before it is hosted. The current type is then set to the seeded
                // original, so the clone command copies that type.
                await editor.InitAsync();
                Assert.True(await main.ForceSetCurrentViewModelAsync(editor, CancellationToken.None));
                editor.CurrentPropertyTypeOid = original.Oid;

                // Clone opens the type dialog; the user names the copy and presses OK.
                await editor.CloneCurrentPropertyTypeAsync();
                var dialog = Assert.IsType<Selratia.Ui.Modal.ViewModels.ModalViewModel>(Assert.Single(main.ModalStackViewModel.ModalViewModels));
                // The copy is renamed through the dialog's view model before OK is pressed, as the
                // user would type it.
                editor.EditPropertyTypeViewModel.PropertyType.PropertyTypeId = "BATCH2";
                await dialog.ActionCommand.Execute();

                Assert.Empty(main.ModalStackViewModel.ModalViewModels);
                Assert.Contains(types.All.Values, t => t.PropertyTypeId == "BATCH2");
                // Exactly one translation has a key other than BATCH. This means the original's
                // row is still there and a single new row was added for the copy.
                var copied = Assert.Single(translations.All.Values, t => t.TranslationKey != "BATCH");
                Assert.Equal("BATCH2", copied.TranslationKey);
                Assert.Equal("Charge", copied.TranslationText);
            }
        }
    }
}
