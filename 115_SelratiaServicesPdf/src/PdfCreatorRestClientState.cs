/*
 * Mutable holder for the bearer token cached by PdfCreatorRestClientService.
 */
namespace Selratia.Services.Pdf;

public class PdfCreatorRestClientState
{
	internal string AuthenticationToken { get; set; }
}
