/*
 * Uses nameof, so each value equals its own member name.
 */
namespace Selratia.Domain.Constants
{
    public static class ClassicRepositoryWepApi
    {
        public const string Ok = nameof(Ok);
        public const string IllegalSchemaReference = nameof(IllegalSchemaReference);
    }
}
