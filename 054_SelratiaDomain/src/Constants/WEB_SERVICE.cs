/*
 * Holds a single fixed web service version number, currently two.
 */
namespace Selratia.Domain.Constants
{
    public static class WEB_SERVICE
    {
        public const int VERSION = 2;
    }
}
