/*
 * Builds the colorimetry grid that compares target, sample and predicted measurements. The grid is
 * built from the first job condition of the data source: once at initialization, and again each
 * time the selected sequence or the recipe prediction changes. For that condition it reads Lab/Ch,
 * delta E, contrast and either metamerism or color inconstancy attributes from each measurement's
 * evaluation, then turns them into rows. Rows always come in a fixed order: one overall delta row,
 * the optional metamerism or inconstancy rows, the five Lab/Ch rows, contrast, then the thickness
 * rows. Each rebuild replaces the grid view model through its property setter instead of editing
 * the existing rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Widgets.Colorimetry.App;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.ColorInconstancy;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Differences;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Ui.Widgets.Colorimetry.ViewModels
{
    /// <summary>
    /// Widget view model over a data source keyed by Guid that supplies colorimetry data, exposed
    /// to the host as a colorimetry widget.
    /// </summary>
    public class ColorimetryViewModel : DataContextWidgetViewModel<Guid, IHasColorimetryData>, IColorimetryWidget
    {
        /// <summary>
        /// Backing field for GridViewModel. It is replaced by a new instance on every rebuild,
        /// never modified in place.
        /// </summary>
        GenericGridViewModel<ColorimetryRowModel> gridViewModel;

        /// <summary>
        /// Bound grid. The private setter goes through SetValue, so each rebuild can raise a change
        /// notification for the view.
        /// </summary>
        public GenericGridViewModel<ColorimetryRowModel> GridViewModel
        {
            get => gridViewModel;
            private set => SetValue(ref gridViewModel, value);
        }

        /// <summary>
        /// Turns the built row collection into grid options. The same provider instance is reused
        /// for every rebuild.
        /// </summary>
        private readonly ColorimetryGridOptionsProvider colorimetryGridOptionsProvider;

        public ColorimetryViewModel(ColorimetryGridOptionsProvider colorimetryGridOptionsProvider)
        {
            this.colorimetryGridOptionsProvider = colorimetryGridOptionsProvider;
        }

        /// <summary>
        /// The handlers are subscribed before the first build, so a change raised after this point
        /// triggers a rebuild. The widget settings argument is not read, and WatchPropertyChanges
        /// is switched off only after the initial build.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;

            UpdateFromDataSource();

            WatchPropertyChanges = false;
        }

        /// <summary>
        /// Returns null, so this widget contributes no settings model to persist.
        /// </summary>
        public override IWidgetSettingsModel GetSettings()
        {
            return null;
        }

        public override string Title => LiteralsResx.Colorimetry;

        /// <summary>
        /// Detaches the same two handlers that Initialize attached. The null check lets Dispose run
        /// on an instance whose data source was never set.
        /// </summary>
        public override void Dispose()
        {
            if (DataSource == null)
                return;

            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
        }

        /// <summary>
        /// Any recipe prediction change rebuilds the whole grid. The event arguments are not
        /// inspected.
        /// </summary>
        void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateFromDataSource();
        }

        /// <summary>
        /// A change of the selected sequence also rebuilds the whole grid and ignores its
        /// arguments.
        /// </summary>
        void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateFromDataSource();
        }

        private void UpdateFromDataSource()
        {
            // Only the first job condition is shown. ElementAt(0) throws if JobConditions is
            // empty, so the data source must hold at least one condition before Initialize or any
            // change event.
            GridViewModel = CreateGridViewModelFromJobCondition(DataSource.JobConditions.ElementAt(0), DataSource);
        }

        /// <summary>
        /// Public builder that can be used with any colorimetry data source, not only this widget's
        /// own. Passing addMetamerismIndex as false drops the metamerism and inconstancy rows.
        /// Target, sample or predicted measurements may each be null; every attribute lookup uses
        /// null propagation, so a missing measurement just leaves its cells empty.
        /// </summary>
        public GenericGridViewModel<ColorimetryRowModel> CreateGridViewModelFromJobCondition(JobCondition jobCondition, IHasColorimetryData hasColorimetryData, bool addMetamerismIndex = true)
        {
            // The target evaluation supplies only absolute values (Lab/Ch and contrast); no delta
            // attributes are read for it.
            JobMeasurementEvaluation targetMeasurementValues = hasColorimetryData.TargetMeasurement?.GetOrCreateEvaluation(jobCondition);
            AttrLabCh attrLabChTarget = targetMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrLabCh>();
            AttrContrast attrContrastTarget = targetMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrContrast>();

            // Sample and predicted evaluations each supply absolute values plus the delta
            // attributes shown in the delta columns.
            JobMeasurementEvaluation sampleMeasurementValues = hasColorimetryData.SampleMeasurement?.GetOrCreateEvaluation(jobCondition);
            AttrLabCh attrLabChSample = sampleMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrLabCh>();
            AttrDeltaELabCh attrDeltaELabChSample = sampleMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaELabCh>();
            AttrDeltaE2000DeltaE attrDeltaE2000DeltaESample = sampleMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaE2000DeltaE>();
            AttrContrast attrContrastSample = sampleMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrContrast>();
            AttrDeltaContrast attrDeltaContrastSample = sampleMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaContrast>();

            JobMeasurementEvaluation predictedMeasurementValues = hasColorimetryData.PredictedMeasurement?.GetOrCreateEvaluation(jobCondition);
            AttrLabCh attrLabChPredicted = predictedMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrLabCh>();
            AttrDeltaELabCh attrDeltaELabChPredicted = predictedMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaELabCh>();
            AttrDeltaE2000DeltaE attrDeltaE2000DeltaEPredicted = predictedMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaE2000DeltaE>();
            AttrContrast attrContrastPredicted = predictedMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrContrast>();
            AttrDeltaContrast attrDeltaContrastPredicted = predictedMeasurementValues?.AttributeContext.GetOrCreateAttribute<AttrDeltaContrast>();

            // This illuminant/observer pair supplies the suffix for the overall delta row's label.
            StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(jobCondition.StdIlluminant, jobCondition.StdObserver);
            // Decides which delta metric the recipe correction uses, and so which of the two
            // overall delta rows is built.
            DeltaAttributeType deltaAttributeType = hasColorimetryData.GetRecipeCorrectionDeltaAttributeType();

            var gridRows = new ImprovedObservableCollection<ColorimetryRowModel>();

            // With DeltaE2000 the row shows the CIEDE2000 value. Otherwise it shows the total
            // DeltaE from the Lab/Ch delta attribute. Either way only the two delta columns are
            // filled.
            if (deltaAttributeType == DeltaAttributeType.DeltaE2000)
            {
                gridRows.Add(new ColorimetryRowModel
                {
                    Parameter = $"{LiteralsResx.Limit_dE_2000}({stdIlluminantObserver.DisplayName})",
                    SampleDelta = attrDeltaE2000DeltaESample?.Value?.Value,
                    PredictedDelta = attrDeltaE2000DeltaEPredicted?.Value?.Value
                });
            }
            else
            {
                gridRows.Add(new ColorimetryRowModel
                {
                    Parameter = $"{AttributeType.DeltaE.DisplayName}({stdIlluminantObserver.DisplayName})",
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaE,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaE
                });
            }

            // Metamerism spectra get a color inconstancy row, and all other targets get metamerism
            // index rows. If TargetMeasurement is null, the lifted comparison is false, so the
            // metamerism index branch is taken.
            if (addMetamerismIndex)
            {
                if (hasColorimetryData.TargetMeasurement?.GetDataAs<AbstractJobMeasurementData>().OriginTypeEnum == ColorQualitySpectrumOriginType.ColorQualitySpectrumOriginTypeEnum.MetamerismSpectrum)
                {
                    gridRows.AddRange(CreateColorInconstancyRows(jobCondition, sampleMeasurementValues, predictedMeasurementValues, targetMeasurementValues));
                }
                else
                {
                    gridRows.AddRange(CreateIndexOfMetamerismRows(jobCondition, sampleMeasurementValues, predictedMeasurementValues, targetMeasurementValues));
                }
            }

            // The colorant set of the last measurement's recipe may be null. It decides the
            // industry, the thickness unit and whether an absolute thickness row exists.
            var colorantSetForRecipe = hasColorimetryData.ColorantSetForLastMeasurementRecipe;
            // The ink flag changes where relative thickness is read from and how the thickness
            // rows are labeled.
            bool isInkIndustry = SubIndustryTypeSafe.FromGuid(colorantSetForRecipe?.SubIndustryOid).Industry().IsInkIndustry;

            // Each Lab/Ch row pairs a coordinate with its delta, for example L with dL. The target
            // has no delta column, because a target row sets only the Target cell.
            gridRows.AddRange(new[]
            {
                new ColorimetryRowModel
                {
                    // The label is two localized texts joined by " / ", naming the coordinate
                    // column and the delta column of the same row.
                    Parameter = LiteralsResx.Coord_L + " / " + LiteralsResx.Limit_dL,
                    Target = attrLabChTarget?.Value.L,
                    Sample = attrLabChSample?.Value.L,
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaL,
                    Predicted = attrLabChPredicted?.Value.L,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaL,
                },
                new ColorimetryRowModel
                {
                    Parameter = LiteralsResx.Coord_a + " / " + LiteralsResx.Limit_da,
                    Target = attrLabChTarget?.Value.a,
                    Sample = attrLabChSample?.Value.a,
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaA,
                    Predicted = attrLabChPredicted?.Value.a,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaA
                },
                new ColorimetryRowModel
                {
                    Parameter = LiteralsResx.Coord_b + " / " + LiteralsResx.Limit_db,
                    Target = attrLabChTarget?.Value.b,
                    Sample = attrLabChSample?.Value.b,
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaB,
                    Predicted = attrLabChPredicted?.Value.b,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaB
                },
                new ColorimetryRowModel
                {
                    Parameter = LiteralsResx.Coord_C + " / " + LiteralsResx.Limit_dC,
                    Target  = attrLabChTarget?.Value.C,
                    Sample = attrLabChSample?.Value.C,
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaC,
                    Predicted = attrLabChPredicted?.Value.C,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaC
                },
                new ColorimetryRowModel
                {
                    Parameter = LiteralsResx.Coord_h + " / " + LiteralsResx.Limit_dH,
                    Target  = attrLabChTarget?.Value.h,
                    Sample = attrLabChSample?.Value.h,
                    SampleDelta = attrDeltaELabChSample?.Value?.DeltaH,
                    Predicted = attrLabChPredicted?.Value.h,
                    PredictedDelta = attrDeltaELabChPredicted?.Value?.DeltaH
                },
                new ColorimetryRowModel
                {
                    Parameter = LiteralsResx.CONTRAST,
                    Target  = attrContrastTarget?.Value?.Value,
                    Sample = attrContrastSample?.Value?.Value,
                    SampleDelta = attrDeltaContrastSample?.Value?.Value,
                    Predicted = attrContrastPredicted?.Value?.Value,
                    PredictedDelta = attrDeltaContrastPredicted?.Value?.Value,
                }
            });

            // The absolute thickness row is left out when there is no colorant set. The relative
            // thickness row below is always added.
            var absoluteThicknessRow = GetAbsoluteThicknessRow(colorantSetForRecipe, isInkIndustry, hasColorimetryData);
            if (absoluteThicknessRow != null)
            {
                gridRows.Add(absoluteThicknessRow);
            }
            gridRows.Add(GetRelativeThicknessRow(colorantSetForRecipe, isInkIndustry, hasColorimetryData));

            // The grid is built from the finished rows, so adding or reordering rows must happen
            // before this call.
            return new GenericGridViewModel<ColorimetryRowModel>(colorimetryGridOptionsProvider.GetGridOptions(gridRows));
        }

        /// <summary>
        /// Always returns exactly one row. Its illuminant comes from the target's inconstancy
        /// result, and its observer comes from the job condition. Values go in the absolute Sample
        /// and Predicted columns, not the delta columns, and the Target cell stays empty.
        /// </summary>
        static ColorimetryRowModel[] CreateColorInconstancyRows(JobCondition jobCondition, JobMeasurementEvaluation sampleEvaluation, JobMeasurementEvaluation predictedEvaluation, JobMeasurementEvaluation targetEvaluation)
        {
            AttrColorInconstancyResult attrColorInconstancySample = sampleEvaluation?.AttributeContext.GetOrCreateAttribute<AttrColorInconstancyResult>();
            AttrColorInconstancyResult attrColorInconstancyPredicted = predictedEvaluation?.AttributeContext.GetOrCreateAttribute<AttrColorInconstancyResult>();
            AttrColorInconstancyResult attrColorInconstancyTarget = targetEvaluation?.AttributeContext.GetOrCreateAttribute<AttrColorInconstancyResult>();
            // When there is no target evaluation, the illuminant argument is null, and the pair
            // may come back null.
            StdIlluminantObserver illuminantObserver = StdIlluminantObserver.TryFromIllAndObs(attrColorInconstancyTarget?.Value.ColorInconstancyIlluminant, jobCondition.StdObserver);

            return new[]
            {
                new ColorimetryRowModel
                {
                    // Because of the ?. on DisplayName, a null pair gives a label ending in "()":
                    // concatenating null in C# adds nothing.
                    Parameter = LiteralsResx.ColorInconstancyIndexAbbreviation + "(" + illuminantObserver?.DisplayName + ")",
                    Sample = attrColorInconstancySample?.Value.ColorInconstancy,
                    Predicted = attrColorInconstancyPredicted?.Value.ColorInconstancy,
                },
            };

        }

        /// <summary>
        /// Returns zero to three rows. Sample and predicted metamerism index N are paired with
        /// illuminant N from the target's metamerism result, and a row is added only when that
        /// illuminant is set. For example, if only Illuminant1 and Illuminant3 are set, two rows
        /// are returned, for indexes 1 and 3, in that order.
        /// </summary>
        static ColorimetryRowModel[] CreateIndexOfMetamerismRows(JobCondition jobCondition, JobMeasurementEvaluation sampleEvaluation, JobMeasurementEvaluation predictedEvaluation, JobMeasurementEvaluation targetEvaluation)
        {
            AttrMetamerismIndex1 metamerismIndex1Sample = sampleEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex1>();
            AttrMetamerismIndex2 metamerismIndex2Sample = sampleEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex2>();
            AttrMetamerismIndex3 metamerismIndex3Sample = sampleEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex3>();
            AttrMetamerismIndex1 metamerismIndex1Predicted = predictedEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex1>();
            AttrMetamerismIndex2 metamerismIndex2Predicted = predictedEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex2>();
            AttrMetamerismIndex3 metamerismIndex3Predicted = predictedEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismIndex3>();
            AttrMetamerismResultIndex attrMetamerismResultIndex = targetEvaluation?.AttributeContext.GetOrCreateAttribute<AttrMetamerismResultIndex>();
            IlluminantObserver? metamerismIndex1IllObs = attrMetamerismResultIndex?.Value.Illuminant1;
            IlluminantObserver? metamerismIndex2IllObs = attrMetamerismResultIndex?.Value.Illuminant2;
            IlluminantObserver? metamerismIndex3IllObs = attrMetamerismResultIndex?.Value.Illuminant3;
            // map from compute DTO
            var illuminantObserver1 = metamerismIndex1IllObs == null ? null : StdIlluminantObserver.FromCompute((IlluminantObserverEnum?)metamerismIndex1IllObs);
            // Each illuminant is converted from the compute enum into a standard
            // illuminant/observer only when present. A null stays null and suppresses its row
            // below.
            var illuminantObserver2 = metamerismIndex2IllObs == null ? null : StdIlluminantObserver.FromCompute((IlluminantObserverEnum?)metamerismIndex2IllObs);
            var illuminantObserver3 = metamerismIndex3IllObs == null ? null : StdIlluminantObserver.FromCompute((IlluminantObserverEnum?)metamerismIndex3IllObs);

            var indexOfMetamerism = new List<ColorimetryRowModel>();
            // Row N is kept or dropped only by whether illuminant N is set, even if the sample and
            // predicted values are missing. In that case the row shows empty cells.
            if (illuminantObserver1 != null)
            {
                indexOfMetamerism.Add(
                    new ColorimetryRowModel
                    {
                        Parameter = LiteralsResx.MetamerismIndexAbbreviation + "(" + illuminantObserver1.DisplayName + ")",
                        SampleDelta = metamerismIndex1Sample?.Value.Value,
                        PredictedDelta = metamerismIndex1Predicted?.Value.Value,
                    });
            }
            if (illuminantObserver2 != null)
            {
                indexOfMetamerism.Add(
                    new ColorimetryRowModel
                    {
                        Parameter = LiteralsResx.MetamerismIndexAbbreviation + "(" + illuminantObserver2.DisplayName + ")",
                        SampleDelta = metamerismIndex2Sample?.Value.Value,
                        PredictedDelta = metamerismIndex2Predicted?.Value.Value,
                    });
            }
            if (illuminantObserver3 != null)
            {
                indexOfMetamerism.Add(
                    new ColorimetryRowModel
                    {
                        Parameter = LiteralsResx.MetamerismIndexAbbreviation + "(" + illuminantObserver3.DisplayName + ")",
                        SampleDelta = metamerismIndex3Sample?.Value.Value,
                        PredictedDelta = metamerismIndex3Predicted?.Value.Value,
                    });
            }
            // Returns an empty array when no target metamerism illuminants are set, so AddRange
            // adds nothing.
            return indexOfMetamerism.ToArray();
        }

        /// <summary>
        /// The label depends on the industry. Ink uses the relative thickness factor in percent;
        /// otherwise the colorant set's default thickness unit is shown. With no colorant set that
        /// unit text concatenates as empty.
        /// </summary>
        private static ColorimetryRowModel GetRelativeThicknessRow(IHasDefaultThicknessUnit colorantSetForRecipe, bool isInkIndustry, IHasColorimetryData hasColorimetryData) =>
            new ColorimetryRowModel
            {
                Parameter = isInkIndustry ? LiteralsResx.RelativeThicknessFactor + " / %" : LiteralsResx.RELATIVE_THICKNESS + " / " + colorantSetForRecipe?.DefaultThicknessUnitClass.DisplayNameShort,
                Target = GetRelativeThickness(hasColorimetryData.TargetMeasurement, isInkIndustry),
                Sample = GetRelativeThickness(hasColorimetryData.SampleMeasurement, isInkIndustry),
                Predicted = GetRelativeThickness(hasColorimetryData.PredictedMeasurement, isInkIndustry)
            };

        /// <summary>
        /// Needs a colorant set for both the default thickness and the display unit, and returns
        /// null without one. The caller then omits the row.
        /// </summary>
        private static ColorimetryRowModel GetAbsoluteThicknessRow(ICommonColorantSetPreview colorantSetForRecipe, bool isInkIndustry, IHasColorimetryData hasColorimetryData)
        {
            if (colorantSetForRecipe == null)
            {
                return null;
            }
            // A null default thickness is allowed. It makes every absolute thickness cell empty,
            // but the row is still shown.
            double? defaultThickness = colorantSetForRecipe.GetDefaultThickness();
            // The unit that every absolute thickness in this row is converted into.
            THICKNESS_UNIT thicknessUnit = colorantSetForRecipe.DefaultThicknessUnitClass.UnitEnum;
            return new ColorimetryRowModel
            {
                Parameter = LiteralsResx.THICKNESS + " [" + colorantSetForRecipe.DefaultThicknessUnitClass.DisplayNameShort + "]",
                Target = GetAbsoluteThickness(hasColorimetryData.TargetMeasurement, isInkIndustry, defaultThickness, thicknessUnit),
                Sample = GetAbsoluteThickness(hasColorimetryData.SampleMeasurement, isInkIndustry, defaultThickness, thicknessUnit),
                Predicted = GetAbsoluteThickness(hasColorimetryData.PredictedMeasurement, isInkIndustry, defaultThickness, thicknessUnit)
            };
        }

        /// <summary>
        /// Outside the ink industry this is the measurement's own Thickness. For ink it is the
        /// relative thickness from the measurement recipe's formulation parameters. Any null link
        /// in either chain gives null.
        /// </summary>
        private static double? GetRelativeThickness(JobMeasurement aMeasurement, bool isInkIndustry)
        {
            if (!isInkIndustry)
            {
                return aMeasurement?.Thickness;
            }

            return aMeasurement?.MeasurementRecipe?.FormulationParameters?.ThicknessDefinitionRelativeThickness;
        }

        /// <summary>
        /// Absolute thickness is the relative thickness multiplied by the default thickness,
        /// treated as millimeters and converted to the target unit. For example, a relative
        /// thickness of 1.5 times a default of 0.02 gives 0.03 mm, which is then converted to
        /// thicknessUnit. The multiplication is lifted, so either factor being null gives null.
        /// </summary>
        private static double? GetAbsoluteThickness(JobMeasurement aMeasurement, bool isInkIndustry, double? defaultThickness, THICKNESS_UNIT thicknessUnit)
        {
            // Returning early when there is no default thickness avoids computing the relative
            // thickness and creating a conversion.
            if (defaultThickness == null)
            {
                return null;
            }
            double? relativeThickness = GetRelativeThickness(aMeasurement, isInkIndustry);

            double? x = relativeThickness * defaultThickness;
            if (x == null)
            {
                return null;
            }
            // A conversion service is created through the service locator on every call, which
            // happens up to three times per rebuild: once each for target, sample and predicted.
            IConversion conversion = ServiceLocator.ObjectFactory.Create<IConversion>();
            return conversion.ThicknessFromMillimeter((double)x, thicknessUnit);
        }
    }
}
