/*
 * Bad-request exception that quotes its argument after a fixed prefix, so "A1,B2" becomes
 * Duplicated Shade SKUs: 'A1,B2'.
 */
namespace Selratia.ColorHub.Exceptions;

public class DuplicateShadeSkuException : BadRequestException
{
	public DuplicateShadeSkuException(string message)
		: base("Duplicated Shade SKUs: '" + message + "'")
	{
	}
}
