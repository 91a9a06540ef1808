/*
 * Supplies the ISO 787-26 strength result that the ISO 787-26 value attributes read. It reuses
 * AttrColorStrengthBase with the injected IColorStrengthIso787_26Calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Iso787Dash26;

public class AttrStrengthIso787Dash26Result
	: AttrColorStrengthBase
	, IJobMeasEvalAttr
{
	private IColorStrengthIso787_26Calculator colorStrengthIso78726Calculator;
	public AttrStrengthIso787Dash26Result(
		IColibriLogger colibriLogger,
		IColorStrengthIso787_26Calculator colorStrengthIso78726Calculator
		)
		: base(colibriLogger)
	{
		this.colorStrengthIso78726Calculator = colorStrengthIso78726Calculator;
	}

	/// <summary>
	/// This hands the base class the injected calculator through IColorStrengthCalculator, which
	/// the injected type must implement for this to compile.
	/// </summary>
	protected override IColorStrengthCalculator ColorStrengthCalculator => colorStrengthIso78726Calculator;
}
