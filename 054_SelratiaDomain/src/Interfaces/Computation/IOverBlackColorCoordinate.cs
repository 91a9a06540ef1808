/*
 * Declares per-index integer RGB getters and double CIE L, a and b getters for over-black values.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IOverBlackColorCoordinate
{
    int GetR_Black(int i);

    int GetG_Black(int i);

    int GetB_Black(int i);

    double GetCIE_L_Black(int i);

    double GetCIE_a_Black(int i);

    double GetCIE_b_Black(int i);
}
