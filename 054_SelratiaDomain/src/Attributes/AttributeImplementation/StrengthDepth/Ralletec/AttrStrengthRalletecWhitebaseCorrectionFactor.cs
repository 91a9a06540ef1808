/*
 * Reads WhiteBaseCorrectionFactor from the Ralletec strength result and wraps it for limit
 * evaluation. InitDependencies obtains AttrStrengthRalletecResult from the attribute context and
 * registers it as a watched dependency. CalculateValue then copies that one field.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Ralletec;

/// <summary>
/// Exposes the white-base correction factor from the shared Ralletec result, with NaN when that
/// result is missing.
/// </summary>
public class AttrStrengthRalletecWhitebaseCorrectionFactor
	: LimitAttribute<AttrResultCompoundDouble>
	, IJobMeasEvalAttr
{
	#region Properties

	private AttrStrengthRalletecResult attrStrengthRalletecResult;

	#endregion Properties

	#region Overload

	protected override void InitDependencies()
	{
		attrStrengthRalletecResult = Context.GetOrCreateAttribute<AttrStrengthRalletecResult>();
		WatchDependencyChanges(attrStrengthRalletecResult);
	}
	protected override AttrResultCompoundDouble CalculateValue()
	{
		var result = attrStrengthRalletecResult.Value;

		// Starting at NaN means a null result skips the field read and still yields a compound
		// value.
		double value = double.NaN;
		if (result != null)
		{
			value = result.WhiteBaseCorrectionFactor;
		}

		// NaN and real factors share this helper, so callers always receive a compound.
		return CalcDoubleResultCompound(value);
	}

	#endregion Overload
}
