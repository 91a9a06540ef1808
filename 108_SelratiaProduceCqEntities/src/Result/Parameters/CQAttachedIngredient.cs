/*
 * Immutable positional record describing an ingredient attached beneath a parent ingredient, with
 * its optional type, name, color grouping, display color, ratio and parent percentage.
 */
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// Record equality compares all eight values; only IngredientType may be null.
/// </summary>
public record CQAttachedIngredient(Guid IngredientOid,
                                   Guid ParentIngredientOid,
                                   CQIngredientTypeEnum? IngredientType,
                                   string Name,
                                   PriteVioGroupEnum ColorGroup,
                                   string DisplayColor,
                                   double Ratio,
                                   double ParentPercentage);
