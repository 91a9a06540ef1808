partial class ThisAssembly
{
    public ThisAssembly()
    {
    }

    /// <summary>
    /// Git state at build time. IsDirty is a real bool, but Commits and the version parts are
    /// strings that callers must parse before doing arithmetic.
    /// </summary>
    public class Git
    {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "remotes/origin/master";
        public const string Commit = "3bf5224a";
        public const string Sha = "3bf5224af88aa086755b974a68c4fb638a323be1";
        public const string Commits = "114";
        public const string Tag = "legacy-net4x-version-115-g3bf5224a";
        public const string BaseTag = "legacy-net4x-version";

        public Git()
        {
        }

        public class BaseVersion
        {
            public const string Major = "2";
            public const string Minor = "0";
            public const string Patch = "0";

            public BaseVersion()
            {
            }
        }

        /// <summary>
        /// Major and Minor match BaseVersion, and Patch equals Commits. For example, base 2.0.0
        /// plus 114 commits gives 2.0.114. Label and DashLabel are empty, so no suffix follows.
        /// </summary>
        public class SemVer
        {
            public const string Major = "2";
            public const string Minor = "0";
            public const string Patch = "114";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "File";

            public SemVer()
            {
            }
        }
    }
}
