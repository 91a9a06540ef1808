/*
 * Maps an integer to a string of letters; the mapping is defined by the implementation.
 */
namespace Selratia.Domain.Interfaces.Services
{
    public interface INumberToLetterConverter
    {
        string Convert(int number);
    }
}
