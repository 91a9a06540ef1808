/*
 * Shared base for hue assessment texts. It watches both the delta-E LabCh result and the target
 * LabCh of the context. It passes both to the calculator's HAssessment and formats the outcome.
 * Subclasses choose only IsShortVersion, which switches between a numeric short form and a worded
 * long form with quantification.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Interfaces.Computation.DeltaELabChResultExtensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public abstract class AttrHAssessmentBase : AttributeCore<string>, IJobMeasEvalAttr
{
	private readonly IColibriLogger _log;
	private readonly IColorAssessmentCalculator _colorAssessmentCalculator;
	private AttrDeltaELabCh attrDeltaELabCh;
	private AttrTargetLabCh attrTargetLabCh;
	
	/// <summary>
	/// True selects the short format: the absolute DeltaH with one decimal plus an abbreviated
	/// direction. False selects the long direction text followed by the quantification in
	/// parentheses.
	/// </summary>
	protected abstract bool IsShortVersion { get; }

	protected AttrHAssessmentBase(IColibriLogger log,
		IColorAssessmentCalculator colorAssessmentCalculator)
	{
		this._log = log;
		_colorAssessmentCalculator = colorAssessmentCalculator;
	}

	protected override void InitDependencies()
	{
		attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
		WatchDependencyChanges(attrDeltaELabCh);

		// The target LabCh is passed to HAssessment together with the delta, so both inputs are
		// watched.
		attrTargetLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
		WatchDependencyChanges(attrTargetLabCh);
	}

	protected override string CalculateValue()
	{
		var deltaELabChResult = attrDeltaELabCh.Value;

		if (deltaELabChResult == null)
		{
			_log.ErrorFormat("deltaELabChResult is null.");
			return "-";
		}

		var targetLabCh = attrTargetLabCh.Value;
		
		// Each missing input is logged separately and returns "-", so the calculator never
		// receives null.
		if (targetLabCh is null)
		{
			_log.ErrorFormat("targetLabCh is null.");
			return "-";
		}

		// DeltaH is passed separately because the short form prints its magnitude; the long form
		// ignores it.
		return _colorAssessmentCalculator
				.HAssessment(deltaELabChResult!.ToCompute(), targetLabCh)
				.ToLiteral(deltaELabChResult.DeltaH, IsShortVersion);
	}

}
