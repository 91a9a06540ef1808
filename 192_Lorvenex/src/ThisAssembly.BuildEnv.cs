partial class ThisAssembly
{
    /// <summary>
    /// Build metadata kept as string constants. BuildRepositoryClean is text, not a bool, so
    /// compare it as a string.
    /// </summary>
    public class BuildEnv
    {
        public const string BuildId = "8589";
        public const string BuildNumber = "8589";
        public const string BuildRepositoryClean = "True";
        public const string Username = "BUILDAGENT01";

        public BuildEnv()
        {
        }
    }
}
