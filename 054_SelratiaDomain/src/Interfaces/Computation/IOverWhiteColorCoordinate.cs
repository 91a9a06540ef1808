/*
 * Declares per-index integer RGB getters and double CIE L, a and b getters for over-white values.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IOverWhiteColorCoordinate
{
    int GetR_White(int i);

    int GetG_White(int i);

    int GetB_White(int i);

    double GetCIE_L_White(int i);

    double GetCIE_a_White(int i);

    double GetCIE_b_White(int i);
}
