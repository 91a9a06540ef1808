using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Ralletec;

/// <summary>
/// Shared Ralletec strength result, computed by the base class with the Ralletec calculator. The
/// Ralletec value attributes all read this one result.
/// </summary>
public class AttrStrengthRalletecResult
	: AttrColorStrengthBase
	, IJobMeasEvalAttr
{
	private IColorStrengthRalletecCalculator colorStrengthRalletecCalculator;
	public AttrStrengthRalletecResult(
		IColibriLogger colibriLogger,
		IColorStrengthRalletecCalculator colorStrengthRalletecCalculator
		)
		: base(colibriLogger)
	{
		this.colorStrengthRalletecCalculator = colorStrengthRalletecCalculator;
	}

	/// <summary>
	/// Every Ralletec value attribute depends on this calculator choice.
	/// </summary>
	protected override IColorStrengthCalculator ColorStrengthCalculator => colorStrengthRalletecCalculator;
}
