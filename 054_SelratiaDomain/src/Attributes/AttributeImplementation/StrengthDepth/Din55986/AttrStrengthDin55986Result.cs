/*
 * Supplies the DIN 55986 strength result that the DIN 55986 value attributes read. It reuses
 * AttrColorStrengthBase and hands it the injected IColorStrengthColorDepthFatiCalculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Din55986;

public class AttrStrengthDin55986Result
	: AttrColorStrengthBase
	, IJobMeasEvalAttr
{
	private IColorStrengthColorDepthFatiCalculator colorStrengthColorDepthFatiCalculator;
	public AttrStrengthDin55986Result(
		IColibriLogger colibriLogger,
		IColorStrengthColorDepthFatiCalculator colorStrengthColorDepthFatiCalculator
	)
		: base(colibriLogger)
	{
		this.colorStrengthColorDepthFatiCalculator = colorStrengthColorDepthFatiCalculator;
	}

	/// <summary>
	/// The base class receives the calculator through this override. The injected type must
	/// implement IColorStrengthCalculator for this to compile.
	/// </summary>
	protected override IColorStrengthCalculator ColorStrengthCalculator => colorStrengthColorDepthFatiCalculator;
}
