/*
 * Exposes one role name string through a public static field of a static class.
 */
namespace Selratia.Domain.Pdf
{
    public static class PdfCreatorServerRoles
    {
        public static string Role = "PdfCreatorRole";
    }
}
