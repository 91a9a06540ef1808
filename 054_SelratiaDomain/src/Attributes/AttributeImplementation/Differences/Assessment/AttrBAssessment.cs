/*
 * Produces localized text describing the b-axis direction and degree of a colour difference. The
 * AttrDeltaELabCh result of the same context is converted to the compute model and passed to the
 * injected calculator's BAssessment. ColorAssessmentExtensions.ToLiteral then turns the outcome
 * into display text.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Interfaces.Computation.DeltaELabChResultExtensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public class AttrBAssessment : AttributeCore<string>, IJobMeasEvalAttr
{
	private readonly IColibriLogger _log;
	private readonly IColorAssessmentCalculator _colorAssessmentCalculator;
	private AttrDeltaELabCh attrDeltaELabCh;

	public AttrBAssessment(IColibriLogger log, IColorAssessmentCalculator colorAssessmentCalculator)
	{
		_log = log;
		_colorAssessmentCalculator = colorAssessmentCalculator;
	}

	protected override void InitDependencies()
	{
		attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
		WatchDependencyChanges(attrDeltaELabCh);
	}

	protected override string CalculateValue()
	{
		var deltaELabChResult = attrDeltaELabCh.Value;

		// A null delta is logged and yields the placeholder "-" instead of throwing.
		if (deltaELabChResult == null)
		{
			_log.ErrorFormat("deltaELabChResult is null.");
			return "-";
		}

		// The text is empty when the direction is None, because Combine drops the quantification
		// in that case.
		return _colorAssessmentCalculator
			.BAssessment(deltaELabChResult!.ToCompute())
			.ToLiteral();
	}

}
