/*
 * Selects one of two attribute type lists, Printing (0) or Industrial (1).
 */
namespace Selratia.Domain.Constants
{

    public enum AttributeTypeListEnum
    {
        Printing,
        Industrial
    }
}
