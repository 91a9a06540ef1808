/*
 * Defines a fixed catalogue of widget kinds. Each kind pairs a widget interface with a Guid, a
 * localized display name, a selection type, a data source type and, optionally, a settings model
 * type. Each instance adds itself to two static lookup tables as it is constructed, so every
 * static field below can be found by widget type or by Guid once the class is initialized. Create
 * also stores a typed initializer, which WidgetCreationFactory calls after building a widget.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Domain.DataContext
{
    /// <summary>
    /// Instances come only from the private constructor, which only Create calls, so new kinds
    /// enter the tables through the fields below or through RegisterMock.
    /// </summary>
    public class WidgetType
    {
        /// <summary>
        /// Static field initializers run in declaration order, so both tables must stay above the
        /// widget fields; if they sat below, they would still be null when the first constructor
        /// calls Add, and type initialization would fail.
        /// </summary>
        private static readonly Dictionary<Type, WidgetType> WidgetTypesByType = new();
        /// <summary>
        /// Keys must be unique because Dictionary.Add throws on a repeated Guid, so a new kind
        /// needs a fresh Guid even when it shows the same name as another, as TargetWidget and
        /// SingleTargetWidget both do with the TARGET literal.
        /// </summary>
        private static readonly Dictionary<Guid, WidgetType> WidgetTypesByOid = new();

        // Ui-Widgets
        public static readonly WidgetType TrafficLight =
            Create<ITrafficLightWidget, Guid, ITrafficLightDataContext>(() => LiteralsResx.TrafficLight, new Guid("7FB94177-C47E-40AF-93C1-CE19F9DB2FFB"))
                .RegisterSettings<ITrafficLightSettingsModel>();

        /// <summary>
        /// Display names are passed as delegates, so each read of Name reads the literal again
        /// instead of fixing the string during type initialization.
        /// </summary>
        public static readonly WidgetType SpectrumChart =
            Create<ISpectrumChartWidget, Guid, IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid>(() => LiteralsResx.SpectrumChart, new Guid("52F5721B-AD4C-4462-8E82-D9D386E57584"))
                .RegisterSettings<ISpectrumChartSettingsModel>();

        /// <summary>
        /// Obsolete only produces a compiler warning; the field is still initialized with the
        /// others, so its type and Guid stay registered and can be found through GetByOid.
        /// </summary>
        [Obsolete]
        public static readonly WidgetType TargetWidget =
            Create<ITargetWidget, Guid, IHasTargetSequenceConditionsLimitPassed>(() => LiteralsResx.TARGET, new Guid("89EE3D8C-6925-4C1F-8488-2246DBC68E55"))
                .RegisterSettings<ITargetStripComparisonChartSettingsModel>();

        public static readonly WidgetType SingleTargetWidget =
            Create<ISingleTargetWidget, Guid, IHasTargetSequenceConditionsLimitPassed>(() => LiteralsResx.TARGET, new Guid("7883F48F-7560-4E0D-B38C-8B4ADBD651DA"))
                .RegisterSettings<ISingleTargetSettingsModel>();

        /// <summary>
        /// This shares ITargetStripComparisonChartSettingsModel with TargetWidget, so
        /// SettingsModelType on its own does not identify a widget kind.
        /// </summary>
        public static readonly WidgetType StripComparisonChart =
            Create<IStripComparisonChartWidget, Guid, IHasStripComparisonChartAndOidListAndDefaultConditionOid>(() => LiteralsResx.StripComparison, new Guid("0261CBB7-152A-4D95-A938-113F8AD046E7"))
                .RegisterSettings<ITargetStripComparisonChartSettingsModel>();

        public static readonly WidgetType CieLab2DChart =
            Create<ICieLab2DChartWidget, Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOid>(() => LiteralsResx.CieLab2d,
                new Guid("1B3A1C23-8637-4A5C-B343-1507681A668D"))
                .RegisterSettings<ICieLab2DChartSettingsModel>();

        /// <summary>
        /// Each of the four process color variants has its own widget interface, which GetByType
        /// tells apart, but all four share one data source type and the 2D settings model.
        /// </summary>
        public static readonly WidgetType CieLab2DChartCyan =
            Create<ICieLab2DCyanChartWidget, Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab2dCyan, new Guid("BA70625A-ADAD-46A9-A8F1-FDC210396644"))
                .RegisterSettings<ICieLab2DChartSettingsModel>();

        public static readonly WidgetType CieLab2DChartMagenta =
            Create<ICieLab2DMagentaChartWidget, Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab2dMagenta, new Guid("B3B28B80-E648-4EA0-9CC2-84F29AFE83FF"))
                .RegisterSettings<ICieLab2DChartSettingsModel>();

        public static readonly WidgetType CieLab2DChartYellow =
            Create<ICieLab2DYellowChartWidget, Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab2dYellow, new Guid("F799ED18-AD8E-4F21-A82A-471694C0A074"))
                .RegisterSettings<ICieLab2DChartSettingsModel>();

        public static readonly WidgetType CieLab2DChartBlack =
            Create<ICieLab2DBlackChartWidget, Guid, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab2dBlack, new Guid("FC0D375F-4C4F-40FC-A918-039DC3248075"))
                .RegisterSettings<ICieLab2DChartSettingsModel>();

        public static readonly WidgetType CieLab3DChart =
            Create<ICieLab3DChartWidget, Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOid>(() => LiteralsResx.CieLab3d,
                new Guid("05445B94-B801-486A-8AF3-DAC9BF3D0BD6"))
                .RegisterSettings<ICieLab3DChartSettingsModel>();

        public static readonly WidgetType CieLab3DChartCyan =
            Create<ICieLab3DCyanChartWidget, Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab3dCyan, new Guid("BB83605D-96B4-466C-AF18-48EF95C54829"))
                .RegisterSettings<ICieLab3DChartSettingsModel>();

        public static readonly WidgetType CieLab3DChartMagenta =
            Create<ICieLab3DMagentaChartWidget, Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab3dMagenta, new Guid("24EB4C13-C99B-4301-B704-A4BDA4240464"))
                .RegisterSettings<ICieLab3DChartSettingsModel>();

        public static readonly WidgetType CieLab3DChartYellow =
            Create<ICieLab3DYellowChartWidget, Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab3dYellow, new Guid("82DAD9D1-3E9F-448B-AE98-2E7BDBD03496"))
                .RegisterSettings<ICieLab3DChartSettingsModel>();

        public static readonly WidgetType CieLab3DChartBlack =
            Create<ICieLab3DBlackChartWidget, Guid, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex>(
                () => LiteralsResx.CieLab3dBlack, new Guid("FF19BF69-35F0-4CD1-ABAB-7FBF56522D65"))
                .RegisterSettings<ICieLab3DChartSettingsModel>();

        public static readonly WidgetType ToneValueChart =
            Create<IToneValueWidget, Guid, IHasToneValueChartOidListAndDefaultConditionOid>(() => LiteralsResx.TVI, new Guid("A5EAD8A1-6D40-47B5-B8E7-8206CB6B584F"))
                .RegisterSettings<IDotGainChartSettingsModel>();

        public static readonly WidgetType SpotColorToneValueChart =
            Create<ISpotColorToneValueWidget, Guid, IHasSpotColorToneValueChartOidListAndDefaultConditionOid>(() => LiteralsResx.SpotColorToneValue,
                new Guid("7C251164-00EF-4C50-8587-EF0CB335920E"))
                .RegisterSettings<ISpotColorToneValueChartSettingsModel>();

        public static readonly WidgetType ToneSpreadChart =
            Create<IToneSpreadWidget, Guid, IHasToneValueChartOidListAndDefaultConditionOid>(() => LiteralsResx.ToneSpread, new Guid("F26AF82B-C847-482D-98BF-2EFFA608202A"))
                .RegisterSettings<IToneSpreadChartSettings>();

        /// <summary>
        /// Every grid kind below registers IGridWidgetSettingsModel; most use
        /// IHasSamplesAndTargetContexts, while the sequential and spectral grids need their own
        /// data source types.
        /// </summary>
        public static readonly WidgetType AllSamplesGridWidget =
            Create<IAllSamplesGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.SAMPLES, new Guid("6043448A-F199-4DE0-AB64-E968AC09028C"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType AllSamplesSequentialGridWidget =
            Create<IAllSamplesSequentialGridWidget, Guid, IHasSamplesAndTargetContextsSequential>(() => LiteralsResx.ALL_SAMPLES, new Guid("9F28E0CB-2DAB-4C51-BF24-7A96481A5914"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType SpectralDataGridWidget =
            Create<ISpectralDataWidget, Guid, Attributes.AttributeContextImplementation.IHasSpectralDataForWidget>(() => LiteralsResx.SPECTRAL_DATA, new Guid("C5E5D667-7850-4F35-8389-0E009544F6DA"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType AllPatchesGridWidget =
            Create<IAllPatchesGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.AllPatches, new Guid("65678483-D37B-4A4A-89E7-8C7B256DF1CE"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType ProcessColorsGridWidget =
            Create<IProcessColorsGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.ProcessColors, new Guid("53C0CF2B-3A53-4A63-8CB8-8FE3C18A343C"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType GrayBalanceGridWidget =
            Create<IGrayBalanceGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.GrayBalance, new Guid("EF27C66A-3763-4D72-A875-375730EDB250"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType SecondariesGridWidget =
            Create<ISecondariesGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.Secondaries, new Guid("12984429-6A1D-413A-9E94-593D21F9D048"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType TertiariesGridWidget =
            Create<ITertiariesGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.Tertiaries, new Guid("71DFF74A-884A-4933-9513-F72CFCED8B04"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType SpotColorsGridWidget =
            Create<ISpotColorsGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.SpotColors, new Guid("CA327293-3375-4C64-9B75-F4E0A67B1474"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType SubstratesGridWidget =
            Create<ISubstratesGridWidget, Guid, IHasSamplesAndTargetContexts>(() => LiteralsResx.SUBSTRATES, new Guid("1F3F6983-5ED8-4DD2-A4BE-ADF19293C895"))
                .RegisterSettings<IGridWidgetSettingsModel>();

        public static readonly WidgetType SingleTargetMeasurementTrendChartWidget =
            Create<ISingleTargetMeasurementTrendChartWidget, Guid, IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType>(
                () => LiteralsResx.TrendChart, new Guid("33E654BA-A91D-4A22-92C0-B7830D48D586"))
                .RegisterSettings<ITrendChartSettingsModel>();

        public static readonly WidgetType ColorQualityJobOverviewTrendChartWidget =
            Create<IColorQualityJobOverviewTrendChartWidget, Guid, IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid>(
                () => LiteralsResx.TrendChart, new Guid("626FF212-B3E3-4AC9-B68A-B49E6F9F8541"))
                .RegisterSettings<ITrendChartSettingsModel>();

        /// <summary>
        /// There is no RegisterSettings call here, so SettingsModelType stays null, as it does for
        /// the shade, lightbox, colorimetry, delta, next recipe, spectrum conditions and summary
        /// kinds.
        /// </summary>
        public static readonly WidgetType EditJobMeasurementRecipe =
            Create<IEditJobMeasurementRecipeWidget, Guid, IEditJobMeasurementRecipeWidgetDataSource>(() => LiteralsResx.FORMULATION, new Guid("FC69055B-C40F-4B7A-BE5E-991C92A87B09"));

        public static readonly WidgetType RecipeCorrectionHistoryGrid =
            Create<IRecipeCorrectionHistoryGrid, Guid, IHasRecipeCorrectionHistory>(() => LiteralsResx.CORRECTION_HISTORY, new Guid("60892EE1-B403-461F-917D-4D356F20832E"))
                .RegisterSettings<IRecipeCorrectionHistorySettingsModel>();

        public static readonly WidgetType ShadeWidget =
            Create<IShadeWidget, Guid, IRecipeResultMeasurementPreviewDataSource>(() => LiteralsResx.ShadePreview, new Guid("754C1C49-9956-4A1A-929F-817BA5CA5C9D"));

        public static readonly WidgetType LightboxWidget =
            Create<ILightboxWidget, Guid, IEditJobMeasurementRecipeWidgetDataSource>(() => LiteralsResx.Lightbox, new Guid("D373C443-246D-40FB-80E9-867239ED67C5"));

        public static readonly WidgetType ColorimetryWidget =
            Create<IColorimetryWidget, Guid, IHasColorimetryData>(() => LiteralsResx.Colorimetry, new Guid("4B662A36-719B-45CA-91D8-9EDC77C449BA"));

        public static readonly WidgetType DeltaWidget =
            Create<IDeltaWidget, Guid, IHasColorimetryData>(() => LiteralsResx.Delta, new Guid("2E87513E-7AA4-4F88-AC8E-8A6A0BAD1D4B"));

        public static readonly WidgetType NextRecipe =
            Create<INextRecipeWidget, Guid, IHasColorimetryData>(() => LiteralsResx.NextRecipe, new Guid("83807B03-26AE-477B-9326-2FE573D975DE"));

        public static readonly WidgetType SpectrumConditionsWidget =
            Create<ISpectrumConditionsWidget, Guid, IHasColorimetryData>(() => LiteralsResx.SpectrumConditions, new Guid("CB7130E7-4395-4907-881E-A3592AC16FF7"));

        public static readonly WidgetType SummaryWidget =
            Create<ISummaryWidget, Guid, IHasColorQuality>(() => LiteralsResx.SUMMARY, new Guid("596801A2-B96A-4A10-BD5E-CF6FE103CED6"));

        /// <summary>
        /// Both Add calls run here. A duplicate among the fields above throws during static
        /// initialization, which leaves the whole class unusable behind a
        /// TypeInitializationException.
        /// </summary>
        private WidgetType(Func<string> nameDelegate, Type widgetType, Guid oid, Type selectionType, Type dataSourceType)
        {
            NameDelegate = nameDelegate;

            Type = widgetType;
            Oid = oid;

            SelectionType = selectionType;
            DataSourceType = dataSourceType;

            // Type is the key GetByType uses, so a lookup must pass exactly this registered
            // interface type.
            WidgetTypesByType.Add(Type, this);
            // If this Add throws for a repeated Guid, the entry added to WidgetTypesByType just
            // above stays, so GetByType then finds the kind while GetByOid does not.
            WidgetTypesByOid.Add(Oid, this);
        }

        public Type Type { get; private set; }

        public Guid Oid { get; private set; }

        /// <summary>
        /// This runs the delegate on every access, including each ToString call.
        /// </summary>
        public string Name => NameDelegate();

        private Func<string> NameDelegate { get; }

        /// <summary>
        /// SelectionType is Guid for every kind declared here, because each Create call passes Guid
        /// as TSelection.
        /// </summary>
        public Type SelectionType { get; private set; }
        public Type DataSourceType { get; private set; }

        /// <summary>
        /// This is set only by RegisterSettings and stays null until then.
        /// </summary>
        public Type SettingsModelType { get; private set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// It returns the same instance so the call can chain onto Create in a field initializer; a
        /// second call replaces the type set earlier.
        /// </summary>
        public WidgetType RegisterSettings<TSettingsType>() where TSettingsType : IWidgetSettingsModel
        {
            SettingsModelType = typeof(TSettingsType);

            return this;
        }

        // These actions are used by WidgetCreationFactory to create pre-configured widgets
        internal Action<object, object, object> InitContext { get; private set; }

        /// <summary>
        /// The generic arguments exist only inside this call, so the InitContext lambda captures
        /// them, which lets the untyped Action still test against TWidget and
        /// IColibriDataContext&lt;TSelection&gt;. The constraints tie a widget interface to its
        /// selection and data source types, so a registration whose types do not match fails to
        /// compile.
        /// </summary>
        private static WidgetType Create<TWidget, TSelection, TWidgetDataSource>(Func<string> nameDelegate, Guid oid)
            where TWidget : class, IColibriDataContextWidget<TSelection, TWidgetDataSource>
            where TWidgetDataSource : class, INotifyPropertyChanged, IDisposable
        {
            // InitContext is assigned through the object initializer because its setter is
            // private; by then the constructor has already put the instance into both tables.
            return new WidgetType(nameDelegate, typeof(TWidget), oid, typeof(TSelection), typeof(TWidgetDataSource))
            {
                InitContext = (dc, w, s) =>
                {
                    // The argument order is data context, widget, settings, which matches
                    // WidgetCreationFactory's call; a widget of any other type, or null, throws
                    // before the data context is checked.
                    if (w is not TWidget widget)
                    {
                        throw new ArgumentException("Failed to create widget, w was not of correct type.");
                    }

                    // For the kinds declared above, the data context must implement
                    // IColibriDataContext<Guid>; a context typed on any other selection type fails
                    // here.
                    if (dc is not IColibriDataContext<TSelection> dataContext)
                    {
                        throw new ArgumentException("Failed to create widget, data context was not of correct type.");
                    }

                    // The as cast turns a null settings argument, or one that is not an
                    // IWidgetSettingsModel, into null instead of throwing, so kinds without a
                    // settings model can still be initialized.
                    dataContext.InitContext<TWidget, TWidgetDataSource>(widget, s as IWidgetSettingsModel);
                }
            };
        }

        /// <summary>
        /// Returns null, not an exception, for an unregistered type, and WidgetCreationFactory
        /// turns that null into an ArgumentException; a null type makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static WidgetType GetByType(Type type)
        {
            if (!WidgetTypesByType.TryGetValue(type, out var result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Returns null for a Guid that no registered kind uses.
        /// </summary>
        public static WidgetType GetByOid(Guid oid)
        {
            if (!WidgetTypesByOid.TryGetValue(oid, out var result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Adds an extra kind to the same static tables the built-in kinds use. Calling this method
        /// initializes the class first, so every built-in kind is already registered, and reusing
        /// one of their types or Guids throws ArgumentException, as does registering the same mock
        /// twice.
        /// </summary>
        public static void RegisterMock<TWidget, TSelection, TDataSource>(Func<string> nameDelegate, Guid oid)
            where TWidget : class, IColibriDataContextWidget<TSelection, TDataSource>
            where TDataSource : class, INotifyPropertyChanged, IDisposable
        {
            // The returned instance is dropped, but the tables keep it, so GetByType and GetByOid
            // find it for the rest of the process; nothing here removes an entry.
            Create<TWidget, TSelection, TDataSource>(nameDelegate, oid);
        }
    }
}
