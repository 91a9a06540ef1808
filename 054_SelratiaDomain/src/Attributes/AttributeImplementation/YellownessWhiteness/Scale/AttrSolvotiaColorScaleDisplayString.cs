/*
 * Turns the Solvotia colour scale result into display text and returns an empty string while the
 * result attribute has no value.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.Levels;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Scale;

/// <summary>
/// Text form of the Solvotia colour scale result. The text is empty when no result exists.
/// </summary>
public class AttrSolvotiaColorScaleDisplayString : AttributeCore<string>, IJobMeasEvalAttr
{
	private AttrSolvotiaColorScaleResult attrSolvotiaColorScale;

	protected override void InitDependencies()
	{
		attrSolvotiaColorScale = base.Context.GetOrCreateAttribute<AttrSolvotiaColorScaleResult>();
		WatchDependencyChanges(attrSolvotiaColorScale);
	}

	protected override string CalculateValue()
	{
		var solvotiaColorScaleResultDto = attrSolvotiaColorScale.Value;
		if (solvotiaColorScaleResultDto == null)
		{
			return "";
		}
		return ColorCoordSolvotiaColorScaleInfoString(solvotiaColorScaleResultDto);
	}

	/// <summary>
	/// Appends "-" for darker or, failing that, "+" for lighter, so darker wins when both flags are
	/// set. A significant hue difference then adds a note rounded to one decimal in the current
	/// culture. Example: scale 5, lighter, ΔH 1.234 gives "5+ (ΔH*=1.2!)". The result is not
	/// null-checked here.
	/// </summary>
	public static string ColorCoordSolvotiaColorScaleInfoString(SolvotiaColorScaleResultDto result)
	{
		var text = "";
		if (result.IsDarker)
		{
			text = "-";
		}
		else if (result.IsLighter)
		{
			text = "+";
		}
		var empty = string.Empty;
		if (result.IsHueDifferenceSignificant)
		{
			empty = $" (ΔH*={result.DeltaH:F1}!)";
		}
		return $"{result.SolvotiaColorScale}{text}{empty}";
	}
}
