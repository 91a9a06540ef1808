/*
 * Declares a render correction and its inverse. Both return void and take a y-data array with
 * nullable correction and offset values.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IRenderCorrection
{
    void Apply(double? instrumentCorrection, double? instrumentOffset, double[] yData);
    void InverseApply(double? instrumentCorrection, double? instrumentOffset, double[] yData);
}
