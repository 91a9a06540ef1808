/*
 * Registers the domain's services with a dependency container in a fixed order. Widget settings
 * models and a calculator are registered first with no lifestyle argument. Rounders, literals and
 * a few services follow as transient, and permission maps, settings save/load services, connection
 * helpers and converters as singletons. Register ends with a reflection scan that adds every
 * concrete attribute and attribute-context type from the assembly defining AttributeType as
 * scoped.
 */
using System;
using System.Linq;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.CustomProperties;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitEvaluation;
using Selratia.Domain.Attributes.Rounding;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Converters;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Services;

namespace Selratia.Domain;

/// <summary>
/// Entry point the framework's binding mechanism calls with the container to fill.
/// </summary>
public class DomainBindings : ColibriDiBindings
{
    public override void Register(IContainer diContainer)
    {
        // These thirteen registrations, through the calculator, pass no lifestyle, so each gets
        // whatever the container's overload uses by default.
        diContainer.Register<ITrafficLightSettingsModel, TrafficLightSettingsModel>();
        diContainer.Register<ISingleTargetSettingsModel, SingleTargetSettingsModel>();
        diContainer.Register<ISpectrumChartSettingsModel, SpectrumChartSettings>();
        diContainer.Register<ICieLab2DChartSettingsModel, CieLab2DChartSettings>();
        diContainer.Register<ICieLab3DChartSettingsModel, CieLab3DChartSettings>();
        diContainer.Register<ITrendChartSettingsModel, TrendChartSettings>();
        diContainer.Register<ITargetStripComparisonChartSettingsModel, TargetStripComparisonChartSettingsModel>();
        diContainer.Register<IDotGainChartSettingsModel, DotGainChartSettings>();
        diContainer.Register<IToneSpreadChartSettings, ToneSpreadChartSettings>();
        diContainer.Register<ISpotColorToneValueChartSettingsModel, SpotColorToneValueChartSettings>();
        diContainer.Register<IGridWidgetSettingsModel, GridChartSettingsModel>();
        diContainer.Register<IRecipeCorrectionHistorySettingsModel, RecipeCorrectionHistorySettingsModel>();
        diContainer.Register<CieColorCoordinateBaseCalculator>();
        // Transient: each resolve builds a new rounder, one for plain doubles and one for compound
        // double results.
        diContainer.Register<IRound<double>, DoubleRounder>(LifeStyle.Transient);
        diContainer.Register<IRound<AttrResultCompoundDouble>, DoubleCompoundRounder>(LifeStyle.Transient);

        // Literals is registered as its own concrete type and rebuilt on each resolve.
        diContainer.Register<Literals>(LifeStyle.Transient);
        // From here the registrations are singletons: one shared instance for the container's
        // life, so any state these types hold is seen by all consumers.
        diContainer.Register<IClipboardPermissionMap, ClipboardPermissionMap>(LifeStyle.Singleton);
        diContainer.Register<IEditPermissionMap, EditPermissionMap>(LifeStyle.Singleton);
        diContainer.Register<IRenamePermissionMap, RenamePermissionMap>(LifeStyle.Singleton);
        diContainer.Register<IToneValueChartService, ToneValueChartService>(LifeStyle.Singleton);
        diContainer.Register<ISpotColorToneValueChartService, SpotColorToneValueChartService>(LifeStyle.Singleton);
        diContainer.Register<IColibriDbConnectionStringBuilder, ColibriDbConnectionStringBuilder>(LifeStyle.Singleton);
        diContainer.Register<IColibriDbConnectionValidator, ColibriDbConnectionValidator>(LifeStyle.Singleton);
        diContainer.Register<IProductionAssessmentSettingsRepository, ProductionAssessmentSettingsRepository>(
            LifeStyle.Singleton);
        diContainer.Register<ICustomNamingMapService, CustomNamingMapService>(LifeStyle.Singleton);
        // Concrete classes registered as themselves are resolved by class, not through an
        // interface; the whole run of save/load services below works this way.
        diContainer.Register<ColibriDatabaseConnection>(LifeStyle.Singleton);
        diContainer.Register<GroupUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<AbsorbencyDefinitionEditorUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<AniloxRollerEditorUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<ColorQualityUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<CorrectionWorkflowSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<ProductionRecipeSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<LibraryStateUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<PowerBiUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<SearchUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<SettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<ThicknessDefinitionEditorUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<UiSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<WidgetSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<OnLoginSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<LibraryGlobalSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<GlobalMaintenanceMessageSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<ProductionAssessmentUserSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<UserImportExportSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<SpectrometerSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<UserCommandShortcutsSettingsSaveLoadService>(LifeStyle.Singleton);
        diContainer.Register<LimitEvaluationService>(LifeStyle.Singleton);
        diContainer.Register<SpectrumAdjuster>(LifeStyle.Singleton);
        diContainer.Register<IOverWhiteAndBlackModelConverter, OverWhiteAndBlackModelConverter>(LifeStyle.Singleton);
        diContainer.Register<IStdIlluminantObserverMapper, StdIlluminantObserverMapper>(LifeStyle.Singleton);
        // Maps the interface to the nested class declared at the end of this class.
        diContainer.Register<IClassicFolderDeletion, DummyClassicFolderDeletion>(LifeStyle.Singleton);

        // Transient again, so each consumer gets its own instance service.
        diContainer.Register<IInstrumentTypeService, InstrumentTypeService>(LifeStyle.Transient);

        diContainer.Register<IWinFormsService, DummyWinFormsService>(LifeStyle.Transient);
        diContainer.Register<IFileService, DummyFileService>(LifeStyle.Transient);


        // Runs last, after every explicit registration, so a new concrete attribute or context
        // class in that assembly is picked up without another line here.
        RegisterAttributeAndContextImplementation(diContainer);
    }

