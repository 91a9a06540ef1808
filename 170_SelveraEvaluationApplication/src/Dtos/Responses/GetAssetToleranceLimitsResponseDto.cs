/*
 * Response shapes for tolerance limits in two forms. In the grouped form, each illuminant/observer
 * holds a list of limit configurations. In the flat form, every row repeats the
 * illuminant/observer beside one tolerance type and its display texts. Both forms carry lower and
 * upper, inner and outer bounds.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// The lower bounds, the limit value, the inner percentage and Parameters are nullable and may be
/// absent, while both upper bounds always hold a value.
/// </summary>
public record ToleranceIlluminantLimitConfigurationDto (Guid LimitAttributeType, 
                                                        Guid ParentLimitAttributeType,
                                                        bool  KeyAttributeForJobResult,
                                                        bool ManualEditedInnerLimitValues,
                                                        int? InnerLimitPercentOfLimit,
                                                        double? LimitValue,
                                                        double? LowerOuter,
                                                        double? LowerInner,
                                                        double UpperInner,
                                                        double UpperOuter,
                                                        Dictionary<string, double>? Parameters);

/// <summary>
/// Groups limit configurations under one illuminant/observer; an empty list is allowed.
/// </summary>
public record ToleranceIlluminantLimitDto(IlluminantObserverEnum IlluminantObserver,
                                          List<ToleranceIlluminantLimitConfigurationDto> LimitConfigurations);

/// <summary>
/// Flat counterpart of the configuration record with display texts added; it has no Parameters, and
/// its parent field is named ParentAttributeTypeOid.
/// </summary>
public record ToleranceLimitDto(Guid ToleranceType, 
                                string ToleranceDisplayText,
                                IlluminantObserverEnum IlluminantObserver,
                                string IlluminantObserverDisplayText,
                                double? LowerOuter,
                                double? LowerInner,
                                double UpperInner,
                                double UpperOuter,
                                bool KeyAttributeForJobResult,
                                bool ManualEditInnerLimitValues,
                                Guid ParentAttributeTypeOid,
                                int? InnerLimitPercentOfLimit,
                                double? LimitValue);
