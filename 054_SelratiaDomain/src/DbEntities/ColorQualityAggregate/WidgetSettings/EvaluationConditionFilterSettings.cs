/*
 * Holds the measurement conditions a widget filter can match on: specular geometry, illuminant and
 * observer, gloss subtraction for standard and sample, instrument factor and offset, Saunderson
 * correction, spectrum adjustment mode, angle sequence and spectrum format. It is a plain property
 * bag with no logic. Every member is an auto-property with a public setter, and each alias equals
 * its property name.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Contains advanced evaluation conditions.
/// One of its use cases are for widget filter feature 
/// </summary>
[SuppressMessage("Design", "CA1056:URI-like properties should not be strings", Justification = "Cannot be Uri because of Database behavior")]
public class EvaluationConditionFilterSettings : IEvaluationCondition, ISpecularCondition
{
	/// <summary>
	/// The three enum members are not nullable, so an unset one reads as its enum's default value
	/// rather than null.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "SpecularTypeEnum")]
	public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "StdIlluminantEnum")]
	public StdIlluminantEnum StdIlluminantEnum { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "StdObserverEnum")]
	public StdObserverEnum StdObserverEnum { get; set; }

	/// <summary>
	/// Each gloss switch is paired with its own amount, one pair for the standard and one for the
	/// sample; either value of a pair can be null.
	/// </summary>
	[ModelPropertyAttribute(PropertyAlias = "SubtractGlossStd")]
	public bool? SubtractGlossStd { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "GlossSubtractionStd")]
	public double? GlossSubtractionStd { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "SubtractGlossSample")]
	public bool? SubtractGlossSample { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "GlossSubtractionSample")]
	public double? GlossSubtractionSample { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "InstrumentFactor")]
	public double? InstrumentFactor { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "InstrumentOffset")]
	public double? InstrumentOffset { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "ApplySaunderson")]
	public bool? ApplySaunderson { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "SpectrumAdjustmentModeEnum")]
	public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "AngleSequence")]
	public int? AngleSequence { get; set; }

	[ModelPropertyAttribute(PropertyAlias = "SpectrumFormatEnum")]
	public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum { get; set; }
}