    /// <summary>
    /// Walks the public types of the assembly that defines AttributeType and registers each
    /// matching concrete one as itself with a scoped lifestyle.
    /// </summary>
    private void RegisterAttributeAndContextImplementation(IContainer diContainer)
    {
        // ToArray takes a snapshot of the exported types before the loop registers anything.
        foreach (var exportedType in typeof(AttributeType).Assembly.ExportedTypes.ToArray())
        {
            // Abstract types and interfaces cannot be constructed, so they are skipped; static
            // classes report IsAbstract in reflection and are skipped too.
            if (exportedType.IsAbstract || exportedType.IsInterface)
            {
                continue;
            }

            // A type qualifies if it implements or derives from any one of the listed interfaces
            // or classes; one that matches several is still registered once, since each type
            // reaches a single Register call.
            if (exportedType.IsAssignableTo(typeof(IAttributeCore))
                || exportedType.IsAssignableTo(typeof(IAttributeCoreInternal))
                || exportedType.IsAssignableTo(typeof(AttributeCore<>))
                || exportedType.IsAssignableTo(typeof(IJobEvalAttr))
                || exportedType.IsAssignableTo(typeof(IAggregateAttributeInternal))
                || exportedType.IsAssignableTo(typeof(IAggregateAttribute))
                || exportedType.IsAssignableTo(typeof(IAttributeContext))
                || exportedType.IsAssignableTo(typeof(IJobMeasEvalAttr))
                || exportedType.IsAssignableTo(typeof(AttributeContext)))
            {
                // AttrCustomProperty passes the checks above but is left out of the scoped
                // registration.
                if (exportedType == typeof(AttrCustomProperty))
                {
                    continue;
                }

                // Service and implementation are the same type, so consumers resolve the concrete
                // class; scoped gives one instance per container scope.
                diContainer.Register(exportedType, exportedType, LifeStyle.Scoped);
            }
        }
    }

    /// <summary>
    /// Private nested class, visible only inside DomainBindings, that backs the
    /// IClassicFolderDeletion singleton registered in Register.
    /// </summary>
    private class DummyClassicFolderDeletion : IClassicFolderDeletion
    {
        public System.Threading.Tasks.Task<bool> DeleteAsync(
            Guid previewFolderOid,
            FolderType folderType,
            System.Threading.CancellationToken ct = default)
        {
            throw new NotImplementedException();
        }
    }
}
