/*
 * Empty exception type with only the default constructor and no custom message.
 */
namespace Selratia.Domain.Exceptions;

public class OperationFailed : Exception
{
    
}
