/*
 * Contract turning one ColorStrengthParametersDto into a ColorStrengthResultDto.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IColorStrengthCalculator
{
    ColorStrengthResultDto Calculate(ColorStrengthParametersDto colorStrengthParameters);
}
