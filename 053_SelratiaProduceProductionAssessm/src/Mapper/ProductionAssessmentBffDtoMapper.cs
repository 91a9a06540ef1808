/*
 * Converts assessment domain models into the DTOs the BFF returns, and converts incoming DTOs back
 * into domain inputs. ConvertAssessmentJobDetailToDto does most of the work. It copies the job
 * flags, builds attribute grid rows from physical values and appends predicted columns when
 * correction is shown. When the measurement is not standard, it then inserts target columns at the
 * front. Columns and per-row value lists are built in parallel through these steps. The inbound
 * converters reject missing mandatory fields, default other nullable fields and throw on enum
 * values they have no case for. Doubles pass through GetSqlCompatibleValue before they reach a
 * DTO.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Framework;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Services.Concerns.Abstractions.DTOs;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Mapper
{
    /// <summary>
    /// Static class that centralizes DTO mapping functions.
    /// </summary>
    public static class ProductionAssessmentBffDtoMapper
    {
        /// <summary>
        /// Get specific target title
        /// </summary>
        private const string TargetLabel = "Target";

        /// <summary>
        /// Neither Select result is materialized here, so whether each setting and item is
        /// converted now or on enumeration depends on how the DTO stores the sequence.
        /// </summary>
        public static SampleAssessmentSearchResultDto ConvertSampleAssessmentSearchResultToDto(SampleAssessmentSearchResult searchResult)
        {
            return new SampleAssessmentSearchResultDto
            {
                Settings = searchResult.Settings.Select(ConvertSampleAssessmentCellSettingsToDto),
                Items = searchResult.Items.Select(ConvertSampleAssessmentSearchItemToDto)
            };
        }

        /// <summary>
        /// Flattens the nested AssessmentSettings and the user-level language and permission fields
        /// into positional constructor arguments, so their order must match the DTO constructor.
        /// </summary>
        public static ProductionAssessmentSettingsDto ConvertIAssessmentSettingsToDto(UserSettings userSettings)
        {
            return new ProductionAssessmentSettingsDto(
                userSettings.AssessmentSettings.MinimumNumberOfAverages,
                userSettings.AssessmentSettings.UseSearchMode,
                userSettings.LanguageCode,
                userSettings.EditSampleAllowed,
                userSettings.VisualAssessmentAllowed);
        }

        /// <summary>
        /// Builds the full job view. Most flags and previews are copied as they are, then the
        /// attribute grid is assembled in up to three passes: physical values, predicted values and
        /// target values.
        /// </summary>
        public static AssessmentJobDetailDTO ConvertAssessmentJobDetailToDto(AssessmentJobDetail details)
        {
            // AttributeFactsConditionColumns starts with one column per attribute condition marked
            // true, while columns added later for predicted and target values are marked false.
            // RecipeIngredients is materialized with ToList, but Properties and
            // AssessmentTypeChoices stay as Select results. InstrumentDetails becomes null when
            // the source is null, but a non-null source is expected to carry Settings. EnableSend
            // and EnableOpen are true only when the custom properties are valid and a spectrum
            // exists.
            var dto = new AssessmentJobDetailDTO
            {
                Identifier = ConvertAssessmentIdentifierToDTO(details.Identifier),
                AllowMeasurement = details.AllowMeasurement,
                EnableMeasurement = details.EnableMeasurement,
                AllowMeasurementSelection = details.AllowMeasurementSelection,
                ShowSpectrumCondition = details.ShowSpectrumCondition,
                SpectrumCondition = details.SpectrumCondition,
                Properties = details.Properties.Select(ConvertSampleAssessmentDetailPropertyToDto),
                AssessmentTypeChoices = details.AssessmentTypeChoices.Select(at => new AssessmentTypeChoiceDTO((int)at.Value, at.Description, at.Selected)),
                ShowTargetAmount = details.ShowTargetAmount,
                TargetAmount = details.TargetAmount,
                ShowMaxCapacity = details.ShowMaxCapacity,
                MaximumCanCapacity = details.MaximumCanCapacity,
                ShowWarningMessage = details.ShowWarningMessage,
                WarningMessage = details.WarningMessage,
                ShowSeWarning = details.ShowSeWarning,
                SeWarning = details.SeWarning,
                HasCorrection = details.HasCorrection,
                ShowSendCorrection = details.ShowSendCorrection,
                ShowAcceptExisting = details.ShowAcceptExisting,
                HasSpectrum = details.HasSpectrum,
                ShowSend = details.ShowSend,
                OpeningLink = details.OpeningLink,
                ShowOpen = details.ShowOpen,
                ShowIngredients = details.ShowIngredients,
                HidePhysicalSample = details.HidePhysicalSample,
                ShowEditRecipeButton = details.ShowEditRecipeButton,
                ShowRefreshRecipeButton = details.ShowRefreshRecipeButton,
                ShowAttributes = details.ShowAttributes,
                ShowRecipeIngredients = details.ShowRecipeIngredients,
                RequiresTargetMeasurement = details.RequiresTargetMeasurement,
                CorrectionPassed = details.CorrectionPassed,
                SubstrateWhiteColorPreview = details.SubstrateWhiteColorPreview,
                SubstrateBlackColorPreview = details.SubstrateBlackColorPreview,
                TargetOverWhiteColorPreview = details.TargetOverWhiteColorPreview,
                TargetOverBlackColorPreview = details.TargetOverBlackColorPreview,
                PredictedOverWhiteColorPreview = details.PredictedOverWhiteColorPreview,
                PredictedOverBlackColorPreview = details.PredictedOverBlackColorPreview,
                PhysicalOverWhiteColorPreview = details.PhysicalOverWhiteColorPreview,
                PhysicalOverBlackColorPreview = details.PhysicalOverBlackColorPreview,
                RecipeIngredients = details.RecipeIngredients.Select(ingredient => new RecipeIngredientJobDto(ingredient.IngredientName,
                    ingredient.ProductCode,
                    ingredient.Sequence,
                    ingredient.ColorPreview,
                    ingredient.IngredientOid,
                    ingredient.LastPhysicalAmountInUserUnits,
                    ingredient.PhysicalAmountInUserUnits,
                    ingredient.PhysicalAdditionAmountInUserUnits,
                    ingredient.PredictedAmountInUserUnits,
                    ingredient.IsAdditionMode,
                    ingredient.AdditionAmountInUserUnits,
                    ingredient.Fix,
                    ingredient.Oid)).ToList(),
                FormulationDecimals = details.FormulationDecimals,
                AttributeFactsConditionColumns = [.. details.AttributeConditions.Select(factConditionColumn => new ProductionAssessmentColumnAttributeFactsConditionDto(factConditionColumn.DisplayName, true))],
                InstrumentDetails = details.InstrumentDetails != null
                    ? new InstrumentDetailsDTO(details.InstrumentDetails.Name,
                        details.InstrumentDetails.SerialNumber,
                        new InstrumentSettingsDTO(details.InstrumentDetails.Settings.Geometry, details.InstrumentDetails.Settings.Aperture, details.InstrumentDetails.Settings.Filter, details.InstrumentDetails.Settings.Resolution))
                    : null,
                EntityOid = details.EntityOid,
                NeedConfirmationToSend = details.NeedConfirmationToSend,
                CannotSendBecauseCanIsOverFilled = details.CannotSendBecauseCanIsOverFilled,
                AskForConfirmationForSendCorrection = details.AskForConfirmationForSendCorrection,
                AskForConfirmationForAcceptExisting = details.AskForConfirmationForAcceptExisting,
                TargetId = details.TargetId,
                NeedsOverBlackMeasurement = details.NeedsOverBlackMeasurement,
                MinAverage = details.MinAverage,
                MaxAverage = details.MaxAverage,
                SelratiaUserId = details.SelratiaUserId,
                ColorCoordLabCh = ConvertAssessmentColorCoordLabChToAssessmentDTO(details.AssessmentColorCoordLabCh),
                EnableSend = details.HasValidCustomProperties && details.HasSpectrum,
                EnableOpen = details.HasValidCustomProperties && details.HasSpectrum,
            };

            // Each row keeps AttributeTypeOid, which InsertTargetColumns needs for its lookup.
            // Both ToList calls give mutable lists, because the steps below append to and insert
            // into AttributeValues in place.
            var attributeRows = details.AttributeRows.Select(attributeRow => new ProductionAssessmentAttributeDto(attributeRow.AttributeTypeOid,
                attributeRow.Label,
                attributeRow.AttributeValues.Select(av => MapPhysicalAttributeValue(av)).ToList())).ToList();

            // With correction shown, a predicted column per condition is appended after the
            // physical ones, and every row gets its predicted values appended after its physical
            // values.
            if (details.ShowCorrection)
            {
                var attributeConditionForPredicted = details.AttributeConditions
                    .Select(factConditionColumn => new ProductionAssessmentColumnAttributeFactsConditionDto(factConditionColumn.DisplayName, false))
                    .ToList();
                dto.AttributeFactsConditionColumns.AddRange(attributeConditionForPredicted);
                foreach (var attributeRow in attributeRows)
                {
                    // Rows are matched back to their source by Label with Single, so two source
                    // rows with the same label, or none, throw InvalidOperationException.
                    var assessmentAttributeRow = details.AttributeRows.Single(a => a.Label == attributeRow.Label);
                    (attributeRow.AttributeValues ?? []).AddRange(assessmentAttributeRow.AttributeValues.Select(av => MapPredictedAttributeValue(av)));
                }
            }

            // For non-standard measurements, target columns are inserted ahead of both the
            // physical and the predicted columns.
            if (!details.IsStandardMeasurement)
            {
                InsertTargetColumns(details, dto.AttributeFactsConditionColumns, attributeRows);
            }

            // The final projection drops AttributeOid, which was needed only for the target
            // lookup, and reuses the value lists built above.
            dto.AttributeRows = attributeRows.Select(ar => new ProductionAssessmentAttributeRowDTO { Label = ar.Label, AttributeValues = ar.AttributeValues }).ToList();

            return dto;
        }

        /// <summary>
        /// Inserts target columns (one per spectrum evaluation) in attributes grid
        /// </summary>
        /// <param name="details">Assessment job detail</param>
        /// <param name="columns">Grid columns</param>
        /// <param name="attributeRows">Grid rows.</param>
        private static void InsertTargetColumns(AssessmentJobDetail details, List<ProductionAssessmentColumnAttributeFactsConditionDto> columns, List<ProductionAssessmentAttributeDto> attributeRows)
        {
            // Counts the target columns placed so far, so each new one goes right after the
            // previous one. Conditions that are skipped do not advance this count.
            var targetColumnsInserted = 0;
            // Ordering by Index fixes the left-to-right order of the target columns. For example,
            // conditions with Index 2 and Index 1 give a target column for Index 1 at position 0
            // and one for Index 2 at position 1, and the existing columns move right by two.
            foreach (var condition in details.AttributeConditions.OrderBy(c => c.Index))
            {
                // Throws if two targets share the same SpectrumEvaluationType. A condition with no
                // matching target, or without any L, a, b, C or h physical value, gets no column.
                var target = details.TargetColorCoordLabChPerCondition.SingleOrDefault(t => t.SpectrumEvaluationType == condition.SpectrumEvaluation);
                if (target == null || !HasTargetAttributeValues(details.AttributeRows, condition))
                    continue;

                // Inserting at the same position in the column list and in every row keeps each
                // target value under its own column header.
                columns.Insert(targetColumnsInserted, new ProductionAssessmentColumnAttributeFactsConditionDto(GetTargetConditionDisplayName(condition), false));

                foreach (var attribute in attributeRows)
                {
                    // Rows for L, a, b, C and h get the matching target coordinate. Other
                    // attributes get null, which GetSqlCompatibleValue passes through. Target
                    // cells carry no pass index colour and an empty tolerance list.
                    attribute.AttributeValues.Insert(targetColumnsInserted, new ProductionAssessmentAttributeValueDto(GetSqlCompatibleValue(GetTargetValue(target, attribute.AttributeOid)), null, []));
                }

                targetColumnsInserted++;
            }
        }

        /// <summary>
        /// Returns true if the condition has any attribute values to show in the target column
        /// </summary>
        private static bool HasTargetAttributeValues(IEnumerable<ProductionAssessmentAttributeRow> attributeRows, ProductionAssessmentColumnAttributeFactsCondition condition)
        {
            // Scans every value of every source row, not only the DTO rows, for one that belongs
            // to this condition's index, has a physical value and is one of the five target
            // attributes.
            return attributeRows.SelectMany(row => row.AttributeValues).Any(value => value.ToleranceConditionIndex == condition.Index && value.ValuePhysical is not null && IsAttributeForTarget(value));
        }

        /// <summary>
        /// Gets the target value for the given attribute, e.g. for L returns target.L.
        /// </summary>
        private static double? GetTargetValue(AssessmentColorCoordLabCh target, Guid attributeOid)
        {
            // Compares against the oids of the five core attributes, in the same set as
            // AttributesForTarget. Any other oid falls through and returns null.
            if (attributeOid == AttributeTypeCore.L.AttributeOid)
            {
                return target.L;
            }
            if (attributeOid == AttributeTypeCore.A.AttributeOid)
            {
                return target.A;
            }
            if (attributeOid == AttributeTypeCore.B.AttributeOid)
            {
                return target.B;
            }
            if (attributeOid == AttributeTypeCore.C.AttributeOid)
            {
                return target.C;
            }
            if (attributeOid == AttributeTypeCore.H.AttributeOid)
            {
                return target.H;
            }

            return null;
        }

        /// <summary>
        /// Gets the display name for the target column, which could be "target" or "target (definitive / wet / dry)"
        /// Depending on if there are more than one evaluation conditions
        /// </summary>
        private static string GetTargetConditionDisplayName(ProductionAssessmentColumnAttributeFactsCondition condition)
        {
            // Only the Default evaluation gives the plain label. Any other evaluation appends the
            // display name of its specular type in parentheses after "Target".
            var specularType = condition.SpectrumEvaluation;
            return specularType == SpectrumEvaluationTypeEnum.Default
                ? TargetLabel
                : $"{TargetLabel} ({specularType.ToSpecularType().DisplayName})";
        }

        /// <summary>
        /// Lists the attributes that can show a target value. It is used by
        /// HasTargetAttributeValues and must stay in line with the cases in GetTargetValue.
        /// </summary>
        private static readonly AttributeTypeCore[] AttributesForTarget = [AttributeTypeCore.L, AttributeTypeCore.A, AttributeTypeCore.B, AttributeTypeCore.C, AttributeTypeCore.H];

        private static bool IsAttributeForTarget(ProductionAssessmentAttributeValue productionAssessmentAttributeValue)
        {
            // Projects the oids again on each call and does a linear search over five entries.
            return AttributesForTarget.Select(i => i.AttributeOid).Contains(productionAssessmentAttributeValue.AttributeOid);
        }

        /// <summary>
        /// Builds the physical cell: the physical value with its pass index colour, plus the
        /// attribute's tolerance ranges.
        /// </summary>
        public static ProductionAssessmentAttributeValueDto MapPhysicalAttributeValue(ProductionAssessmentAttributeValue assessmentAttributeValue)
        {
            return new ProductionAssessmentAttributeValueDto(
                GetSqlCompatibleValue(assessmentAttributeValue.ValuePhysical),
                assessmentAttributeValue.PassedIndexColorPhysical,
                MapTolerances(assessmentAttributeValue.ToleranceRanges));
        }

        /// <summary>
        /// Builds the predicted cell. It differs from the physical cell only in reading
        /// ValuePredicted and PassedIndexColorPredicted, and shares the same tolerance ranges.
        /// </summary>
        public static ProductionAssessmentAttributeValueDto MapPredictedAttributeValue(ProductionAssessmentAttributeValue productionAssessmentAttributeValue)
        {
            return new ProductionAssessmentAttributeValueDto(
                GetSqlCompatibleValue(productionAssessmentAttributeValue.ValuePredicted),
                productionAssessmentAttributeValue.PassedIndexColorPredicted,
                MapTolerances(productionAssessmentAttributeValue.ToleranceRanges));
        }

        /// <summary>
        /// A boxed non-null double? also matches the double pattern, so both plain and nullable
        /// numbers go through the Framework extension. Null and values of any other type come back
        /// unchanged.
        /// </summary>
        private static object GetSqlCompatibleValue(object v)
        {
            if (v is double value)
            {
                return value.GetSqlCompatibleValue();
            }

            return v;
        }

        /// <summary>
        /// Each tolerance is mapped through the public single-limit converter. The Select result is
        /// not materialized here.
        /// </summary>
        private static IEnumerable<ProductionAssessmentToleranceLimitDTO> MapTolerances(IEnumerable<IAssessmentToleranceLimit> toleranceRanges)
        {
            return toleranceRanges.Select(t => MapProductionAssessmentToleranceLimitDto(t));
        }

        public static ProductionAssessmentToleranceLimitDTO MapProductionAssessmentToleranceLimitDto(IAssessmentToleranceLimit t)
        {
            // Both bounds go through the same extension as the cell values.
            return new ProductionAssessmentToleranceLimitDTO(t.Lower.GetSqlCompatibleValue(), t.Upper.GetSqlCompatibleValue());
        }

        /// <summary>
        /// Changes the given DTO and returns that same instance. For ShowTargetAmount,
        /// ShowWarningMessage, ShowSeWarning, ShowAcceptExisting, ShowOpen and
        /// ShowEditRecipeButton, a null flag keeps the current value. The other flags are assigned
        /// directly. EnableSend, EnableOpen and the grid data are left as they are.
        /// </summary>
        public static AssessmentJobDetailDTO UpdateJobFlagsInfo(AssessmentJobDetailDTO jobDetail, AssessmentJobFlagsInfo jobFlags)
        {
            jobDetail.AllowMeasurement = jobFlags.AllowMeasurement;
            jobDetail.ShowSpectrumCondition = jobFlags.ShowSpectrumCondition;
            jobDetail.ShowTargetAmount = jobFlags.ShowTargetAmount ?? jobDetail.ShowTargetAmount;
            jobDetail.ShowMaxCapacity = jobFlags.ShowMaxCapacity;
            jobDetail.ShowWarningMessage = jobFlags.ShowWarningMessage ?? jobDetail.ShowWarningMessage;
            jobDetail.ShowSeWarning = jobFlags.ShowSeWarning ?? jobDetail.ShowSeWarning;
            jobDetail.ShowSendCorrection = jobFlags.ShowSendCorrection;
            jobDetail.ShowAcceptExisting = jobFlags.ShowAcceptExisting ?? jobDetail.ShowAcceptExisting;
            jobDetail.ShowSend = jobFlags.ShowSend;
            jobDetail.ShowOpen = jobFlags.ShowOpen ?? jobDetail.ShowOpen;
            jobDetail.ShowIngredients = jobFlags.ShowIngredients;
            jobDetail.ShowEditRecipeButton = jobFlags.ShowEditRecipeButton ?? jobDetail.ShowEditRecipeButton;
            jobDetail.ShowRefreshRecipeButton = jobFlags.ShowRefreshRecipeButton;
            jobDetail.ShowAttributes = jobFlags.ShowAttributes;
            jobDetail.ShowRecipeIngredients = jobFlags.ShowRecipeIngredients;
            return jobDetail;
        }

        /// <summary>
        /// AssessmentType and AssessmentContainerType are required, and a missing one throws
        /// ArgumentException before anything is built. A missing TargetId becomes an empty string,
        /// while BatchId and SampleId pass through unchecked.
        /// </summary>
        public static AssessmentIdentifier ConvertDtoToAssessmentIdentifier(AssessmentIdentifierDTO identifierDto)
        {
            var assessmentType = identifierDto.AssessmentType ?? throw new ArgumentException("AssessmentType is mandatory.");
            var containerType = identifierDto.AssessmentContainerType ?? throw new ArgumentException("AssessmentContainerType is mandatory.");

            var targetId = identifierDto.TargetId ?? "";

            return new AssessmentIdentifier(identifierDto.BatchId, targetId, identifierDto.SampleId, assessmentType, containerType);
        }

        /// <summary>
        /// The over-black spectrum is optional and defaults to an empty collection, while the
        /// over-white spectrum is passed as it is. The facts condition conversion can throw for
        /// unknown filter or geometry values.
        /// </summary>
        public static AveragedMeasurement ConvertDtoToAveragedMeasurement(AveragedMeasurementDTO averagedMeasurement)
        {
            return new AveragedMeasurement(
                averagedMeasurement.MeasuredSpectrumOverWhite,
                averagedMeasurement.MeasuredSpectrumOverBlack ?? [],
                ConvertAssessmentFactsConditionFromDTO(averagedMeasurement.FactsCondition),
                averagedMeasurement.Gloss60);
        }

        /// <summary>
        /// The conversion is deferred, so each property DTO is converted as the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<AssessmentCustomPropertyUpd> ConvertDtoToAssessmentCustomPropertyUpdList(IEnumerable<CustomPropertyUpdDTO> customProperties)
        {
            return customProperties.Select(ConvertDtoToAssessmentCustomPropertyUpd);
        }

        public static AssessmentCustomPropertyUpd ConvertDtoToAssessmentCustomPropertyUpd(CustomPropertyUpdDTO customProperty)
        {
            return new AssessmentCustomPropertyUpd(customProperty.PropertyTypeId, customProperty.Value);
        }

        /// <summary>
        /// A property with no Context is treated as SpecifySampleAssessment. The enum items are
        /// passed through as they are.
        /// </summary>
        private static SampleAssessmentDetailPropertyDTO ConvertSampleAssessmentDetailPropertyToDto(SampleAssessmentDetailProperty property)
        {
            return new SampleAssessmentDetailPropertyDTO(property.PropertyTypeId,
                property.DisplayName,
                property.Value,
                property.Datatype,
                property.Mandatory,
                property.Editable,
                property.Context ?? AssessmentCustomPropertyContextEnum.SpecifySampleAssessment,
                property.PropertyEnumItems);
        }

        private static SampleAssessmentCellSettingsDTO ConvertSampleAssessmentCellSettingsToDto(SampleAssessmentCellSettings cellSettings)
        {
            // Width arrives as text. "120" becomes 120, while null, empty or non-numeric text such
            // as "120px" gives no width.
            var widthSucces = int.TryParse(cellSettings.Width, out var width);

            // A null ColId becomes an empty string, and an empty Sort becomes null, so "no sort"
            // is always sent as null.
            return new SampleAssessmentCellSettingsDTO
            {
                ColId = cellSettings.ColId ?? "",
                Hide = cellSettings.Hide,
                Position = cellSettings.Position,
                Sort = cellSettings.Sort == string.Empty ? null : cellSettings.Sort,
                SortIndex = cellSettings.SortIndex,
                Width = widthSucces ? width : null,
                Type = cellSettings.Type,
            };
        }
        private static IReadOnlyDictionary<string, SampleAssessmentSearchItemDto> ConvertSampleAssessmentSearchItemToDto(IReadOnlyDictionary<string, SampleAssessmentSearchItem> items)
        {
            // Copies one search row keyed by column id. Keys stay unique because they come from an
            // existing dictionary.
            return items.ToDictionary(prop => prop.Key, prop => new SampleAssessmentSearchItemDto(prop.Value.Header, prop.Value.Value));
        }

        private static FilterTypeEnum ConvertFilterType(FilterTypeDtoEnum? filterType)
        {
            // Null or any value without a case throws ArgumentOutOfRangeException instead of
            // passing a default filter to the domain.
            return filterType switch
            {
                FilterTypeDtoEnum.Clear => FilterTypeEnum.Clear,
                FilterTypeDtoEnum._420 => FilterTypeEnum.FourHundredTwenty,
                FilterTypeDtoEnum._460 => FilterTypeEnum.FourHundredSixty,
                FilterTypeDtoEnum.HighD65 => FilterTypeEnum.Xy6mm,
                FilterTypeDtoEnum.None => FilterTypeEnum.None,
                FilterTypeDtoEnum.Out => FilterTypeEnum.Out,
                FilterTypeDtoEnum.Uv => FilterTypeEnum.UV,
                FilterTypeDtoEnum.Xy6mm => FilterTypeEnum.Xy6mm,
                FilterTypeDtoEnum.Polarized => FilterTypeEnum.Polarized,
                _ => throw new ArgumentOutOfRangeException(nameof(filterType), filterType, null),
            };
        }

        private static AssessmentIdentifierDTO ConvertAssessmentIdentifierToDTO(AssessmentIdentifier identifier)
        {
            // Copies the identifier field by field in constructor order, with no validation in
            // this direction.
            return new AssessmentIdentifierDTO(identifier.BatchId,
                identifier.TargetId,
                identifier.SampleId,
                identifier.AssessmentType,
                identifier.AssessmentContainerType);
        }


        private static AssessmentColorCoordLabChDTO? ConvertAssessmentColorCoordLabChToAssessmentDTO(AssessmentColorCoordLabCh? assessmentColorCoordLabCh)
        {
            // A missing colour coordinate gives a null DTO. The illuminant/observer is sent as its
            // domain display name, not as an enum value.
            if (assessmentColorCoordLabCh == null)
            {
                return null;
            }
            return new AssessmentColorCoordLabChDTO(
                assessmentColorCoordLabCh.L,
                assessmentColorCoordLabCh.A,
                assessmentColorCoordLabCh.B,
                assessmentColorCoordLabCh.C,
                assessmentColorCoordLabCh.H,
                assessmentColorCoordLabCh.IlluminantObserver.ToDomainIlluminantObserverEnum().DisplayName);
        }

        private static AssessmentFactsCondition ConvertAssessmentFactsConditionFromDTO(FactsConditionDTO assessmentFactsCondition)
        {
            // Missing instrument type, serial number and aperture become empty strings. A missing
            // BandpassCorrected becomes the enum value whose underlying number is 0. The filter
            // and geometry conversions throw on null or unknown values.
            return new AssessmentFactsCondition(
                assessmentFactsCondition.InstrumentType ?? "",
                ConvertGeometryType(assessmentFactsCondition.GeometryType),
                assessmentFactsCondition.InstrumentSerialNumber ?? "",
                ConvertFilterType(assessmentFactsCondition.FilterType),
                assessmentFactsCondition.Aperture ?? "",
                (ProductionAssessmentBandpassCorrectedState)assessmentFactsCondition.BandpassCorrected.GetValueOrDefault());
        }


        private static GeometryTypeEnum ConvertGeometryType(GeometryTypeDtoEnum? geometryType)
        {
            // Like ConvertFilterType, this throws ArgumentOutOfRangeException for null or any
            // geometry without a case, so adding a DTO geometry value needs a matching case here.
            var convertedEnum = geometryType switch
            {
                GeometryTypeDtoEnum.D4dIn => GeometryTypeEnum.D4dIn,
                GeometryTypeDtoEnum.DefinitiveNoUv => GeometryTypeEnum.DefinitiveNoUv,
                GeometryTypeDtoEnum.D8dIn => GeometryTypeEnum.D8dIn,
                GeometryTypeDtoEnum.D0175DegreeRing => GeometryTypeEnum.D0175DegreeRing,
                GeometryTypeDtoEnum.NoneEpsilon => GeometryTypeEnum.NoneEpsilon,
                GeometryTypeDtoEnum.D110In => GeometryTypeEnum.D110In,
                _ => throw new ArgumentOutOfRangeException(nameof(geometryType), geometryType, null),
            };
            return convertedEnum;
        }
    }
}
