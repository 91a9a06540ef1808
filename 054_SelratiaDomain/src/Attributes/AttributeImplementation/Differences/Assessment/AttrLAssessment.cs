/*
 * Produces localized text for the lightness direction and degree of a colour difference. It reads
 * AttrDeltaELabCh, runs the injected calculator's LAssessment on the converted result, and formats
 * it with ColorAssessmentExtensions.ToLiteral.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Interfaces.Computation.DeltaELabChResultExtensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public class AttrLAssessment : AttributeCore<string>, IJobMeasEvalAttr
{
	private readonly IColibriLogger _log;
	private readonly IColorAssessmentCalculator _colorAssessmentCalculator;
	private AttrDeltaELabCh attrDeltaELabCh;

	public AttrLAssessment(IColibriLogger log, IColorAssessmentCalculator colorAssessmentCalculator)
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

		// A null delta is logged and yields "-".
		if (deltaELabChResult == null)
		{
			_log.ErrorFormat("deltaELabChResult is null.");
			return "-";
		}

		// A None direction formats to an empty string.
		return _colorAssessmentCalculator
			.LAssessment(deltaELabChResult!.ToCompute())
			.ToLiteral();
	}

}
